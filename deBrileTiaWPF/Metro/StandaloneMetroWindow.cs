using System;
using de.BrileTia.UI.Dialogs;
using de.BrileTia.UI.Resources;
using MahApps.Metro.Controls;

namespace de.BrileTia.Metro
{
    /// <summary>
    /// A Metro window that carries its own string resources, so it works without an application
    /// that defines them, and opens as its dialog settings say.
    /// </summary>
    public class StandaloneMetroWindow : MetroWindow
    {
        public StandaloneMetroWindow(DictionaryResourceLoaderBase loader, DialogSettings settings)
        {
            if (loader != null)
                Resources.MergedDictionaries.Add(loader.Dictionary);
            settings?.ApplyTo(this);
        }

        protected sealed override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            InternalOnInitialized(e);
        }

        /// <summary>Runs when the window is initialized, after its XAML is loaded.</summary>
        protected virtual void InternalOnInitialized(EventArgs e)
        {
        }
    }
}
