/*
 * Entry point of the client executable. Main installs a crash logger and, if a "file" argument is
 * given, redirects console output to that file. It then acts on the first recognised command-line
 * argument: install, remove, start or stop the Windows service, report whether it is running, or
 * run the client in the console. Without such an argument the process runs as the service itself.
 * RunApplicationWithCommand starts this executable again with a command and a temporary output
 * file, then shows what the child wrote there.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Windows;
using System;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;

namespace de.BrileTia.LSSafeGuardClient
{
    public static class Program
    {
        public const string InstallStartServiceCommandLineArgument = "installstart";
        public const string StopRemoveServiceCommandLineArgument = "stopremove";

        /// <summary>
        /// Created on first use of ServiceHelper.
        /// </summary>
        private static ServiceHelper _ServiceHelper;

        public static ServiceHelper ServiceHelper
        {
            // The service name matches the one set in LSSafeGuardService.
            get {if(_ServiceHelper == null)
                    _ServiceHelper = new ServiceHelper("LSSafeGuardService", typeof(ProjectInstaller));

                return _ServiceHelper; }
        }

        /// <summary>
        /// Console mode: the client works in its background threads while this loop waits for keys.
        /// Escape stops the client, L lists the queue, and any other key repeats the hint.
        /// </summary>
        public static void Run()
        {
            Console.WriteLine("Press Escape to exit!");
            LSSafeGuard.Start();
            
            var keepRunning = true;
            while (keepRunning)
            {
                switch (Console.ReadKey().Key)
                {
                    case ConsoleKey.Escape:
                        keepRunning = false;
                        break;
                    case ConsoleKey.L:
                        LSSafeGuard.ListQueueItems();
                        break; 
                    default:
                        Console.WriteLine("Press Escape to exit!");
                        break;
                }
            }
            LSSafeGuard.Stop();
            
        }

        public static void RunApplicationWithCommand(string command)
        {
            // GetTempFileName returns a full path and creates an empty file, so Path.Combine
            // returns that path unchanged.
            var tempFile = Path.Combine(Path.GetTempPath(), Path.GetTempFileName());
            try
            {
                using var p = new Process();
                p.StartInfo.FileName = "LSSafeGuardClient.exe";
                // The file argument is quoted so paths with spaces survive; the child's
                // InitOutputFile sends its console output there.
                p.StartInfo.Arguments = $@"{command} ""file={tempFile}""";
                p.Start();

                // Polls every 100 ms until the child ends, so its output file is complete before
                // it is read.
                while (!p.HasExited)
                {
                    Thread.Sleep(100);
                }

                string outPut = "";
                try
                {
                    outPut = File.ReadAllText(tempFile);
                } catch(Exception ex)
                {
                    // If the output cannot be read, the exception text is shown instead.
                    outPut = ex.ToString();
                }
                
                MessageBox.Show(outPut);
                File.Delete(tempFile);


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public static void StartServiceOnServiceHelper()
        {
            ServiceHelper.StartService();
        }

        /// <summary>
        /// Set only when console output is redirected; Main flushes and closes it before exit.
        /// </summary>
        private static FileStream outputStream = null;
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                // Named by date down to the minute, so two crashes in the same minute write to one
                // file.
                var logFile = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), DateTime.Now.ToString("yyyyMMddHHmm") + "_panic.log");
                File.WriteAllText(logFile, e.ExceptionObject.ToString());
            } catch(Exception)
            {
            }
        }
        /// <summary>
        /// Only the first matching argument, in this order, is acted on; "installstart" and
        /// "stopremove" each combine two steps. "isrunning" exits with code 1 when the service is
        /// running and 0 when it is not. Returns false when no argument matched, which lets Main
        /// start the service. An error is printed and still counts as handled.
        /// </summary>
        private static bool ExecuteCommandLineParameter()
        {
            try
            {
                if (CommandLineArgument.ContainsKey(InstallStartServiceCommandLineArgument))
                {
                    ServiceHelper.InstallService();
                    ServiceHelper.StartService();
                }
                else if (CommandLineArgument.ContainsKey(StopRemoveServiceCommandLineArgument))
                {
                    ServiceHelper.StopService();
                    ServiceHelper.UninstallService();
                } 
                else if (CommandLineArgument.ContainsKey("install"))
                    ServiceHelper.InstallService();
                else if (CommandLineArgument.ContainsKey("remove"))
                    ServiceHelper.UninstallService();
                else if (CommandLineArgument.ContainsKey("start"))
                    ServiceHelper.StartService();
                else if (CommandLineArgument.ContainsKey("stop"))
                    ServiceHelper.StopService();
                else if (CommandLineArgument.ContainsKey("isrunning"))
                    Environment.Exit(ServiceHelper.IsRunning() ? 1 : 0);
                else if (CommandLineArgument.ContainsKey("console"))
                    Run();
                else
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("error " + ex);
                return true;
            }
            
        }
        private static void InitOutputFile()
        {
            try
            {
                string filePath;
                // Console output goes to a file only when a "file" argument is present.
                if(CommandLineArgument.TryGetValue("file", out filePath))
                {
                    // redirect console output to a file, since a service process has no console
                    outputStream = File.OpenWrite(filePath);
                    // AutoFlush writes each line at once, so the output survives an abrupt exit.
                    StreamWriter writer = new StreamWriter(outputStream) { AutoFlush = true };
                    Console.SetOut(writer);
                }
                
            } catch(Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        static void Main()
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            InitOutputFile();
            bool executed = ExecuteCommandLineParameter();

            // Nothing was run from the command line, so the process hands control to the service
            // control manager.
            if (!executed)
            {
                ServiceBase[] ServicesToRun;
                ServicesToRun = new ServiceBase[]
                {
                new LSSafeGuardService()
                };
                ServiceBase.Run(ServicesToRun);
            }

            if(outputStream != null)
            {
                // Flushed and closed so a parent in RunApplicationWithCommand reads the complete
                // output.
                Console.Out.Flush();
                outputStream.Dispose();
            }
        }
    }
}
