/*
 * Defines the abstract base for WPF paginators whose pages are PageControl elements that derived
 * types build, and which can be nested in a MergedLSDocumentPaginator. GetPage fetches a page
 * element, lays it out and wraps it as a DocumentPage. Setting a new non-empty PageSize makes a
 * paginator that is not in a merger regenerate its pages. SetPageControlBindings asks
 * GetPageControlBindings for four bindings and applies them to a page's name, date, page and
 * max-page properties.
 */
using System;
using de.BrileTia.Printing.Controls;
using System.Windows;
using System.Windows.Documents;
using System.ComponentModel;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media;
using System.Printing;

namespace de.BrileTia.Printing
{
    public abstract class LSDocumentPaginator : DocumentPaginator, INotifyPropertyChanged, IDisposable, ICloneable
    {
        #region Public Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Fields

        private string _DocumentName;
        
        private MergedLSDocumentPaginator _MergedDocumentPaginator;

        private Size _PageSize;

        private DateTime _PrintDate;
        
        #endregion

        #region Constructors

        public LSDocumentPaginator(DateTime printTime, string documentName)
        {
            _DocumentName = documentName;
            _PrintDate = printTime;
        }

        #endregion

        #region Public Properties

        public virtual string DocumentName
        {
            get { return _DocumentName; }
            set
            {
                _DocumentName = value;
                RaisePropertyChanged(nameof(DocumentName));
            }
        }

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

        public override Size PageSize
        {
            get
            {
                return _PageSize;
            }
            set
            {
                if (value != _PageSize)
                {
                    _PageSize = value;
                    // A paginator inside a merger skips this step because the merger passes the
                    // size on to its children and then calls GeneratePages on each of them itself,
                    // so pages are not built twice.
                    if (!_PageSize.IsEmpty && MergedDocumentPaginator == null)
                        GeneratePages();
                }
            }
        }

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

        public override IDocumentPaginatorSource Source
        {
            get
            {
                return null;
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// InternalClone builds the copy, and PageSize is then copied through the setter. If the
        /// size differs from the clone's default and is not empty, the unmerged clone generates its
        /// pages at once.
        /// </summary>
        public LSDocumentPaginator Clone()
        {
            var resLSDocumentPaginator = InternalClone();
            resLSDocumentPaginator.PageSize = PageSize;
            return resLSDocumentPaginator;
        }
        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion

        #region Protected classes
        /// <summary>
        /// Ignores the bound value and only uses the binding as a trigger. When it is bound to
        /// PageCount, each change to the count recomputes the control's current position.
        /// </summary>
        protected class PagePositionConverter : IValueConverter
        {
            readonly PageControl pageControl;
            readonly LSDocumentPaginator paginator;

            public PagePositionConverter(PageControl pageControl, LSDocumentPaginator paginator)
            {
                this.pageControl = pageControl;
                this.paginator = paginator;
            }

            #region IValueConverter Members

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Returns a 1-based number, or -1 when the control is not one of the paginator's
                // pages.
                return paginator.GetPageNumber(pageControl);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }

            #endregion
        }
        #endregion

        #region IDisposable Support
        /// <summary>
        /// Lets OnDispose run at most once, however often Dispose is called.
        /// </summary>
        private bool disposedValue = false; // Dient zur Erkennung redundanter Aufrufe.

        private void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    OnDispose();
                }

                disposedValue = true;
            }
        }

        protected virtual void OnDispose()
        {
        }
            
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        #region Public Abstract


        #region DocumentPaginator

        public abstract void ClearGeneratedPages();

        public abstract void GeneratePages();

        public override DocumentPage GetPage(int pageNumber)
        {
            var page = GetPageElement(pageNumber);
            // Forces the page to be measured and arranged before it is wrapped, so the
            // DocumentPage has a laid-out visual.
            page.UpdateLayout();
            return new DocumentPage(page);
        }

        #endregion


        #endregion

        #region Protected methods

        protected abstract LSDocumentPaginator InternalClone();

        protected virtual void RaisePropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        protected virtual void SetPageControlBindings(PageControl control)
        {
            Binding docNameBinding = null;
            Binding printDateBinding = null;
            Binding pageBinding = null;
            Binding maxPageBinding = null;
            // A false result means this paginator cannot supply bindings (a merger returns false
            // when GlobalPageInfo is off), and that is treated as an error.
            if (!GetPageControlBindings(control, ref docNameBinding, ref printDateBinding, ref pageBinding, ref maxPageBinding))
                throw new InvalidOperationException("GetPageControlBindings on this must be valid!");
            control.SetBinding(PageControl.DocumentNameProperty, docNameBinding);
            control.SetBinding(PageControl.DateProperty, printDateBinding);
            control.SetBinding(PageControl.PageProperty, pageBinding);
            control.SetBinding(PageControl.MaxPageProperty, maxPageBinding);
        }
        #endregion

        #region Public Abstract
        public abstract PrintPreviewSettings GetDefaultPrintSettings();

        public abstract bool GetPageControlBindings(PageControl control, ref Binding documentName, ref Binding printDate, ref Binding currentPage, ref Binding maxPage);

        /// <summary>
        /// Scans the pages in order and calls GetPageElement for each one, so the cost grows with
        /// PageCount. For example, a control at index 2 yields 3.
        /// </summary>
        public virtual int GetPageNumber(PageControl control)
        {
            for (var i = 0; i < PageCount; i++)
            {
                if (GetPageElement(i) == control)
                    return i + 1;
            }
            return -1;
        }

        public abstract PageControl GetPageElement(int pageNumber);
        

        public abstract void WithEachVisual(Action<Visual> element);

        #endregion
    }
}
