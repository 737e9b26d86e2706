using System.Windows;
using de.BrileTia.Core;

namespace de.BrileTia.UI
{
    public delegate void PreviewSaveEventHandler(SaveWindowStates sender, LSGenericEventArgs<WindowStates> e);

    /// <summary>A window's stored placement; PreviewSaveEvent lets the owner add to it before it is written.</summary>
    public class SaveWindowStates : WindowStatesStorageBase
    {
        public SaveWindowStates(Window window) : base(window)
        {
        }

        public event PreviewSaveEventHandler PreviewSaveEvent;

        protected override void RaisePreviewSave(WindowStates states)
        {
            PreviewSaveEvent?.Invoke(this, new LSGenericEventArgs<WindowStates>(states));
        }
    }

    public static class WindowExtensions
    {
        public static SaveWindowStates GetSaveWindowStatesStorage(this Window window)
        {
            return new SaveWindowStates(window);
        }

        /// <summary>The first descendant of the type in the visual tree, or null.</summary>
        public static T FindChild<T>(this DependencyObject parent) where T : DependencyObject
        {
            return MahApps.Metro.Controls.TreeHelper.FindChild<T>(parent);
        }
    }
}

namespace de.BrileTia.Core.WPF
{
    public delegate void PreviewSaveEventHandler(SaveWindowStates sender, WindowStates e);

    /// <summary>A window's stored placement; PreviewSaveEvent lets the owner add to it before it is written.</summary>
    public class SaveWindowStates : WindowStatesStorageBase
    {
        public SaveWindowStates(Window window) : base(window)
        {
        }

        public event PreviewSaveEventHandler PreviewSaveEvent;

        protected override void RaisePreviewSave(WindowStates states)
        {
            PreviewSaveEvent?.Invoke(this, states);
        }
    }

    public static class WindowHelper
    {
        public static SaveWindowStates GetSaveWindowStatesStorage(Window window)
        {
            return new SaveWindowStates(window);
        }
    }
}
