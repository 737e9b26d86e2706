using System.Collections.Generic;
using System.IO;
using System.Text;

namespace de.BrileTia.Core.IO
{
    public static class CSVUtility
    {
        /// <summary>
        /// Reads exactly one record from the reader's current position; blank lines are skipped.
        /// A quoted field may hold the separator, line breaks and doubled quotes.
        /// Returns null at the end of the stream.
        /// </summary>
        public static List<string> ReadNextCSVLine(TextReader reader, char separator)
        {
            while (reader.Peek() == '\r' || reader.Peek() == '\n')
            {
                reader.Read();
            }
            if (reader.Peek() < 0)
            {
                return null;
            }

            var fields = new List<string>();
            var field = new StringBuilder();
            var inQuotes = false;
            int c;
            while ((c = reader.Read()) >= 0)
            {
                if (inQuotes)
                {
                    if (c != '"')
                    {
                        field.Append((char)c);
                    }
                    else if (reader.Peek() == '"')
                    {
                        field.Append((char)reader.Read());
                    }
                    else
                    {
                        inQuotes = false;
                    }
                }
                else if (c == '"')
                {
                    inQuotes = true;
                }
                else if (c == separator)
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && reader.Peek() == '\n')
                    {
                        reader.Read();
                    }
                    break;
                }
                else
                {
                    field.Append((char)c);
                }
            }
            fields.Add(field.ToString());
            return fields;
        }

        /// <summary>
        /// Quotes a value only when it holds the separator, a quote or a line break.
        /// </summary>
        public static string Escape(string value, char separator)
        {
            if (value == null)
            {
                return "";
            }
            if (value.IndexOf(separator) < 0 && value.IndexOfAny(new[] { '"', '\r', '\n' }) < 0)
            {
                return value;
            }
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
