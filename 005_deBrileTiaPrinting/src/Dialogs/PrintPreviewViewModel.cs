using System;
using System.Collections.Generic;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using de.BrileTia.Core.UI;

namespace de.BrileTia.Printing.Dialogs
{
    /// <summary>
    /// The preview's pages, zoom and current page. It works on a clone of the document, so the
    /// pages belong to the preview's thread, and lays them out at the paper size of its settings.
    /// </summary>
    internal class PrintPreviewViewModel : NotifyBase
    {
        private readonly LSDocumentPaginator document;
        private readonly LSDocumentPaginator sizedDocument;
        private readonly PrintPreview window;
        private readonly List<Viewbox> pageBoxes = new List<Viewbox>();
        private PersistentPrintPreviewSettings settings;
        private int? currentPage;
        private bool mainWindowIsLoaded;

        public PrintPreviewViewModel(LSDocumentPaginator document, PrintPreview window)
        {
            this.document = document.Clone();
            // A range shows its parent's pages, so it is laid out at the parent's page size.
            sizedDocument = (this.document as RangeDocumentPaginator)?.Parent ?? this.document;
            this.window = window;
            SetPrintSettings(null);
        }

        public event EventHandler<int?> CurrentPageNumberChanged;

        /// <summary>1-based page at the top of the view; set by the window as the user scrolls.</summary>
        public int? CurrentPage
        {
            get { return currentPage; }
            set
            {
                currentPage = value;
                RaisePropertyChanged();
            }
        }

        public bool MainWindowIsLoaded
        {
            get { return mainWindowIsLoaded; }
            set
            {
                mainWindowIsLoaded = value;
                if (value)
                    CurrentPageNumberChanged?.Invoke(this, CurrentPage);
            }
        }

        public int PageCount => document.PageCount;

        /// <summary>The box of one page in the list: the paper size times the zoom.</summary>
        public Size PageItemSize
        {
            get
            {
                var size = sizedDocument.PageSize;
                return size.IsEmpty ? new Size(0, 0) : new Size(size.Width * Zoom, size.Height * Zoom);
            }
        }

        public double Zoom
        {
            get { return settings.Zoom > 0 ? settings.Zoom : 1; }
            set
            {
                settings.Zoom = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(PageItemSize));
                // Keeps the current page in view after the page boxes changed size.
                if (MainWindowIsLoaded)
                    CurrentPageNumberChanged?.Invoke(this, CurrentPage);
            }
        }

        public PersistentPrintPreviewSettings GetPrintSettings()
        {
            return settings;
        }

        /// <summary>Takes stored settings (or none), with the template's defaults on top, and lays the pages out again.</summary>
        public void SetPrintSettings(PersistentPrintPreviewSettings printSettings)
        {
            settings = printSettings ?? new PersistentPrintPreviewSettings();
            settings.Merge(document.GetDefaultPrintSettings());

            var paper = settings.PrintSettings.PageMediaSizeName;
            if (paper.HasValue && PrintHelper.TryGetPageMediaSize(paper.Value, out PageRect rect))
            {
                sizedDocument.PageSize = settings.PrintSettings.Orientation == PageOrientation.Landscape || settings.PrintSettings.Orientation == PageOrientation.ReverseLandscape
                    ? new Size(rect.Height, rect.Width)
                    : new Size(rect.Width, rect.Height);
            }

            FillPageList();
            RaisePropertyChanged(nameof(Zoom));
            RaisePropertyChanged(nameof(PageCount));
            RaisePropertyChanged(nameof(PageItemSize));
        }

        private void FillPageList()
        {
            foreach (var box in pageBoxes)
                box.Child = null;
            pageBoxes.Clear();
            if (!sizedDocument.PageSize.IsEmpty)
            {
                for (int i = 0; i < document.PageCount; i++)
                    pageBoxes.Add(new Viewbox { Child = document.GetPageElement(i) });
            }
            window.listBox.ItemsSource = null;
            window.listBox.ItemsSource = pageBoxes;
        }
    }
}
