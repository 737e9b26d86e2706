using de.BrileTia.Printing.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Data;
using System.ComponentModel;

namespace de.BrileTia.Printing
{
    /// <summary>
    /// Definiert den Rahmen eines DocumentPaginators der mit XAMLPages zum Printen arbeitet
    /// </summary>
    public abstract class LSDocumentPaginator : DocumentPaginator, INotifyPropertyChanged, IDisposable, ICloneable
    {
        private string _DocumentName;
        /// <summary>
        /// Name des Dokumentes
        /// </summary>
        public virtual string DocumentName
        {
            get
            {
                return _DocumentName;
            }
            set
            {
                _DocumentName = value;
                RaisePropertyChanged(nameof(DocumentName));
            }
        }

        private MergedLSDocumentPaginator _MergedDocumentPaginator;

        /// <summary>
        /// Merged LSDocumentPaginator falls dieser am kombinierten Drucken beteiligt ist
        /// </summary>
        public virtual MergedLSDocumentPaginator MergedDocumentPaginator
        {
            get
            {
                return _MergedDocumentPaginator;
            }
            internal set
            {
                _MergedDocumentPaginator = value;
            }
        }

        private Size _PageSize;

        /// <summary>
        /// Gibt die PrintPageSize an
        /// </summary>
        public override Size PageSize
        {
            get
            {
                return _PageSize;
            }
            set
            {
                // Pages are regenerated only when the size really changes and is not empty. While
                // merged, the owning paginator pushes the size and then generates all pages once
                // itself, so this instance does not generate them twice. No PropertyChanged is
                // raised for PageSize.
                if (value != _PageSize)
                {
                    _PageSize = value;
                    if (!_PageSize.IsEmpty)
                    {
                        if (MergedDocumentPaginator == null)
                            GeneratePages();
                    }
                }
            }
        }

        private DateTime _PrintDate;
        /// <summary>
        /// Drucktag
        /// </summary>
        public virtual DateTime PrintDate
        {
            get
            {
                return _PrintDate;
            }
            set
            {
                _PrintDate = value;
                RaisePropertyChanged(nameof(PrintDate));
            }
        }

        /// <summary>
        /// Not Supported
        /// </summary>
        public override IDocumentPaginatorSource Source
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Interne Clone Methode
        /// </summary>
        protected abstract LSDocumentPaginator InternalClone();

        /// <summary>
        /// Erstellt einen Klon des aktuellen Paginator
        /// </summary>
        public LSDocumentPaginator Clone()
        {
            var ret = InternalClone();
            // Setting PageSize on the new instance generates its pages, provided the size is not
            // empty and the clone is not yet merged.
            ret.PageSize = this.PageSize;

            return ret;
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public LSDocumentPaginator(DateTime printTime, string documentName)
        {
            // Backing fields are set directly so that no PropertyChanged is raised during
            // construction.
            _DocumentName = documentName;
            _PrintDate = printTime;
        }

        /// <summary>
        /// PropertyChanged Event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Löst das PropertyChanged Ereignis aus
        /// </summary>
        protected virtual void RaisePropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Löschte in der Extension die generierten seiten
        /// </summary>
        public abstract void ClearGeneratedPages();

        /// <summary>
        /// Erstellt Die Seiten im Document
        /// </summary>
        public abstract void GeneratePages();

        /// <summary>
        /// Gibt die in einer Extension definierten Standardwerte für PrintSettings zurück
        /// </summary>
        public abstract PrintPreviewSettings GetDefaultPrintSettings();

        /// <summary>
        /// Methode überprüft ob ein XamlControltyp in der Extension vorhanden ist
        /// </summary>
        public abstract bool GetPageControlBindings(XAMLPage control, ref Binding documentName, ref Binding printDate, ref Binding currentPage, ref Binding maxPage);

        /// <summary>
        /// Gibt das Pagecontrol
        /// </summary>
        public abstract XAMLPage GetPageElement(int pageNumber);
        /// <summary>
        /// DocumentPaginator
        /// </summary>
        public override DocumentPage GetPage(int pageNumber)
        {
            var control= GetPageElement(pageNumber);
            // Forces measure, arrange and pending bindings to settle before the visual is captured
            // for printing.
            control.UpdateLayout();
            return new DocumentPage(control);
        }

        /// <summary>
        /// Page Number
        /// </summary>
        public virtual int GetPageNumber(Controls.XAMLPage control)
        {

            // The returned number is 1-based, and -1 means the control is not one of this
            // paginator's pages. Each lookup scans every page, so numbering all pages costs on the
            // order of PageCount squared calls.
            for (int i = 0; i < PageCount; i++)
                if (GetPageElement(i) == control)
                    return i + 1;
            return -1;
        }

        /// <summary>
        /// Setzt Page Bindings in der Extension mit dem angegbenen XamlControl
        /// </summary>
        protected virtual void SetPageControlBindings(XAMLPage control)
        {
            // All four bindings must come from the implementation; a false result is treated as a
            // programming error.
            Binding doc = null, date = null, page = null, maxpage = null;
            if (!GetPageControlBindings(control, ref doc, ref date, ref page, ref maxpage))
                throw new InvalidOperationException("GetPageControlBindings on this must be valid!");

            //setze bindings
            control.SetBinding(XAMLPage.DocumentNameProperty, doc);
            control.SetBinding(XAMLPage.DateProperty, date);
            control.SetBinding(XAMLPage.PageProperty, page);
            control.SetBinding(XAMLPage.MaxPageProperty, maxpage);
        }

        /// <summary>
        /// Bound to PageCount only as a trigger: whenever PageCount raises PropertyChanged, the
        /// page number is recomputed. The bound value itself is ignored.
        /// </summary>
        protected class PagePositionConverter : IValueConverter
        {
            private readonly XAMLPage pageControl;
            private readonly LSDocumentPaginator paginator;

            public PagePositionConverter(Controls.XAMLPage pageControl,LSDocumentPaginator paginator)
            {
                this.pageControl = pageControl;
                this.paginator = paginator;
            }

            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // Example: in a merged paginator whose first child has 2 pages, the first page of
                // the second child shows 3.
                return paginator.GetPageNumber(pageControl);
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Führt einen Aufruf an jedes Visual im aktuellen document aus
        /// </summary>
        public abstract void WithEachVisual(Action<Visual> element);

        #region IDisposible

        bool disposedValue = false;

        /// <summary>
        /// Dispose
        /// </summary>
        private void Dispose(bool disposing)
        {
            // OnDispose runs at most once. Since there is no finalizer, disposing is always true
            // here.
            if (!disposedValue)
            {
                if (disposing)
                {
                    OnDispose();
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// IDisposible Implementation
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Extension IDisposible Implementation
        /// </summary>
        protected virtual void OnDispose()
        {
        }
        #endregion

        #region ICloneable

        /// <summary>
        /// Routes to the typed Clone so that the PageSize is copied here as well.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion
    }
}
