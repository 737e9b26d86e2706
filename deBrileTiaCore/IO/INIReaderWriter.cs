/*
 * Holds an INI file as section-to-key-to-value dictionaries, both case-insensitive: Read loads
 * them from the open stream, GetValue and AddSetValue query and change them in memory, and Save
 * rewrites the whole stream from them. Nothing reaches disk until Save, and Read discards unsaved
 * changes. Keys before any section header go under the empty section name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace de.BrileTia.Core.IO
{
    /// <summary>
    /// Reads an INI file into memory and writes it back. The file stays open as BaseStream from
    /// construction to Dispose, shared for reading and writing so that WindowsIniFile can write beside it.
    /// Values are converted in the current culture, the culture the callers format them in.
    /// </summary>
    public class INIReaderWriter : IDisposable
    {
        private readonly Dictionary<string, Dictionary<string, string>> groups = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public INIReaderWriter(string fileName)
        {
            BaseStream = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
        }

        public Stream BaseStream { get; private set; }

        public void Read()
        {
            groups.Clear();
            // Rewinds so that a repeated Read parses the file from the start.
            BaseStream.Position = 0;
            // The reader is left undisposed, so BaseStream stays open; a byte order mark overrides
            // the default encoding.
            var reader = new StreamReader(BaseStream, Encoding.Default, true, 4096);
            var group = "";
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line[0] == ';' || line[0] == '#')
                    continue;
                // Registering the section here keeps sections without keys, which Save then writes
                // back as headers.
                if (line[0] == '[' && line.EndsWith("]"))
                {
                    group = line.Substring(1, line.Length - 2).Trim();
                    GetGroup(group);
                    continue;
                }
                var separator = line.IndexOf('=');
                // Lines with no '=' or with '=' at position 0 (an empty key) are dropped; a
                // repeated key keeps its last value.
                if (separator > 0)
                    GetGroup(group)[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
            }
        }

        /// <summary>The value converted to T; default(T) when the key is missing (null for a string).</summary>
        public T GetValue<T>(string group, string prop)
        {
            return GetValue(group, prop, default(T));
        }

        public T GetValue<T>(string group, string prop, T defaultValue)
        {
            Dictionary<string, string> values;
            string value;
            if (!groups.TryGetValue(group, out values) || !values.TryGetValue(prop, out value))
                return defaultValue;
            // Example: "1,5" becomes 1.5 under a culture with a decimal comma; a value that can't
            // be converted throws rather than returning the default.
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.CurrentCulture);
        }

        public void AddSetValue(string group, string prop, object value)
        {
            GetGroup(group)[prop] = Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        public void Save()
        {
            var text = new StringBuilder();
            // Comments and blank lines from the read file aren't kept; only sections and key=value
            // pairs are written.
            foreach (var group in groups)
            {
                if (group.Key.Length > 0)
                    text.Append('[').Append(group.Key).Append(']').Append(Environment.NewLine);
                foreach (var value in group.Value)
                    text.Append(value.Key).Append('=').Append(value.Value).Append(Environment.NewLine);
            }
            var bytes = Encoding.Default.GetBytes(text.ToString());
            // Truncates first so a shorter text leaves no tail of the old content.
            BaseStream.SetLength(0);
            BaseStream.Write(bytes, 0, bytes.Length);
            BaseStream.Flush();
        }

        public void Dispose()
        {
            BaseStream.Dispose();
        }

        /// <summary>
        /// Creates and registers a missing section, so callers can assign into the result directly.
        /// </summary>
        private Dictionary<string, string> GetGroup(string group)
        {
            Dictionary<string, string> values;
            if (!groups.TryGetValue(group, out values))
            {
                values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                groups.Add(group, values);
            }
            return values;
        }
    }
}
