/*
 * Keeps the application's persisted settings and stores them as XML in settings.xml under a
 * BrileTia\LS-PIM folder of the local application data directory. Most properties create a default
 * on first read, so GeneralSettings, ToolSettings and MerkmalZuweisungen never read as null and
 * DBConnectionCount reads as at least 1. ConnectionPoint is not serialized: it is looked up by
 * ServerEndpointName on first read and reset whenever the name changes. LoadSettings and
 * SaveSettings report failure by returning null or false rather than throwing.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using de.BrileTia.Infoman.DBA;
using de.BrileTia.PIM.DataExchange;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Serialization;

namespace de.BrileTia.PIM.Data
{
    [Serializable]
    public class Settings : NotifyBase
    {
        public static readonly string SettingsDir;
        public static readonly string SettingsFile;
        public static readonly MERKMALTYPE[] SupportedMMTypes = new MERKMALTYPE[]
        {
            MERKMALTYPE.Aufzählung,
            MERKMALTYPE.Einheitenliste,
            MERKMALTYPE.Langtext,
            MERKMALTYPE.Merkmal,
            MERKMALTYPE.Textfeld,
            MERKMALTYPE.Zahlenfeld,
            MERKMALTYPE.Wahrheitswert
        };

        private int _DBConnectionCount;

        private GeneralSettings _GeneralSettings;

        private ObservableCollection<MerkmalZuweisung> _MerkmalZuweisungen;

        private PimServerConnectionpoints _PimServerConnectionpoints;

        private string _ServerEndpointName;

        private PimToolsSettings _ToolSettings;

        static Settings()
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            SettingsDir = Path.Combine(folder, "BrileTia", "LS-PIM");
            SettingsFile = Path.Combine(SettingsDir, "settings.xml");
        }

        [XmlIgnore]
        public PimServerConnectionpoints ConnectionPoint
        {
            get
            {
                // The match is cached; if FindItem finds none and returns null, the search runs
                // again on the next read.
                if (_PimServerConnectionpoints == null)
                    _PimServerConnectionpoints = PimServerConnectionpoints.Endpoints.FindItem((i) => i.Name == ServerEndpointName);
                return _PimServerConnectionpoints;
            }
            private set
            {
                _PimServerConnectionpoints = value;
                RaisePropertyChanged(nameof(ConnectionPoint));
            }
        }

        public int DBConnectionCount
        {
            // Values below 1, including 0 when the element is absent from the file, are raised to
            // 1 on read and stored back without a notification, e.g. -3 reads as 1.
            get { if (1 > _DBConnectionCount) _DBConnectionCount = 1; return _DBConnectionCount; }
            set
            {
                _DBConnectionCount = value;
                RaisePropertyChanged(nameof(DBConnectionCount));
            }
        }

        public GeneralSettings GeneralSettings
        {
            get { if (_GeneralSettings == null) _GeneralSettings = new GeneralSettings(); return _GeneralSettings; }
            set
            {
                _GeneralSettings = value;
                RaisePropertyChanged(nameof(GeneralSettings));
            }
        }

        public ObservableCollection<MerkmalZuweisung> MerkmalZuweisungen
        {
            get
            {
                if (_MerkmalZuweisungen == null)
                {
                    _MerkmalZuweisungen = new ObservableCollection<MerkmalZuweisung>();
                }
                return _MerkmalZuweisungen;
            }
            set
            {
                _MerkmalZuweisungen = value;
                RaisePropertyChanged(nameof(MerkmalZuweisungen));
            }
        }

        public string ServerEndpointName
        {
            get
            {
                // An empty or whitespace name is replaced on read by the config-based default and
                // kept, so SaveSettings writes that default too.
                if (string.IsNullOrWhiteSpace(_ServerEndpointName))
                    _ServerEndpointName = PimServerConnectionpoints.BuildConfigBasedDefaultName;
                return _ServerEndpointName;
            }
            set
            {
                _ServerEndpointName = value;
                RaisePropertyChanged(nameof(ServerEndpointName));
                // Clearing the cached endpoint makes the next ConnectionPoint read look it up
                // under the new name.
                ConnectionPoint = null;
            }
        }

        public PimToolsSettings ToolSettings
        {
            get { if (_ToolSettings == null) _ToolSettings = new PimToolsSettings(); return _ToolSettings; }
            set
            {
                _ToolSettings = value;
                RaisePropertyChanged(nameof(ToolSettings));
            }
        }

        /// <summary>
        /// Returns null both when the file is missing and when opening or deserializing fails.
        /// </summary>
        public static Settings LoadSettings()
        {
            try
            {
                if (!File.Exists(SettingsFile))
                    return null;
                using (var fs = File.OpenRead(SettingsFile))
                {
                    var ser = new XmlSerializer(typeof(Settings));
                    return ser.Deserialize(fs) as Settings;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The lock makes concurrent calls of this method return one shared entry per type rather
        /// than adding duplicates.
        /// </summary>
        readonly object getZuweisungLock = new object();
        public MerkmalZuweisung GetMerkmalZuweisung(MERKMALTYPE type)
        {
            lock (getZuweisungLock)
            {
                foreach (var item in MerkmalZuweisungen)
                {
                    if (item.Type == type)
                        return item;
                }
                var result = new MerkmalZuweisung
                {
                    Type = type,
                };
                // The backing field is non-null here because reading MerkmalZuweisungen in the
                // loop created it if needed; a new type is appended so later calls find it.
                _MerkmalZuweisungen.Add(result);
                return result;
            }
         }

        /// <summary>
        /// Creates the folder when needed and replaces settings.xml entirely, since FileMode.Create
        /// truncates; any exception while writing yields false.
        /// </summary>
        public bool SaveSettings()
        {
            try
            {
                if (!Directory.Exists(SettingsDir))
                {
                    Directory.CreateDirectory(SettingsDir);
                }
                using (FileStream fs = File.Open(SettingsFile, FileMode.Create))
                {
                    var ser = new XmlSerializer(typeof(Settings));
                    ser.Serialize(fs, this);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
