/*
 * Hosts the client as a Windows service and provides the shared logger. OnStart removes old log
 * files and calls LSSafeGuard.Start; OnStop calls LSSafeGuard.Stop. WriteLog is used across the
 * client code. It writes to the console until a service instance has been constructed, and after
 * that it appends to a daily log file next to the executable.
 */
using System;
using System.Linq;
using System.ServiceProcess;
using System.Diagnostics;
using System.ComponentModel;
using System.IO;
using de.BrileTia.Core;
using System.IO.Compression;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Net.NetworkInformation;

namespace de.BrileTia.LSSafeGuardClient
{
    public class LSSafeGuardService : ServiceBase
    {
        public const string LogFileNameSufix = "_LSSafeGuard.log";
        /// <summary>
        /// Static, so constructing the service switches logging to files for the whole process.
        /// </summary>
        private static bool EnableFileLog = false;
        private IContainer components = null;

        public LSSafeGuardService()
        {
            InitializeComponent();
            LSSafeGuardService.EnableFileLog = true;
        }

        /// <summary>
        /// Recomputed on each call, so logging moves to a new file when the day changes.
        /// </summary>
        public static string LogFileName => DateTime.Now.ToString("yyyyMMdd") + LogFileNameSufix;
        public static string LSLogFilePath => Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), LogFileName);

        public static void WriteLog(string message, EventLogEntryType type = EventLogEntryType.Information)
        {
            // Logging errors are swallowed, so a failed write never breaks the caller.
            try
            {
                // The level is shortened to its first letter; for example, Warning gives "(W)" and
                // FailureAudit gives "(F)".
                var full = $"({type.ToString().Substring(0, 1)}) [{DateTime.Now}]: {message}{Environment.NewLine}";

                if (!LSSafeGuardService.EnableFileLog && Console.Out != null)
                    Console.Write(full);
                else
                    File.AppendAllText(LSLogFilePath, full);
            }
            catch (Exception)
            {
            }
           
        }

        protected override void OnStart(string[] args)
        {
            RemoveOldLogFiles();
            // ServiceBase.Stop leads to OnStop, which tears down whatever Start set up before it
            // failed.
            if (!LSSafeGuard.Start())
                Stop();
        }
        protected override void OnStop()
        {
            LSSafeGuard.Stop();
        }

        private void RemoveOldLogFiles()
        {
            try
            {
                var oldestLogFiles = Directory.GetFiles(Path.GetDirectoryName(LSLogFilePath), "*" + LogFileNameSufix);
                var fileInfos = new FileInfo[oldestLogFiles.Length];

                for (int i = 0; i < oldestLogFiles.Length; i++)
                {
                    fileInfos[i] = new FileInfo(oldestLogFiles[i]);
                }

                // Age is judged by last access time: logs not accessed for seven days are deleted.
                // Any error ends the cleanup silently.
                var linq = from fi in fileInfos where fi.LastAccessTime < DateTime.Now.AddDays(-7) select fi.FullName;
                foreach (var file in linq)
                {
                    File.Delete(file);
                }
            }
            catch (Exception)
            {
                //Ignore
            }
        }

        private void InitializeComponent()
        {

            this.ServiceName = "LSSafeGuardService";

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


    }
}
