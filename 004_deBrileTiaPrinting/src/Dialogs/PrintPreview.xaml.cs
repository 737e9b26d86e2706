/*
 * Window code that shows a paginated document in a list whose items panel is PrintPanel, keeping
 * the view model's page number and the panel's scroll position in step in both directions. The
 * static constructor creates a shared list of open windows and adds the settings type to the
 * window-state serializer. Each window joins that list in OnInitialized and leaves it in
 * OnClosing, and the last one to close restores the data-binding trace level and removes
 * persistent entries of the binding category. While a window is open, data-binding errors are
 * captured by a trace listener and shown in a collapsible box, and print settings are exchanged
 * with the view model when window states load and save.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using de.BrileTia.Metro.Extension;
using MahApps.Metro.Controls;
using de.BrileTia.Core;
using de.BrileTia.Core.WPF;
using System.Collections.Generic;
using System.Windows.Media;

namespace de.BrileTia.Printing.Dialogs
{
    /// <summary>
    /// Interaktionslogik für PrintPreview.xaml
    /// </summary>
    internal partial class PrintPreview : MetroWindow
    {
        #region members
        /// <summary>
        /// Open windows of this type, shared by all instances and used to detect when the last one
        /// closes.
        /// </summary>
        private static readonly List<PrintPreview> windows;
        #endregion

        #region fields
        /// <summary>
        /// Trace level captured in OnInitialized and restored once no window remains.
        /// </summary>
        private static SourceLevels defaultTraceSourceLevel = SourceLevels.Off;
        private EventTraceListener eventTraceListener;
        private PrintPanel         listBoxPrintPanel;
        private ScrollViewer       listBoxScrollViewer;
        private PrintPreviewViewModel       vModel;
        private SaveWindowStates   windowStatesHandler;
        #endregion

        #region ctor
        /// <summary>
        /// MahApps resources are checked before InitializeComponent. The Loaded handler, view model
        /// and window-state handler are wired before the window is shown, and the document name is
        /// appended to the title.
        /// </summary>
        public PrintPreview(LSDocumentPaginator document)
        {
            CheckLoadedMahApps();
            InitializeComponent();
            RenderOptions.SetBitmapScalingMode(this, BitmapScalingMode.HighQuality);
            EnsureLoadedStrings();
            this.Loaded += MetroWindow_Loaded_FireOnce;
            this.Title  = this.Title + " - " + document.DocumentName;
            SetupViewModel(document);
            SetupWindowStatesHandler();
        }


        #endregion

        #region overrides
        /// <summary>
        /// Copies each string into the window's resources only where the application does not
        /// already resolve that key, so application-level strings take precedence.
        /// </summary>
        public void EnsureLoadedStrings()
        {
            // Passing string about pack uri is like base uri and assembly short name in one.
            var res = new ResourceDictionary();
            res.Source = new Uri("pack://application:,,,/NORTETRA;component/Resources/Strings.xaml");
            foreach (var key in res.Keys)
            {
                if (Application.Current.TryFindResource(key) == null)
                {
                    this.Resources.Add(key, res[key]);
                }
            }
        }

        /// <summary>
        /// The window's own listener is always detached, while the shared trace level and
        /// persistent storage are reset only when the list of windows is empty.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            windows.Remove(this);
            if (windows.Count <= 0)
            {
                PresentationTraceSources.Refresh();
                PresentationTraceSources.DataBindingSource.Switch.Level = defaultTraceSourceLevel;
                StorageProvider.RemovePersistent(PrintHelper.ConstantValueBindingCategorie);
            }
            PresentationTraceSources.DataBindingSource.Listeners.Remove(eventTraceListener);
        }

        /// <summary>
        /// The current DataBindingSource level is saved first, then Error is OR-ed into it so that
        /// binding errors reach this window's listener.
        /// </summary>
        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);
            windows.Add(this);
            this.eventTraceListener = new EventTraceListener();
            eventTraceListener.WriteEvent += EventTraceListener_WriteEvent;
            PresentationTraceSources.Refresh();
            defaultTraceSourceLevel = PresentationTraceSources.DataBindingSource.Switch.Level;
            PresentationTraceSources.DataBindingSource.Switch.Level |= SourceLevels.Error;
            PresentationTraceSources.DataBindingSource.Listeners.Add(eventTraceListener);

        }

        static PrintPreview()
        {
            windows = new List<PrintPreview>();
            XMLSaveWindowStatesSerializer.AddToGlobalIfNotIncludes(typeof(PersistentPrintPreviewSettings));
        }
        #endregion

        #region methods
        /// <summary>
        /// Throws when there is no current Application or when it defines no MahApps resources.
        /// </summary>
        private void CheckLoadedMahApps()
        {
            if (!(Application.Current is Application app) || !app.ContainsMahAppsResources())
            {
                throw new Exception("Application does not define any MahApps resources!");
            }
        }

        private void CloseBindingTrace_Click(object sender, RoutedEventArgs e)
        {
            bindingTraceGroupBox.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Updates go through Dispatcher.Invoke so the controls are touched on their own thread.
        /// The box is shown on the first message, and the text scrolls to the newest line.
        /// </summary>
        private void EventTraceListener_WriteEvent(object sender, string e)
        {
            this.Dispatcher.Invoke(
                () =>
                { 
                    if (bindingTraceGroupBox.Visibility != Visibility.Visible)
                    {
                        bindingTraceGroupBox.Visibility = Visibility.Visible;
                    }
                    bindingTraceTextBox.Text += e;
                    bindingTraceScrollViewer.ScrollToEnd();
                });
        }

        /// <summary>
        /// Alt scrolls horizontally, Ctrl zooms and a plain wheel scrolls vertically. The event is
        /// always marked handled, so the ScrollViewer's own wheel handling does not run. For
        /// example, Ctrl with a delta of 120 raises the slider by 0.12, clamped to its range.
        /// </summary>
        private void ListBoxScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
            {
                listBoxScrollViewer.ScrollToHorizontalOffset(listBoxScrollViewer.HorizontalOffset - e.Delta);
            }
            else if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                double zoom = zoomSlider.Value + e.Delta / 1000.0;
                if (zoom < zoomSlider.Minimum)
                    zoom = zoomSlider.Minimum;
                else if (zoom > zoomSlider.Maximum)
                    zoom = zoomSlider.Maximum;
                zoomSlider.Value = zoom;
            }
            else
            {
                // Subtracting the delta turns a downward turn of the wheel (delta -120) into a
                // move 120 pixels down.
                var scrollTo = listBoxScrollViewer.VerticalOffset - e.Delta;
                listBoxScrollViewer.ScrollToVerticalOffset(scrollTo);
            }
            e.Handled = true;
        }

        /// <summary>
        /// The handler unsubscribes itself so it runs once. The ScrollViewer and PrintPanel come
        /// from the list's template, so they are looked up here rather than in the constructor.
        /// </summary>
        private void MetroWindow_Loaded_FireOnce(object sender, RoutedEventArgs e)
        {
            this.Loaded -= MetroWindow_Loaded_FireOnce;
            listBoxScrollViewer = listBox.FindChild<ScrollViewer>();
            listBoxPrintPanel = listBox.FindChild<PrintPanel>();
            listBoxPrintPanel.FirstVisiblePageChanged += PrintPanel_FirstVisiblePageChanged;
            this.listBoxScrollViewer.PreviewMouseWheel += ListBoxScrollViewer_PreviewMouseWheel;
            bindingTraceGroupBox.Visibility = Visibility.Collapsed;
            vModel.MainWindowIsLoaded = true;
        }

        /// <summary>
        /// Turns the panel's zero-based first visible index into a one-based page number; null
        /// stays null.
        /// </summary>
        private void PrintPanel_FirstVisiblePageChanged(object sender, int? e)
        {
            vModel.CurrentPage = (e != null) ? e + 1 : e;
        }

        private void SetupViewModel(LSDocumentPaginator document)
        {
            this.vModel = new PrintPreviewViewModel(document, this);
            vModel.CurrentPageNumberChanged += VModel_CurrentPageNumberChanged;
            this.DataContext = this.vModel;
        }

        private void SetupWindowStatesHandler()
        {
            this.windowStatesHandler = WindowHelper.GetSaveWindowStatesStorage(this);
            windowStatesHandler.AdditionalDataLoadedEvent += WindowStatesHandler_AdditionalDataLoaded;
            windowStatesHandler.PreviewSaveEvent += WindowStatesHandler_PreviewSaveEvent;
        }

        /// <summary>
        /// Does nothing until the panel has been found on load. For example, page 3 with a page
        /// height of 1100 scrolls to 2200, null counts as page 1, and pages beyond PageCount go to
        /// the last page.
        /// </summary>
        private void VModel_CurrentPageNumberChanged(object sender, int? e)
        {
            if (listBoxPrintPanel == null)
                return;
            var pageIndex = Math.Min(e ?? 1, vModel.PageCount) - 1;
            var scrollTo = vModel.PageItemSize.Height * pageIndex;
            listBoxScrollViewer.ScrollToVerticalOffset(scrollTo);
        }

        private void WindowStatesHandler_AdditionalDataLoaded(object sender, object e)
        {
            // The as-cast yields null for any other type, and that null is passed on unchanged.
            var ss = e as PersistentPrintPreviewSettings;
            vModel.SetPrintSettings(ss);
        }

        private void WindowStatesHandler_PreviewSaveEvent(SaveWindowStates sender, WindowStates e)
        {
            // Attaches the current print settings to the window state before it is saved.
            e.Additional = vModel.GetPrintSettings();
        }

        private void ZoomSlider_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click on the slider resets the zoom to 1.0.
            vModel.Zoom = 1.0;
        }
        #endregion

    }
}
