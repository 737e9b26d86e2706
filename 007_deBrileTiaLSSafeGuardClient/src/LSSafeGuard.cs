/*
 * Runs the backup client: it loads the configuration, watches the configured folder and pushes
 * changed files to a sync server. Start builds the shared pieces in order: the queue, the
 * FileTracker, the FileSystemWatcher and then the worker threads. It stops at the first step that
 * fails. Watcher events, the optional initial scan and the timed uploads only add entries to
 * Queue. The single upload thread takes them one at a time, posts each file with the access token
 * and records the outcome in the FileTracker. Stop signals the upload thread, waits for it, then
 * tears everything down and clears the shared static state.
 */
using de.BrileTia.Core.Web;
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.ServiceProcess;
using System.Threading;
using System.Linq;
using de.BrileTia.Core;
using de.BrileTia.Core.IO;
using System.Collections.Specialized;

namespace de.BrileTia.LSSafeGuardClient
{
    public static class LSSafeGuard
    {
        /// <summary>
        /// Set once in the static constructor and read by every upload.
        /// </summary>
        public static readonly string SyncServerUrl;

        /// <summary>
        /// Watches the file system for changes
        /// </summary>
        private static FileSystemWatcher FileSystemWatcher;

        /// <summary>
        /// Its "Failed" and "Finished" messages decide which files InitialCompare queues again
        /// after a restart.
        /// </summary>
        private static FileTracker FileTracker;

        #region Threads
        private static Thread InitialCompareThread;
        /// <summary>
        /// Shared by the watcher callback, the timed-upload thread, the initial compare and the
        /// upload thread; Stop sets it to null.
        /// </summary>
        private static Queue Queue;
        private static Thread TimedUploadsThread;
        private static Thread UploadThread;
        #endregion

        /// <summary>
        /// Configuration for Application
        /// </summary>
        internal static LSSafeGuardConfig Settings { get; set; }

        /// <summary>
        /// Loop flag of UploadService; Stop clears it so the thread finishes its current item and
        /// leaves.
        /// </summary>
        private static bool UploadThreadRunning { get; set; }

        static LSSafeGuard()
        {
            SyncServerUrl = "https://safeguard.example/index.php";

            // A "localserver" command-line argument sends uploads to a server on the local machine
            // instead.
            if(CommandLineArgument.ContainsKey("localserver"))
                SyncServerUrl = "http://127.0.0.1/LSSafeGuard/index.php";
        }

        /// <summary>
        /// Console diagnostics for the L key in console mode; prints nothing while the client is
        /// not started.
        /// </summary>
        public static void ListQueueItems()
        {
            if (Queue != null)
            {
                Console.WriteLine("Listing " + Queue.Count + " Items");
                foreach (var item in Queue)
                {
                    Console.WriteLine(item.ToString());
                }
            }
        }

        /// <summary>
        /// Turns a Windows path fragment into a slash-separated relative path for the server.
        /// Example: with WatchPath C:\LS_SAFE, the file C:\LS_SAFE\sub\a.ls arrives as "\sub\a.ls",
        /// becomes "/sub/a.ls" and then "sub/a.ls". A drive colon also becomes a slash.
        /// </summary>
        public static string PrepareFilePath(string path)
        {
            path = path.Replace(':', '\\').Replace('\\', '/');
            if (path.StartsWith("/"))
                path = path.Substring(1);
            return path;
        }

        /// <summary>
        /// Returns false at the first failing step. Earlier steps are not undone here; the service
        /// handles that by calling Stop.
        /// </summary>
        public static bool Start()
        {
            LSSafeGuardService.WriteLog("Starting...");

            if(!LoadConfigFile())
            {
                LSSafeGuardService.WriteLog("Can not read Config!", EventLogEntryType.Warning);
                return false;
            }

            // Created before the tracker, watcher and threads, because all producers and the
            // consumer use it.
            Queue = new Queue(Settings);

            // The tracker must exist before the upload thread and the initial compare use it.
            if (!CreateFileTracker())
            {
                LSSafeGuardService.WriteLog("Can not create FileTracker!", EventLogEntryType.Error);
                return false;
            }

            if (!CreateFileWatcher())
            {
                LSSafeGuardService.WriteLog("Can not create FileWatcher!", EventLogEntryType.Error);
                return false;
            }

            // The upload thread starts before the producers, so queued entries are drained from
            // the start.
            if (!StartUploadThread())
            {
                LSSafeGuardService.WriteLog("Can not start upload Service");
                return false;
            }

            if (!StartTimedUploads())
            {
                LSSafeGuardService.WriteLog("Can not start timed upload");
                return false;
            }

            if (!StartInitialCompare())
            {
                LSSafeGuardService.WriteLog("Can not start initial compare");
                return false;
            }

            AdvancedLogMessage("Started!");
            return true;
        }

        public static void Stop()
        {
            AdvancedLogMessage("Stopping...");
            // Cleared first, so UploadService stops taking new items.
            UploadThreadRunning = false;
            if (UploadThread != null)
            {
                const int maxStopTimeSec = 10;
                int counter = 0;
                // Polls every 500 ms. The counter can reach 21, so the wait lasts at most about
                // 10.5 seconds before the thread is aborted.
                while (UploadThread.IsAlive && counter <= maxStopTimeSec * 2)
                {
                    counter++;
                    Thread.Sleep(500);
                }

                if (UploadThread.IsAlive)
                    UploadThread.Abort();
                UploadThread = null;
            }

            if(FileSystemWatcher != null)
            {
                FileSystemWatcher.Dispose();
                FileSystemWatcher = null;
            }

            // These threads only sleep or scan, so they are aborted without a grace period.
            if(TimedUploadsThread != null)
            {
                if (TimedUploadsThread.IsAlive)
                    TimedUploadsThread.Abort();

                TimedUploadsThread = null;
            }

            if (InitialCompareThread != null)
            {
                if(InitialCompareThread.IsAlive)
                    InitialCompareThread.Abort();

                InitialCompareThread = null;
            }

            // Entries still queued are discarded. Files not yet uploaded are found again by
            // InitialCompare at the next start, if it is enabled.
            Queue = null;

            // Cleared before the tracker, so AdvancedLogMessage writes nothing from here on.
            Settings = null;
            FileTracker?.Dispose();
            FileTracker = null;
        }

        internal static void AdvancedLogMessage(string message, EventLogEntryType type = EventLogEntryType.Information)
        {
            // Logs only while a loaded configuration has AdvancedLogging set; before Start and
            // after Stop it writes nothing.
            if (Settings?.AdvancedLogging == true)
                LSSafeGuardService.WriteLog(message, type);

        }
        private static bool CreateFileTracker()
        {
            try
            {
                FileTracker = new FileTracker();
                return true;
            } catch(Exception)
            {
                return false;
            }
        }
        private static bool CreateFileWatcher()
        {
            try
            {
                FileSystemWatcher = new FileSystemWatcher();
                FileSystemWatcher.Path = Settings.WatchPath;
                FileSystemWatcher.NotifyFilter = Settings.NotifyFilter;
                // Subfolders are watched too; their relative paths reach the server through
                // PrepareFilePath.
                FileSystemWatcher.IncludeSubdirectories = true;
                // All four change kinds go to the same handler, and the change type is kept in the
                // queue entry.
                FileSystemWatcher.Created += FileSystemWatcher_Changed;
                FileSystemWatcher.Changed += FileSystemWatcher_Changed;
                FileSystemWatcher.Deleted += FileSystemWatcher_Changed;
                FileSystemWatcher.Renamed += FileSystemWatcher_Changed;
                FileSystemWatcher.EnableRaisingEvents = true;
                return true;
            }
            catch (Exception ex)
            {
                LSSafeGuardService.WriteLog(ex.ToString(), EventLogEntryType.Error);
                return false;
            }
        }
        private static void FileSystemWatcher_Changed(object sender, System.IO.FileSystemEventArgs e)
        {
            AdvancedLogMessage("File Changed '" + e.FullPath + "' " + e.ChangeType.ToString());
            // The handler only enqueues, so watcher callbacks are never held up by uploads.
            Queue.Add(e.FullPath, e.ChangeType);
        }


        /// <summary>
        /// Catches up on changes made while the client was not running. It walks every file under
        /// WatchPath and compares each one with the tracker.
        /// </summary>
        private static void InitialCompare()
        {
            try
            {
                LSFile.WithAllFiles(Settings.WatchPath, file =>
                {
                    var info = FileTracker.GetFileInfo(file);
                    // A file with no record was never uploaded, so it is queued as newly created.
                    if (info == null)
                        Queue.Add(file, WatcherChangeTypes.Created);
                    else
                    {
                        // ChangeTime is when the last attempt was recorded, so only writes after
                        // that count as newer.
                        var fi = new FileInfo(file);
                        // a failed upload is recorded too, but the file still has to be sent
                        if (fi.LastWriteTime > info.ChangeTime || info.Message.StartsWith("Failed"))
                            Queue.Add(file, WatcherChangeTypes.Changed);
                    }
                    return true;
                });
            } catch (Exception ex)
            {
                LSSafeGuardService.WriteLog("InitialCompare failed! " + ex.ToString(), EventLogEntryType.Error);
            }
        }

        private static bool LoadConfigFile()
        {
            // ohne Config wird sie erstellt und die Anwendung beendet danach! 
            if (!LSSafeGuardConfig.ConfigFileExists())
            {
                LSSafeGuardService.WriteLog("Config was not created! Default config will be created and application will terminate!");
                if (LSSafeGuardConfig.CreateCleanConfig())
                    LSSafeGuardService.WriteLog("Config file created at '" + LSSafeGuardConfig.ConfigFile + "'");
                else
                    LSSafeGuardService.WriteLog("Can not create default config!", EventLogEntryType.Error);
                return false;
            }

            // A config that cannot be read yields null, and Start then fails.
            var config = LSSafeGuardConfig.ReadConfig();
            Settings = config;

            return config != null;
        }

        private static bool StartInitialCompare()
        {
            // A disabled compare counts as success, so Start continues.
            if (!Settings.InitialCompare)
            {
                AdvancedLogMessage("InitialCompare disabled");
                return true;
            }

            try
            {
                InitialCompareThread = new Thread(InitialCompare);
                InitialCompareThread.Name = "InitialCompare";
                // Background threads do not keep the process alive once the main thread ends.
                InitialCompareThread.IsBackground = true;
                InitialCompareThread.Start();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool StartTimedUploads()
        {
            // Having no timed files counts as success; the thread is simply not created.
            if(Settings.TimedUploads == null || Settings.TimedUploads.Files == null || Settings.TimedUploads.Files.Count == 0)
            {
                AdvancedLogMessage("No TimedUploads ignoring module");
                return true;
            }

            try
            {
                TimedUploadsThread = new Thread(TimedUploads);
                TimedUploadsThread.Name = "TimesUploads";
                TimedUploadsThread.IsBackground = true;
                TimedUploadsThread.Start();
                return true;
            }
            catch (Exception) {
                return false;
            }
        }

        private static bool StartUploadThread()
        {

            try
            {
                // Set before Start so the loop in UploadService does not exit on its first check.
                // The return value reports whether the thread was launched.
                UploadThreadRunning = true;
                UploadThread = new Thread(UploadService);
                UploadThread.Name = "Upload";
                UploadThread.IsBackground = true;
                UploadThread.Start();
            }
            catch (Exception ex)
            {
                LSSafeGuardService.WriteLog(ex.ToString(), EventLogEntryType.Error);
                UploadThreadRunning = false;
            }
            return UploadThreadRunning;
        }
        /// <summary>
        /// Checks every 30 seconds and queues all timed files whenever the current hour and minute
        /// match TimeFilter. A minute holds two checks, so one matching minute can queue the files
        /// twice.
        /// </summary>
        private static void TimedUploads()
        {
            try
            {
                // Anleitung für Zeitformat siehe LSTimedUpload.GetExecutionTimes()

                while (true) // well not forever, but until thread stop
                {
                    // ist es die richtige Zeit dann reinstellen in die Queue
                    if (Settings.TimedUploads.CanExecuteNow())
                    {
                        foreach (var file in Settings.TimedUploads.Files)
                        {
                            Queue.Add(file, WatcherChangeTypes.Changed);
                        }
                    }

                    // alle 30 Sekunden prüfen ob in die Queue reinstellen
                    Thread.Sleep(30000);
                }

            }
            catch (Exception ex) when (!(ex is ThreadAbortException))
            {
                // The filter lets the ThreadAbortException from Stop pass without being logged.
                // Any other error ends timed uploads until the next start.
                LSSafeGuardService.WriteLog("TimedUploads threw an Exception! Will terminate Timed Uploads!" + Environment.NewLine + ex.ToString(), EventLogEntryType.FailureAudit);
            }
        }

        /// <summary>
        /// Consumer loop: it takes the first entry, reads the file, uploads it and records the
        /// result. A failed upload is not removed, so it stays queued and is tried again after a 10
        /// second pause.
        /// </summary>
        private static void UploadService()
        {
            while (UploadThreadRunning)
            {
                var item = Queue.GetFirstOrDefault();
                if (item != null)
                {
                    // Deleted entries leave the queue before the attempt, so they are never
                    // retried. A file that is really gone then falls into the missing-file branch
                    // below.
                    if (item.Type == WatcherChangeTypes.Deleted)
                        Queue.Remove(item);

                    // Taken before reading, so the recorded duration covers reading the file and
                    // uploading it.
                    var originalStart = DateTime.Now;
                    try
                    {
                        // A missing file cannot be uploaded, so the entry is dropped and the next
                        // one is taken at once, without a pause.
                        if(!File.Exists(item.File))
                        {
                            Queue.Remove(item);
                            continue;
                        }

                        using (var memoryStream = new MemoryStream())
                        {
                            
                            try
                            {
                                
                                AdvancedLogMessage("Reading " + item.ToString() + " to memory...");

                                // The whole file is buffered in memory, so the file handle is
                                // closed before the network upload starts.
                                using (var fileStream = new FileStream(item.File, FileMode.Open, FileAccess.Read, FileShare.Read))
                                {
                                    memoryStream.SetLength(fileStream.Length);
                                    fileStream.CopyTo(memoryStream);
                                }

                            } catch (IOException ex)
                            {
                                AdvancedLogMessage("Can not access file " + ex.Message);
                                // to the end of the queue, so a locked file holds up no other upload
                                Queue.Remove(item);
                                Queue.Add(item);
                                Thread.Sleep(10 * 1000); // wait 10 seconds if the file is locked
                                continue;
                            }
                            
                            
                            AdvancedLogMessage("Uploading " + item.ToString());
                            // The form part is named "file" and carries only the file name; the
                            // folder is sent separately as "filepath".
                            var upInfo = new FileUploadInfo("file", Path.GetFileName(item.File), memoryStream);

                            var nameValues = new NameValueCollection();
                            // Requires item.File to start with WatchPath. This holds for paths
                            // from the watcher and the initial scan, which are both rooted there.
                            nameValues.Add("filepath", PrepareFilePath(item.File.Substring(Settings.WatchPath.Length)));
                            nameValues.Add("accesstoken", Settings.AccessToken);

                            using (var response = Upload.UploadMultipartFormData(SyncServerUrl, null, nameValues, upInfo))
                            {
                                string responseText = null;
                                using (var reader = new StreamReader(response.GetResponseStream()))
                                {
                                    responseText = reader.ReadToEnd();
                                }

                                // The server reports failure in the body, so any response
                                // containing "error:" becomes an exception and is handled like a
                                // network failure.
                                if (responseText.Contains("error:"))
                                    throw new Exception("Server returned: " + responseText);
                                

                            }

                        }
                        AdvancedLogMessage("Upload finished " + item.ToString());

                        AdvancedLogMessage("Removing from Queue " + item.ToString());
                        // Removed only after a successful response.
                        Queue.Remove(item);

                        // The message gives the elapsed time with two decimals; for example, 1.5
                        // seconds becomes "Finished in 1.50 seconds".
                        if (!FileTracker.AddFile(item.File, string.Format("Finished in {0:0.00} seconds", (DateTime.Now - originalStart).TotalSeconds)))
                            LSSafeGuardService.WriteLog("Can not write to FileTracker!");

                    }
                    catch (Exception ex)
                    {
                        // The entry stays queued, and the "Failed" message makes InitialCompare
                        // queue the file again after a restart. The return value of AddFile is not
                        // checked here.
                        FileTracker.AddFile(item.File, string.Format("Failed after {0:0.00} seconds with {1}", (DateTime.Now - originalStart).TotalSeconds, ex.Message));
                        AdvancedLogMessage("Upload Error " + ex.ToString(), EventLogEntryType.Warning);
                        Thread.Sleep(10 * 1000); // wait 10 seconds if error
                    }
                }
                else
                {
                    AdvancedLogMessage("No uploads");
                    Thread.Sleep(10 * 1000); // wait 10 seconds if nothing to upload
                }
            }
        }
    }
}
