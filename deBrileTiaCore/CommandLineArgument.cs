/*
 * Parses the process's arguments once, on first use, into a case-insensitive dictionary that
 * ContainsKey and TryGetValue both read.
 */
using System;
using System.Collections.Generic;

namespace de.BrileTia.Core
{
    /// <summary>
    /// The process's command line as switches: each argument is <c>key</c> or <c>key=value</c>
    /// (split at the first '='); keys match case-insensitively, other arguments do no harm.
    /// </summary>
    public static class CommandLineArgument
    {
        private static Dictionary<string, string> _Arguments;

        private static Dictionary<string, string> Arguments
        {
            get
            {
                if (_Arguments == null)
                {
                    var arguments = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    var commandLine = Environment.GetCommandLineArgs();
                    // Starts at 1 because element 0 of GetCommandLineArgs is the program itself.
                    for (int i = 1; i < commandLine.Length; i++)
                    {
                        var separator = commandLine[i].IndexOf('=');
                        // Example: "mode=a=b" gives key "mode" and value "a=b"; an argument
                        // without '=' gives its whole text as key and an empty value.
                        var key = separator < 0 ? commandLine[i] : commandLine[i].Substring(0, separator);
                        // The first occurrence of a key wins; later duplicates, in any letter
                        // case, are ignored.
                        if (!arguments.ContainsKey(key))
                            arguments.Add(key, separator < 0 ? "" : commandLine[i].Substring(separator + 1));
                    }
                    _Arguments = arguments;
                }
                return _Arguments;
            }
        }

        public static bool ContainsKey(string key)
        {
            return Arguments.ContainsKey(key);
        }

        public static bool TryGetValue(string key, out string value)
        {
            return Arguments.TryGetValue(key, out value);
        }
    }
}
