using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows;
using de.BrileTia.UI.Resources;

namespace de.BrileTia.UI
{
    /// <summary>The one string loader of an assembly; the derived class picks the dictionary.</summary>
    public abstract class StringResourceLoaderBase<T> : DictionaryResourceLoaderBase where T : StringResourceLoaderBase<T>, new()
    {
        public static T Instance { get; } = new T();

        protected abstract override ResourceDictionary GetResourceDictionary(string culture);
    }

    public static class AssemblyExtensions
    {
        /// <summary>
        /// Loads the first of the assembly's compiled XAML dictionaries whose resource path (lower
        /// case, e.g. resources/langs/strings_de-de.baml) the predicate accepts; null if none does.
        /// </summary>
        public static ResourceDictionary FindDictionary(this Assembly assembly, Func<object, string, bool> predicate)
        {
            var name = assembly.GetName().Name;
            using (var stream = assembly.GetManifestResourceStream(name + ".g.resources"))
            {
                if (stream == null)
                    return null;
                using (var reader = new ResourceReader(stream))
                {
                    foreach (DictionaryEntry entry in reader)
                    {
                        var path = (string)entry.Key;
                        if (path.EndsWith(".baml", StringComparison.OrdinalIgnoreCase) && predicate(entry.Value, path))
                        {
                            var xaml = path.Substring(0, path.Length - ".baml".Length) + ".xaml";
                            return new ResourceDictionary { Source = new Uri($"pack://application:,,,/{name};component/{xaml}", UriKind.Absolute) };
                        }
                    }
                }
            }
            return null;
        }
    }
}
