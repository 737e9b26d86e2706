/*
 * Holds the client settings and moves them between memory and an XML file next to the executable.
 * LSSafeGuard reads the file once at start. When the file is missing, CreateCleanConfig writes an
 * instance with the defaults below. Read and write errors are logged and reported as null or false
 * rather than thrown.
 */
using de.BrileTia.Core;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;

namespace de.BrileTia.LSSafeGuardClient
{
    [Serializable]
    public class LSSafeGuardConfig
    {
        public const string FileName = "LSSafeGuardConfig.xml";
        
        public static readonly string ConfigFile = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), FileName);
        public string AccessToken { get; set; } = string.Empty;
        public bool AdvancedLogging { get; set; } = false;
        /// <summary>
        /// Not serialized, so it stays false whatever the file contains.
        /// </summary>
        [XmlIgnore]
        public bool EnableFileDelete { get; set; } = false;
        public List<string> FileBlacklist { get; set; } = new List<string> { "SAFETEST.LS" }; // don't upload these files
        public bool InitialCompare { get; set; } = true;//jedes System.IO.FileSystemWatcher prüfen und alle abweichenden vermerken
        public NotifyFilters NotifyFilter { get; set; } = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.Attributes | NotifyFilters.Size | NotifyFilters.LastWrite | NotifyFilters.CreationTime;
        /// <summary>
        /// Stays null unless the file sets it, and null turns off the timed-upload thread.
        /// </summary>
        public LSTimedUpload TimedUploads { get; set; }
        /// <summary>
        /// Upload paths are cut relative to this folder, so it must be a prefix of every watched
        /// file path.
        /// </summary>
        public string WatchPath { get; set; } = @"C:\LS_SAFE";



        public static bool ConfigFileExists()
        {
            return File.Exists(ConfigFile);
        }
        /// <summary>
        /// Any read or parse error is logged and yields null.
        /// </summary>
        public static LSSafeGuardConfig ReadConfig(string file)
        {
            try
            {
                var dataString = File.ReadAllText(file);
                return dataString.XmlDeserialize<LSSafeGuardConfig>();
            } catch (Exception ex)
            {
                LSSafeGuardService.WriteLog(ex.ToString(), EventLogEntryType.Error);
            }
            return null;
        }
        public static bool WriteConfig(LSSafeGuardConfig config, string filepath)
        {
            try
            {
                var dataString = config.XmlSerializeString();
                File.WriteAllText(filepath, dataString);
                return true;
            } catch (Exception ex)
            {
                LSSafeGuardService.WriteLog(ex.ToString(), EventLogEntryType.Error);
            }

            return false;
        }

        internal static bool CreateCleanConfig()
        {
            // Written with all property defaults, including an empty access token.
            return WriteConfig(new LSSafeGuardConfig(), ConfigFile);
        }
        internal static LSSafeGuardConfig ReadConfig()
        {
            return ReadConfig(ConfigFile);
        }

    }
}
