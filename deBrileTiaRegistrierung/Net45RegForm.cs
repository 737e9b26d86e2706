using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using de.BrileTia.Core.IO;

namespace de.BrileTia.Registrierung
{
    /// <summary>
    /// A registration form stored as an INI file in the product's settings folder. The system key
    /// identifies this machine: a hash of machine and user name with the salt of the salt file.
    /// </summary>
    public class Net45RegForm : IRegForm
    {
        private const string Section = "Registrierung";
        private static string cachedSystemKey;

        public Net45RegForm(string softwarename)
        {
            Softwarename = softwarename;
            MaxTageOhneInternet = 30;
        }

        public static string BaseDirectory => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BrileTia");

        public static string SaltFilePath => Path.Combine(BaseDirectory, "Registrierung.salt");

        public string IniPath => Path.Combine(GetSettingDirectory(), "Registrierung.ini");

        public string Adresse { get; set; }
        public long? DeviceID { get; set; }
        public string EMail { get; set; }
        public string Firma { get; set; }
        public string IP => null;
        public uint Kundennummer { get; set; }
        /// <summary>Whether the last Load found the INI file.</summary>
        public bool LasReadResult { get; private set; }
        /// <summary>When the licence server last answered; a form it never answered, when it was first written.</summary>
        public DateTime? LetztePruefung { get; set; }
        public List<string> LastModules { get; set; }
        public int MaxTageOhneInternet { get; set; }
        public string Name { get; set; }
        public string PLZOrt { get; set; }
        public bool RDPSession => Environment.GetEnvironmentVariable("SESSIONNAME")?.StartsWith("RDP", StringComparison.OrdinalIgnoreCase) == true;
        public string RoherSystemschluessel => Environment.MachineName + "|" + Environment.UserName;
        public string Softwarename { get; set; }
        public string Standort { get; set; }
        public int TageOhneInternet { get; set; }
        public string Telefon { get; set; }
        public string Username => Environment.UserName;
        public string Version => typeof(Net45RegForm).Assembly.GetName().Version.ToString();

        public string Systemschluessel
        {
            get
            {
                if (cachedSystemKey == null)
                {
                    using (var sha = SHA256.Create())
                    {
                        var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(RoherSystemschluessel + "|" + Convert.ToBase64String(GetSalt())));
                        cachedSystemKey = string.Concat(hash.Take(10).Select(b => b.ToString("X2")));
                    }
                }
                return cachedSystemKey;
            }
        }

        public static void ClearCachedSystemKey()
        {
            cachedSystemKey = null;
        }

        /// <summary>The salt of this machine, made on first use.</summary>
        private static byte[] GetSalt()
        {
            if (!File.Exists(SaltFilePath))
            {
                Directory.CreateDirectory(BaseDirectory);
                var salt = new byte[16];
                using (var random = RandomNumberGenerator.Create())
                    random.GetBytes(salt);
                File.WriteAllBytes(SaltFilePath, salt);
            }
            return File.ReadAllBytes(SaltFilePath);
        }

        public string GetSettingDirectory()
        {
            return Path.Combine(BaseDirectory, Softwarename ?? "");
        }

        /// <summary>Takes the registration data a form edits; the days without the server and their limit stay this form's own.</summary>
        public void CopyValuesToThis(IRegFormData source)
        {
            Kundennummer = source.Kundennummer;
            Firma = source.Firma;
            Adresse = source.Adresse;
            PLZOrt = source.PLZOrt;
            Standort = source.Standort;
            Name = source.Name;
            EMail = source.EMail;
            Telefon = source.Telefon;
            DeviceID = source.DeviceID;
        }

        /// <summary>
        /// Writes the outcome of a check: an answer of the server sets the days without it back to
        /// 0, else they are the whole days since it last answered. The limit, MaxTageOhneInternet, is
        /// the core's own and is written, not read.
        /// </summary>
        public void WriteCheck(bool answered)
        {
            LetztePruefung = answered ? DateTime.Now : StoredLetztePruefung();
            // A date ahead of the clock counts its days as well.
            TageOhneInternet = (int)Math.Abs((DateTime.Now - LetztePruefung.Value).TotalDays);
            Write();
        }

        private DateTime StoredLetztePruefung()
        {
            var stored = new Net45RegForm(Softwarename);
            stored.Load();
            return stored.LetztePruefung ?? DateTime.Now;
        }

        public void Delete()
        {
            File.Delete(IniPath);
        }

        /// <summary>Reads the stored values; without an INI file the form keeps its values.</summary>
        public void Load()
        {
            LasReadResult = File.Exists(IniPath);
            if (!LasReadResult)
                return;
            using (var ini = new INIReaderWriter(IniPath))
            {
                ini.Read();
                Kundennummer = ini.GetValue<uint>(Section, nameof(Kundennummer));
                Firma = ini.GetValue<string>(Section, nameof(Firma));
                Adresse = ini.GetValue<string>(Section, nameof(Adresse));
                PLZOrt = ini.GetValue<string>(Section, nameof(PLZOrt));
                Standort = ini.GetValue<string>(Section, nameof(Standort));
                Name = ini.GetValue<string>(Section, nameof(Name));
                EMail = ini.GetValue<string>(Section, nameof(EMail));
                Telefon = ini.GetValue<string>(Section, nameof(Telefon));
                var device = ini.GetValue<string>(Section, nameof(DeviceID));
                DeviceID = string.IsNullOrEmpty(device) ? (long?)null : long.Parse(device);
                TageOhneInternet = ini.GetValue<int>(Section, nameof(TageOhneInternet));
                var letztePruefung = ini.GetValue<string>(Section, nameof(LetztePruefung));
                LetztePruefung = string.IsNullOrEmpty(letztePruefung) ? (DateTime?)null : DateTime.Parse(letztePruefung, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                var modules = ini.GetValue<string>(Section, nameof(LastModules));
                LastModules = string.IsNullOrEmpty(modules) ? null : modules.Split(',').ToList();
            }
        }

        public void Write()
        {
            LetztePruefung = LetztePruefung ?? StoredLetztePruefung();
            Directory.CreateDirectory(GetSettingDirectory());
            File.WriteAllText(IniPath, "");
            using (var ini = new INIReaderWriter(IniPath))
            {
                ini.AddSetValue(Section, nameof(Kundennummer), Kundennummer);
                ini.AddSetValue(Section, nameof(Firma), Firma ?? "");
                ini.AddSetValue(Section, nameof(Adresse), Adresse ?? "");
                ini.AddSetValue(Section, nameof(PLZOrt), PLZOrt ?? "");
                ini.AddSetValue(Section, nameof(Standort), Standort ?? "");
                ini.AddSetValue(Section, nameof(Name), Name ?? "");
                ini.AddSetValue(Section, nameof(EMail), EMail ?? "");
                ini.AddSetValue(Section, nameof(Telefon), Telefon ?? "");
                ini.AddSetValue(Section, nameof(DeviceID), DeviceID?.ToString() ?? "");
                ini.AddSetValue(Section, nameof(TageOhneInternet), TageOhneInternet);
                ini.AddSetValue(Section, nameof(LetztePruefung), LetztePruefung.Value.ToString("o", CultureInfo.InvariantCulture));
                ini.AddSetValue(Section, nameof(MaxTageOhneInternet), MaxTageOhneInternet);
                ini.AddSetValue(Section, nameof(LastModules), LastModules == null ? "" : string.Join(",", LastModules));
                ini.Save();
            }
        }

        public override string ToString()
        {
            return Softwarename + " " + Kundennummer;
        }
    }
}
