/*
 * Sets one key in an INI file by reading every line, replacing or inserting a single key=value
 * line in the named section, and rewriting the file through the same stream; comments, order and
 * other keys stay as they were. The file is created when missing, and I/O or access failures make
 * WriteValue return false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace de.BrileTia.Core.IO
{
    /// <summary>
    /// Writes single keys straight into an INI file on disk, leaving every other line as it is.
    /// </summary>
    public class WindowsIniFile
    {
        private readonly string fileName;

        public WindowsIniFile(string fileName)
        {
            this.fileName = fileName;
        }

        public bool WriteValue(string section, string key, string value)
        {
            try
            {
                using (var stream = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    var lines = new List<string>();
                    var reader = new StreamReader(stream, Encoding.Default, true, 4096);
                    string line;
                    while ((line = reader.ReadLine()) != null)
                        lines.Add(line);

                    var entry = key + "=" + value;
                    // Section names compare case-insensitively and ignore surrounding blanks; a
                    // missing section is appended at the end together with its entry.
                    var sectionStart = lines.FindIndex(l => string.Equals(l.Trim(), "[" + section + "]", StringComparison.OrdinalIgnoreCase));
                    if (sectionStart < 0)
                    {
                        lines.Add("[" + section + "]");
                        lines.Add(entry);
                    }
                    else
                    {
                        // insertAt follows the last non-blank line of the section, so a new key
                        // goes after the section's content but before blank lines that separate it
                        // from the next header.
                        var insertAt = sectionStart + 1;
                        var replaced = false;
                        // The section ends at the next line starting with '[' or at the end of the
                        // file.
                        for (int i = sectionStart + 1; i < lines.Count && !lines[i].TrimStart().StartsWith("["); i++)
                        {
                            var separator = lines[i].IndexOf('=');
                            if (separator > 0 && string.Equals(lines[i].Substring(0, separator).Trim(), key, StringComparison.OrdinalIgnoreCase))
                            {
                                lines[i] = entry;
                                replaced = true;
                                break;
                            }
                            if (lines[i].Trim().Length > 0)
                                insertAt = i + 1;
                        }
                        if (!replaced)
                            lines.Insert(insertAt, entry);
                    }

                    // Every line, the last included, ends in a newline; SetLength(0) before
                    // writing drops any old bytes past the new end.
                    var bytes = Encoding.Default.GetBytes(string.Join(Environment.NewLine, lines) + Environment.NewLine);
                    stream.SetLength(0);
                    stream.Write(bytes, 0, bytes.Length);
                }
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
