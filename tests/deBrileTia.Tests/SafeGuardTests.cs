/*
 * Runs the built guard executable end to end, each test in its own temp folder. NewExeFolder
 * copies the binaries and WriteConfig writes the guard's XML config and creates the watched tree.
 * StartServer launches syncserver.py with one account holding token T1. StartGuard and StopGuard
 * run and end the guard under mono-service, finding its pid through a lock file. The upload tests
 * poll the server's storage folder and pass Log as the assertion message, so a timeout shows what
 * the guard wrote; the last two tests call the executable through mono or call LSTimedUpload in
 * process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using de.BrileTia.LSSafeGuardClient;
using Xunit;

namespace deBrileTia.Tests
{
    /// <summary>LSSafeGuardClient as it runs: under mono-service, against the sync-server stand-in.</summary>
    public class SafeGuardTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets a fresh folder and the
        /// fixed names below never collide between tests.
        /// </summary>
        private readonly string dir = TestUtil.NewTempDir();

        private string NewExeFolder()
        {
            // The guard runs from this copy, so the config, tracker and log files it keeps beside
            // itself are read here and not from the build output.
            var exeDir = Path.Combine(dir, "exe");
            Directory.CreateDirectory(exeDir);
            var binDir = AppDomain.CurrentDomain.BaseDirectory;
            // File.Copy without overwrite throws if the files already exist, so this is called
            // once per test instance.
            foreach (var file in new[] { "LSSafeGuardClient.exe", "de.BrileTia.Core.dll" })
                File.Copy(Path.Combine(binDir, file), Path.Combine(exeDir, file));
            return exeDir;
        }

        private string WriteConfig(string exeDir, string token)
        {
            var watch = Path.Combine(dir, "watch");
            // The "sub" folder lets tests check that a nested file reaches storage under its
            // relative path.
            Directory.CreateDirectory(Path.Combine(watch, "sub"));
            // Written by hand: the config class reads the entry assembly's folder, which a test host lacks.
            File.WriteAllText(Path.Combine(exeDir, LSSafeGuardConfig.FileName),
                $"<LSSafeGuardConfig><AccessToken>{token}</AccessToken><AdvancedLogging>true</AdvancedLogging><WatchPath>{watch}</WatchPath></LSSafeGuardConfig>");
            return watch;
        }

        private Process StartServer(string storage)
        {
            // The accounts file lists a single account whose only token is T1; the wrong-token
            // test writes WRONG, which is not in it.
            var accounts = Path.Combine(dir, "accounts.json");
            File.WriteAllText(accounts, "[{\"mail\":\"a@b.de\",\"password\":\"pw\",\"tokens\":[{\"beschreibung\":\"Test\",\"token\":\"T1\"}]}]");
            // The tests never create the storage folder; files appear there only once the server
            // stores them.
            var server = TestUtil.Start("python3", $"\"{Path.Combine(TestUtil.RepoRoot, "stubs", "syncserver.py")}\" --accounts \"{accounts}\" --storage \"{storage}\"");
            // Polls for up to 10 s until a TCP connect to port 80 on the loopback address
            // succeeds, then hands the process to the caller's using block.
            Assert.True(TestUtil.WaitUntil(() => { try { new System.Net.Sockets.TcpClient("127.0.0.1", 80).Close(); return true; } catch { return false; } }, 10));
            return server;
        }

        /// <summary>Runs the guard in mono-service's daemon mode and returns the host's pid.</summary>
        private int StartGuard(string exeDir)
        {
            var lockFile = Path.Combine(dir, "guard.lock");
            // WaitForExit only waits for the mono-service launcher; the pid comes from the lock
            // file. That file can exist while still empty, hence the non-empty check before
            // parsing.
            TestUtil.Start("mono-service", $"\"-l:{lockFile}\" \"-d:{exeDir}\" \"{Path.Combine(exeDir, "LSSafeGuardClient.exe")}\" localserver").WaitForExit();
            Assert.True(TestUtil.WaitUntil(() => File.Exists(lockFile) && File.ReadAllText(lockFile).Trim().Length > 0, 10));
            return int.Parse(File.ReadAllText(lockFile).Trim());
        }

        /// <summary>Ends the host as sc stop does; the host removes its lock file once OnStop has run.</summary>
        private void StopGuard(int pid)
        {
            // kill with no signal number sends SIGTERM. Waiting up to 30 s for the lock file to
            // vanish means the next StartGuard cannot read a stale pid, and the stop has finished
            // before files are inspected.
            TestUtil.Start("kill", pid.ToString()).WaitForExit();
            Assert.True(TestUtil.WaitUntil(() => !File.Exists(Path.Combine(dir, "guard.lock")), 30));
        }

        private static string Log(string exeDir)
        {
            // Joins every *_LSSafeGuard.log file in GetFiles order, or gives an empty string when
            // there are none.
            return string.Concat(Directory.GetFiles(exeDir, "*_LSSafeGuard.log").Select(File.ReadAllText));
        }

        [Fact]
        public void GuardUploadsWatchedFolderToSyncServer()
        {
            var storage = Path.Combine(dir, "storage");
            var exeDir = NewExeFolder();
            var watch = WriteConfig(exeDir, "T1");
            // before.txt exists before the guard starts, so it can reach storage only through the
            // initial compare, not through a change event.
            File.WriteAllText(Path.Combine(watch, "before.txt"), "before");
            using (var server = StartServer(storage))
            {
                var pid = StartGuard(exeDir);
                try
                {
                    // The initial compare starts once the watcher is made; a log line can be lost when two threads append at once.
                    Assert.True(TestUtil.WaitUntil(() => File.Exists(Path.Combine(storage, "before.txt")), 40), Log(exeDir));
                    // SAFETEST.LS is the name the default config puts in FileBlacklist; the last
                    // assertion checks it never reaches storage.
                    File.WriteAllText(Path.Combine(watch, "SAFETEST.LS"), "secret");
                    // The space in the name and the subfolder check that both survive the upload
                    // unchanged.
                    File.WriteAllText(Path.Combine(watch, "sub", "new file.txt"), "new");
                    Assert.True(TestUtil.WaitUntil(() => File.Exists(Path.Combine(storage, "sub", "new file.txt")), 40), Log(exeDir));
                    Assert.Equal("new", File.ReadAllText(Path.Combine(storage, "sub", "new file.txt")));
                    Assert.Equal("before", File.ReadAllText(Path.Combine(storage, "before.txt")));
                    Assert.False(File.Exists(Path.Combine(storage, "SAFETEST.LS")));
                }
                finally
                {
                    StopGuard(pid);
                }

                // After a restart the tracker's records hold: the initial compare sends only what changed.
                Directory.Delete(storage, true);
                // storage was just deleted, so anything in it now comes from the second run.
                // later.txt is the only file added while the guard was stopped.
                File.WriteAllText(Path.Combine(watch, "later.txt"), "later");
                pid = StartGuard(exeDir);
                try
                {
                    Assert.True(TestUtil.WaitUntil(() => File.Exists(Path.Combine(storage, "later.txt")), 40), Log(exeDir));
                    // Checking the full file list proves before.txt and "sub/new file.txt" were
                    // not sent again.
                    Assert.Equal(new[] { Path.Combine(storage, "later.txt") }, Directory.GetFiles(storage, "*", SearchOption.AllDirectories));
                }
                finally
                {
                    StopGuard(pid);
                    // Disposing a Process object does not end the program, so the server is killed
                    // explicitly before the using block ends.
                    server.Kill();
                }
            }
        }

        [Fact]
        public void WrongTokenKeepsFileQueuedAndTracksFailure()
        {
            var storage = Path.Combine(dir, "storage");
            var exeDir = NewExeFolder();
            // WRONG matches no token in the accounts file, so every upload attempt fails.
            var watch = WriteConfig(exeDir, "WRONG");
            File.WriteAllText(Path.Combine(watch, "a.txt"), "a");
            using (var server = StartServer(storage))
            {
                var pid = StartGuard(exeDir);
                try
                {
                    // Retried after 10 s: the item stayed at the head of the queue.
                    Assert.True(TestUtil.WaitUntil(() => Log(exeDir).Split(new[] { "Uploading '" }, StringSplitOptions.None).Length > 2, 30), Log(exeDir));
                    Assert.Contains("invalid access token", Log(exeDir));
                    // storage may not exist at all when nothing was stored, hence the existence
                    // check before listing.
                    Assert.False(Directory.Exists(storage) && Directory.GetFiles(storage, "*", SearchOption.AllDirectories).Any());
                }
                finally
                {
                    StopGuard(pid);
                }
                var tracker = File.ReadAllText(Path.Combine(exeDir, FileTracker.FileName));
                // The full path is matched upper-cased, so the tracker is expected to hold paths
                // in upper case.
                Assert.Contains(Path.Combine(watch, "a.txt").ToUpper(), tracker);
                Assert.Contains("Failed after", tracker);

                // After a restart with the right token the initial compare sends the file that failed.
                WriteConfig(exeDir, "T1");
                pid = StartGuard(exeDir);
                try
                {
                    Assert.True(TestUtil.WaitUntil(() => File.Exists(Path.Combine(storage, "a.txt")), 40), Log(exeDir));
                }
                finally
                {
                    StopGuard(pid);
                    server.Kill();
                }
            }
        }

        [Fact]
        public void FirstStartWritesDefaultConfigAndDoesNotGuard()
        {
            // No config is written, so the guard starts without one.
            var exeDir = NewExeFolder();
            var pid = StartGuard(exeDir);
            try
            {
                var configFile = Path.Combine(exeDir, LSSafeGuardConfig.FileName);
                Assert.True(TestUtil.WaitUntil(() => Log(exeDir).Contains("Can not read Config!"), 10), Log(exeDir));
                var config = XDocument.Load(configFile).Root;
                // The Windows path can only come from the guard's default values, which proves it
                // wrote the file itself.
                Assert.Equal(@"C:\LS_SAFE", config.Element("WatchPath").Value);
                Assert.Equal(new[] { "SAFETEST.LS" }, config.Element("FileBlacklist").Elements("string").Select(e => e.Value));
                // No tracker file means guarding never started.
                Assert.False(File.Exists(Path.Combine(exeDir, FileTracker.FileName)));
            }
            finally
            {
                StopGuard(pid);
            }
        }

        [Fact]
        public void ServiceCommandsThroughSc()
        {
            var exeDir = NewExeFolder();
            WriteConfig(exeDir, "T1");
            var stateDir = Path.Combine(dir, "sc");
            // Runs the executable directly under mono. The repository's stubs folder goes first on
            // PATH, so programs the executable starts by name are found there first, and
            // SC_STATE_DIR reaches them too.
            int Command(string command, string outFile = null)
            {
                var arguments = command + (outFile == null ? "" : $" \"file={outFile}\"");
                var process = TestUtil.Start("mono", $"\"{Path.Combine(exeDir, "LSSafeGuardClient.exe")}\" {arguments}", info =>
                {
                    info.EnvironmentVariables["PATH"] = Path.Combine(TestUtil.RepoRoot, "stubs") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH");
                    info.EnvironmentVariables["SC_STATE_DIR"] = stateDir;
                });
                // Fails the test if a command hangs for more than 60 s; otherwise returns its exit
                // code.
                Assert.True(process.WaitForExit(60000));
                return process.ExitCode;
            }

            var output = Path.Combine(dir, "out.txt");
            try
            {
                Command("installstart", output);
                Assert.Contains("Service LSSafeGuardService started.", File.ReadAllText(output));
                // isrunning answers through its exit code: 1 while the service runs, 0 once it is
                // removed.
                Assert.Equal(1, Command("isrunning"));
            }
            finally
            {
                // Runs in finally so the service is stopped and removed even when an assertion
                // above fails; its message lands in the same output file checked below.
                Command("stopremove", output);
            }
            Assert.Contains("Service LSSafeGuardService removed.", File.ReadAllText(output));
            Assert.Equal(0, Command("isrunning", output));
            Assert.Contains("is not running", File.ReadAllText(output));
        }

        [Fact]
        public void TimedUploadFilters()
        {
            // "* *" means every hour and every minute, so 24 × 60 = 1440 times.
            Assert.Equal(24 * 60, new LSTimedUpload { TimeFilter = "* *" }.GetExecutionTimes().Count);
            // Hours 1 and 13, minutes every 20 from 0, gives 2 × 3 = 6 (hour, minute) tuples.
            var times = new LSTimedUpload { TimeFilter = "1,13 /20" }.GetExecutionTimes();
            Assert.Equal(new[] { "1:0", "1:20", "1:40", "13:0", "13:20", "13:40" }, times.Select(t => t.Item1 + ":" + t.Item2));
            // A filter with only one field yields no times.
            Assert.Empty(new LSTimedUpload { TimeFilter = "*" }.GetExecutionTimes());
        }
    }
}
