/*
 * Shared helpers for the tests: a fresh temp folder, the repository root, child processes whose
 * output is drained, polling with a deadline, and calling a Main by reflection. The assembly
 * attribute turns off parallel runs, so only one test at a time starts the server on port 80 and
 * the guard.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace deBrileTia.Tests
{
    static class TestUtil
    {
        public static string NewTempDir()
        {
            // The GUID in "N" form keeps each folder distinct under one shared parent in the
            // system temp path.
            var dir = Path.Combine(Path.GetTempPath(), "deBrileTiaTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string RepoRoot
        {
            get
            {
                var dir = AppDomain.CurrentDomain.BaseDirectory;
                // Walks up from the test binaries until a folder holds deBrileTia.sln. If none
                // does, GetDirectoryName finally returns null and Path.Combine throws.
                while (!File.Exists(Path.Combine(dir, "deBrileTia.sln")))
                    dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
                return dir;
            }
        }

        /// <summary>Starts a program and returns it; output is read into the returned process's log.</summary>
        public static Process Start(string fileName, string arguments, Action<ProcessStartInfo> configure = null)
        {
            var info = new ProcessStartInfo(fileName, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            configure?.Invoke(info);
            var process = Process.Start(info);
            // The empty handlers together with the Begin…ReadLine calls keep both pipes drained so
            // the child never blocks on a full pipe; the text itself is discarded.
            process.OutputDataReceived += (s, e) => { };
            process.ErrorDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        /// <summary>Polls the condition until it holds or the seconds have passed.</summary>
        public static bool WaitUntil(Func<bool> condition, int seconds)
        {
            // Checks every 250 ms and once more after the deadline, so a condition that turns true
            // at the very end still passes; 10 s gives about 40 checks plus that last one.
            for (var end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(250))
            {
                if (condition())
                    return true;
            }
            return condition();
        }

        /// <summary>Calls a program's non-public static Main, the way its start does.</summary>
        public static void RunMain(string typeName, params string[] args)
        {
            var main = Type.GetType(typeName, true).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            try
            {
                // Passes args only when Main declares a parameter. Rethrowing InnerException lets
                // callers see the program's own exception rather than the reflection wrapper.
                main.Invoke(null, main.GetParameters().Length == 0 ? null : new object[] { args });
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }
    }
}
