/*
 * Base for this assembly's windows, each given the shared string loader and dialog settings that
 * center it over its owner.
 */
using de.BrileTia.UI.Dialogs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using de.BrileTia.UI;
using de.BrileTia.UI.Util;

namespace de.BrileTia.Registrierung.Metro
{
    internal class WindowBase : de.BrileTia.Metro.StandaloneMetroWindow
    {
        public WindowBase() : base(StringResourceLoader.Instance, new DialogSettings(null, true, false, WindowStartupLocation.CenterOwner))
        {
        }
    }
}
