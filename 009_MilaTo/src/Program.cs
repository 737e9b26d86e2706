/*
 * Replaces values in one column of a semicolon-separated source file using a key/value table read
 * from a replacement file, and writes the result as UTF-8 to the target file. The column to look
 * up is the one whose header equals the replacement file's name without extension. An optional
 * fourth argument such as "-c" sends the replacement into spreadsheet column C instead. The header
 * row is copied unchanged, and every data row is re-escaped and appended to one buffer that is
 * written at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using de.BrileTia.Core.IO;

namespace MilaTo
{
    class Program
    {
        static void Main(string[] args)
        {
            var sourceFile = args[0];
            var targetFile = args[1];
            var replaceFile = args[2];
            var replaceColumnName = Path.GetFileNameWithoutExtension(replaceFile);
            var writeToColumn = "";
            if (args.Length >= 4)
            {
                // An argument without a leading dash is ignored, so the replacement overwrites the
                // looked-up column.
                if (args[3].StartsWith("-"))
                {
                    writeToColumn = args[3].Substring(1).ToUpper();
                }
            }

            // Read replace values
            var replacementKeyValuePairs = new Dictionary<string, string>();
            using (var sr = OpenFile(replaceFile))
            {
                foreach (var line in new CSVLineEnumerable(sr, ';'))
                {
                    // Dictionary.Add throws on a repeated key, so each key may appear only once;
                    // fields after the second are ignored.
                    replacementKeyValuePairs.Add(line[0], line[1]);
                }
            }

            // Iterate over source file
            var result = new StringBuilder();
            using (var sr = OpenFile(sourceFile, Encoding.UTF8))
            {
                var headerLine = CSVUtility.ReadNextCSVLine(sr, ';');
                var sourceSpaltenIndex = headerLine.IndexOf(replaceColumnName);
                if (sourceSpaltenIndex < 0)
                {
                    throw new Exception("Source File besitzt keine Spalte mit den Namen: " + replaceColumnName);
                }
                var targetSpaltenIndex = sourceSpaltenIndex;

                // The local function captures targetSpaltenIndex by reference, so the reassignment
                // below, made before the loop, is what each row uses.
                void WithEachRow(List<string> line)
                {
                    var lookupKey = line[sourceSpaltenIndex];
                    // A row without a matching key keeps its value but is still escaped and
                    // written.
                    if (replacementKeyValuePairs.ContainsKey(lookupKey))
                    {
                        line[targetSpaltenIndex] = replacementKeyValuePairs[lookupKey];
                    }
                    var newLine = new List<string>();
                    foreach (var element in line)
                    {
                        newLine.Add(CSVUtility.Escape(element, ';'));
                    }
                    result.AppendLine(string.Join(";", newLine));
                }

                if (!string.IsNullOrWhiteSpace(writeToColumn))
                {
                    targetSpaltenIndex = ColumnNameToIndex(writeToColumn);
                }


                // Write Line with old Header
                result.AppendLine(string.Join(";", headerLine));
                foreach (var line in new CSVLineEnumerable(sr, ';'))
                {
                    WithEachRow(line);
                }
            }

            // Save result
            var targetPath = Path.GetDirectoryName(targetFile);
            // GetDirectoryName returns an empty string for a bare file name: nothing to create then.
            if (!string.IsNullOrEmpty(targetPath) && !Directory.Exists(targetPath))
            {
                Directory.CreateDirectory(targetPath);
            }

            File.WriteAllText(targetFile, result.ToString(), Encoding.UTF8);
        }
        static StreamReader OpenFile(string filePath, Encoding encoding = null)
        {
            if (string.IsNullOrWhiteSpace(filePath)) throw new Exception("Filename is not set");
            // Without an encoding, Encoding.Default is used, so the replacement file is read
            // differently from the UTF-8 source.
            return new StreamReader(File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read), encoding ?? Encoding.Default);
        }

        /// <summary>
        /// Converts letters to a zero-based index: "A" gives 1-1=0, and "AB" gives 1*26+2-1=27.
        /// </summary>
        static int ColumnNameToIndex(string name)
        {
            var sum = 0;
            var fak = 1;
            for (var i = name.Length - 1; i >= 0; i--)
            {
                sum += (name[i] - 'A' + 1) * fak;
                fak = fak * 26;
            }
            return sum - 1;
        }
    }
}
