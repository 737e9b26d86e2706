/*
 * Provides one shared string-resource loader that reads the Strings_ dictionaries under
 * /Resources/Langs/ in this assembly, with en-gb as the last argument. Windows and error messages
 * get their texts through Instance.
 */
using de.BrileTia.Core.UI;
using de.BrileTia.UI.Resources;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;

namespace de.BrileTia.Registrierung.Metro
{
    internal class StringResourceLoader : DictionaryResourceLoaderBase
    {
        public static readonly StringResourceLoader Instance = new StringResourceLoader();

        public StringResourceLoader() : base(typeof(StringResourceLoader).Assembly, "/Resources/Langs/", "Strings_", null, "en-gb")
        {
        }
    }
}
