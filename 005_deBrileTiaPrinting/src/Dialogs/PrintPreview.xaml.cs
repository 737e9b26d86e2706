/*
 * Print preview window for a document paginator; it stops with an exception when the application
 * defines no MahApps resources. A view model built from the document is its DataContext. On the
 * first Loaded event the window looks up the list box's ScrollViewer and PrintPanel and then keeps
 * the view model's one-based current page in step with the panel's zero-based first visible page,
 * in both directions. A static list of open previews lets them share a raised data binding trace
 * level, shown in a trace box, which is restored when the last preview closes. Print settings are
 * stored and restored as extra data in the saved window state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using de.BrileTia.Core;
using de.BrileTia.Metro;
using de.BrileTia.UI;
using de.BrileTia.UI.Dialogs;

namespace de.BrileTia.Printing.Dialogs
{
  internal partial class PrintPreview
  {
    private static SourceLevels defaultTraceSourceLevel = SourceLevels.Off;
    /// <summary>
    /// Every initialized preview that has not yet closed; OnClosing uses the count to find the last
    /// one.
    /// </summary>
    private static List<PrintPreview> windows = new List<PrintPreview>();
    private EventTraceListener eventTraceListener;
    private PrintPanel listBoxPrintPanel;
    private ScrollViewer listBoxScrollViewer;
    private PrintPreviewViewModel vModel;
    private SaveWindowStates windowStatesHandler;

    static PrintPreview()
    {
      // Registers the settings type with the window state serializer once for the class, before
      // any preview stores its settings.
      XMLSaveWindowStatesSerializer.AddToGlobalIfNotIncludes(typeof(PersistentPrintPreviewSettings));
    }

    public PrintPreview(LSDocumentPaginator document) 
      : base(StringResourceLoader.Instance,
             new DialogSettings(null, false, true, WindowStartupLocation.CenterOwner, new KeyAction[0]))
    {
      // Runs before InitializeComponent, so a missing MahApps theme fails with a clear message.
      CheckLoadedMahApps();

      InitializeComponent();
      RenderOptions.SetBitmapScalingMode(this, BitmapScalingMode.HighQuality);

      Loaded += MetroWindow_Loaded_FireOnce;

      Title = $"{Title} - {document.DocumentName}";

      SetupViewModel(document);
      SetupWindowStatesHandler();
    }

    protected override void InternalOnInitialized(EventArgs e)
    {
      base.InternalOnInitialized(e);

      windows.Add(this);
      eventTraceListener = new EventTraceListener();
      eventTraceListener.WriteEvent += EventTraceListener_WriteEvent;
      PresentationTraceSources.Refresh();
      // Keeps the level from before this preview raises it, to be put back when the last preview
      // closes.
      defaultTraceSourceLevel = PresentationTraceSources.DataBindingSource.Switch.Level;
      // The OR adds error tracing and keeps any levels that were already on.
      PresentationTraceSources.DataBindingSource.Switch.Level
        |= SourceLevels.Error;
      PresentationTraceSources.DataBindingSource.Listeners.Add(eventTraceListener);
    }

    protected override void OnClosing(CancelEventArgs e)
    {
      base.OnClosing(e);

      windows.Remove(this);

      // Only the last preview to close puts the trace level back and calls RemovePersistent for
      // the binding category; each preview removes its own listener.
      if (windows.Count <= 0)
      {
        PresentationTraceSources.Refresh();
        PresentationTraceSources.DataBindingSource.Switch.Level 
          = defaultTraceSourceLevel;

        StorageProvider.RemovePersistent(
          PrintHelper.ConstantValueBindingCategorie);

      }
      PresentationTraceSources.DataBindingSource.Listeners.Remove(eventTraceListener);
    }

    private void CheckLoadedMahApps()
    {
      bool headerSet = Application.Current?.ContainsMahAppsResources() ?? false;
      if (!headerSet)
      {
        throw new Exception(
          "Application does not define any MahApps resources!");
      }
    }

    private void CloseBindingTrace_Click(object sender,
                                         RoutedEventArgs e)
    {
      bindingTraceGroupBox.Visibility = Visibility.Hidden;
    }

    private void EventTraceListener_WriteEvent(object sender, string e)
    {
      // Dispatcher.Invoke runs the update on the window's thread, so the trace box controls are
      // changed only there.
      Dispatcher.Invoke(new Action(() =>
      {
        if (bindingTraceGroupBox.Visibility != Visibility.Visible)
        {
          bindingTraceGroupBox.Visibility = Visibility.Visible;
        }

        bindingTraceTextBox.Text += e;
        bindingTraceScrollViewer.ScrollToEnd();
      }));
    }

    private void ListBoxScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
      // Alt scrolls sideways, Ctrl zooms, and a plain wheel scrolls vertically. A wheel turn away
      // from the user gives a positive Delta, which lowers the offset and scrolls up.
      if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
      {
        listBoxScrollViewer.ScrollToHorizontalOffset(
          listBoxScrollViewer.HorizontalOffset - e.Delta);
      }
      else if (Keyboard.IsKeyDown(Key.LeftCtrl) || 
               Keyboard.IsKeyDown(Key.RightCtrl))
      {
        // One wheel notch with a Delta of 120 changes the zoom by 0.12, and the result is clamped
        // to the slider's range.
        double newZoomValue = zoomSlider.Value 
          + e.Delta / 1000.0;
        if (newZoomValue < zoomSlider.Minimum)
        {
          newZoomValue = zoomSlider.Minimum;
        }
        else if (newZoomValue > zoomSlider.Maximum)
        {
          newZoomValue = zoomSlider.Maximum;
        }
        zoomSlider.Value = newZoomValue;
      }
      else
      {
        double newVerticalOffset = listBoxScrollViewer.VerticalOffset 
          - e.Delta;
       
        listBoxScrollViewer.ScrollToVerticalOffset(newVerticalOffset);
      }
      // Marks the event handled, so the ScrollViewer does not scroll a second time for the same
      // wheel turn.
      e.Handled = true;
    }

    private void MetroWindow_Loaded_FireOnce(object sender, RoutedEventArgs e)
    {
      // Unsubscribes first, so the lookups and the event wiring happen only once even if Loaded
      // fires again.
      Loaded -= MetroWindow_Loaded_FireOnce;
      listBoxScrollViewer = listBox.FindChild<ScrollViewer>();
      listBoxPrintPanel = listBox.FindChild<PrintPanel>();
      listBoxPrintPanel.FirstVisiblePageChanged += PrintPanel_FirstVisiblePageChanged;

      listBoxScrollViewer.PreviewMouseWheel += ListBoxScrollViewer_PreviewMouseWheel;
      bindingTraceGroupBox.Visibility = Visibility.Hidden;
      vModel.MainWindowIsLoaded = true;
    }

    private void PrintPanel_FirstVisiblePageChanged(object sender, int? e)
    {
      // Turns the panel's zero-based index into a one-based page number: 0 becomes 1, and null
      // stays null.
      vModel.CurrentPage
        = e == null ? e : (e + 1);
    }

    private void SetupViewModel(LSDocumentPaginator document)
    {
      vModel = new PrintPreviewViewModel(document, this);
      vModel.CurrentPageNumberChanged += VModel_CurrentPageNumberChanged;

      DataContext = vModel;
    }

    private void SetupWindowStatesHandler()
    {
      windowStatesHandler = this.GetSaveWindowStatesStorage();
      windowStatesHandler.AdditionalDataLoadedEvent
        += WindowStatesHandler_AdditionalDataLoaded;
      windowStatesHandler.PreviewSaveEvent 
        += WindowStatesHandler_PreviewSaveEvent;
    }

    private void VModel_CurrentPageNumberChanged(object sender, int? e)
    {
      // The view model can report a page before Loaded has found the panel; such changes are
      // ignored.
      if (listBoxPrintPanel == null)
      {
        return;
      }

      // A null page counts as page 1, and pages past the end go to the last page; with 3 pages,
      // page 5 becomes index 2 and gives an offset of twice the item height.
      int pagenumber = Math.Min(e ?? 1, vModel.PageCount) - 1;
      double offset = vModel.PageItemSize.Height * pagenumber;
      listBoxScrollViewer.ScrollToVerticalOffset(offset);
    }

    private void WindowStatesHandler_AdditionalDataLoaded(
      object sender,
      object e)
    {
      // Data that is not PersistentPrintPreviewSettings arrives at SetPrintSettings as null.
      PersistentPrintPreviewSettings settings = e as PersistentPrintPreviewSettings;
      vModel.SetPrintSettings(settings);
    }

    private void WindowStatesHandler_PreviewSaveEvent(
      SaveWindowStates sender,
      LSGenericEventArgs<WindowStates> e)
    {
      // Runs just before the window state is saved, so the current print settings are stored with
      // it.
      e.Value.Additional = vModel.GetPrintSettings();
    }

    private void ZoomSlider_MouseDoubleClick(object sender,
                                             MouseButtonEventArgs e)
    {
      vModel.Zoom = 1;
    }
  }
}
