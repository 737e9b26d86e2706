using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;

namespace de.BrileTia.UI.Resources
{
    /// <summary>
    /// Loads the string dictionary of the UI culture from an assembly's XAML resources
    /// (pack://application:,,,/&lt;assembly&gt;;component&lt;folder&gt;&lt;prefix&gt;&lt;culture&gt;.xaml),
    /// falling back to the fallback culture's dictionary.
    /// </summary>
    public class DictionaryResourceLoaderBase
    {
        private readonly string assemblyName;
        private readonly string folder;
        private readonly string filePrefix;
        private readonly string fallbackCulture;
        private ResourceDictionary dictionary;

        protected DictionaryResourceLoaderBase()
        {
        }

        public DictionaryResourceLoaderBase(Assembly assembly, string folder, string filePrefix, Dispatcher dispatcher, string fallbackCulture)
        {
            assemblyName = assembly.GetName().Name;
            this.folder = folder;
            this.filePrefix = filePrefix;
            this.fallbackCulture = fallbackCulture;
        }

        public ResourceDictionary Dictionary
        {
            get
            {
                if (dictionary == null)
                    dictionary = GetResourceDictionary(CultureInfo.CurrentUICulture.Name);
                return dictionary;
            }
        }

        protected virtual ResourceDictionary GetResourceDictionary(string culture)
        {
            foreach (var name in new[] { culture, fallbackCulture })
            {
                try
                {
                    return new ResourceDictionary { Source = new Uri($"pack://application:,,,/{assemblyName};component{folder}{filePrefix}{name.ToLowerInvariant()}.xaml", UriKind.Absolute) };
                }
                catch (Exception ex) when (ex is System.IO.IOException || ex is UriFormatException)
                {
                    // not there: try the fallback
                }
            }
            return new ResourceDictionary();
        }

        /// <summary>The string of the key, formatted with the arguments; the key itself when it is missing.</summary>
        public string FindString(string key, params object[] args)
        {
            var value = Dictionary[key] as string;
            if (value == null)
                return key;
            return args == null || args.Length == 0 ? value : string.Format(value, args);
        }
    }
}
