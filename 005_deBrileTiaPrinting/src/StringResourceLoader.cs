/*
 * Finds the string resource dictionary for a UI culture among the assembly's compiled resources,
 * matching on the language part only. When none matches, it falls back to a fixed English
 * dictionary.
 */
using System;
using System.Windows;
using de.BrileTia.Core;
using de.BrileTia.Core.Attribute;
using de.BrileTia.UI;

namespace de.BrileTia.Printing
{
    internal class StringResourceLoader : StringResourceLoaderBase<StringResourceLoader>
    {
        /// <summary>
        /// Pack URI of the English dictionary used when no compiled dictionary matches the
        /// requested language.
        /// </summary>
        public const string FallbackSourcePath = "pack://application:,,,/EVBEREN;component/Resources/Langs/Strings_en-us.xaml";

        protected override ResourceDictionary GetResourceDictionary(string culture)
        {
            // Keeps only the part before the first '-', so "de-AT" becomes "de". A name with no
            // '-', or one that starts with '-', is left unchanged.
            var pos = culture.IndexOf('-');
            if (pos > 0)
            {
                culture = culture.Substring(0, pos);
            }

            var result = typeof(StringResourceLoader).Assembly.FindDictionary((resource, path) =>
            {
                // The doubled braces produce the regex quantifier {2}, so any two-letter region
                // matches. With culture "de", the path resources/langs/strings_de-de.baml matches.
                // The pattern is not anchored.
                return System.Text.RegularExpressions.Regex.IsMatch(path, $@"resources\/langs\/strings_{culture}-[a-zA-Z]{{2}}\.baml");
            });

            if (result != null)
            {
                return result;
            }
            else
            {
                // Was not able to load the desired UI culture, try fallback.
                return new ResourceDictionary()
                {
                    Source = new Uri(FallbackSourcePath, UriKind.RelativeOrAbsolute),
                };
            }
        }

    }
}
