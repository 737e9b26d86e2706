/*
 * Base class for paginators whose pages are TPageControl instances parsed from XAML markup in
 * DocumentStream. Each page is parsed from a fresh in-memory copy of the stream, sized to
 * PageSize, given its data context and page bindings, measured and arranged, and then appended to
 * the observable Pages collection. Page count, page lookup and page numbering all read from that
 * collection; derived classes decide what goes into it by calling AddNewPageControlItem.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System;
using de.BrileTia.Printing.Controls;

namespace de.BrileTia.Printing
{
    public abstract class XAMLDocumentPaginator<TDataContext, TPageControl>  : LSDocumentPaginator
        where TPageControl : PageControl
    {
        public XAMLDocumentPaginator(Stream documentStream, DateTime printTime, string documentName) : base(printTime, documentName)
        {
            DocumentStream = documentStream ?? throw new ArgumentNullException(nameof(documentStream));
        }
        public Stream DocumentStream { get; protected set; }
        #region Pages / PageCount
        private ObservableCollection<TPageControl> _Pages;
        /// <summary>
        /// Pages is never null, since its getter creates it, so this reduces to having at least one
        /// page.
        /// </summary>
        public override bool IsPageCountValid => Pages != null && Pages.Count > 0;
        public override int PageCount => Pages?.Count ?? 0;
        /// <summary>
        /// Created lazily. After ClearGeneratedPages sets the field to null, the next read gives a
        /// new, empty collection.
        /// </summary>
        public virtual ObservableCollection<TPageControl> Pages
        {
            get
            {
                if (_Pages == null)
                    _Pages = new ObservableCollection<TPageControl>();
                return _Pages;
            }
        }
        #endregion
        public override void ClearGeneratedPages()
        {
            _Pages = null;
        }        
        /// <summary>
        /// Parses a new page from DocumentStream on every call just to read its
        /// DefaultPreviewSettings; that page is not added to Pages. A null result from
        /// CreteNewPageControl returns null.
        /// </summary>
        public override PrintPreviewSettings GetDefaultPrintSettings()
        {
            var page = CreteNewPageControl(DocumentStream);
            if (page is PageControl control)
                return control.DefaultPreviewSettings;
            return null;
        }
        public override bool GetPageControlBindings(PageControl control, ref Binding documentName, ref Binding printDate, ref Binding currentPage, ref Binding maxPage)
        {
            // try to get binding from merged document before overiding it.
            if (MergedDocumentPaginator != null &&
                MergedDocumentPaginator.GetPageControlBindings(control, ref documentName, ref printDate, ref currentPage, ref maxPage))
                return true;
           
            documentName = new Binding(nameof(DocumentName)) { Mode = BindingMode.OneWay, Source = this };
            printDate = new Binding(nameof(PrintDate)) { Mode = BindingMode.OneWay, Source = this };
            // maxPage and currentPage both bind to Pages.Count. ObservableCollection announces
            // Count changes, so both re-evaluate as pages are added. currentPage passes the value
            // through a PagePositionConverter that holds this control and this paginator.
            string path = $"{nameof(Pages)}.{nameof(Pages.Count)}";
            maxPage = new Binding(path) { Mode = BindingMode.OneWay, Source = this };
            currentPage = new Binding(path) { Mode = BindingMode.OneWay, Source = this, Converter = new PagePositionConverter(control, this) };
            return true;
        }
        public override PageControl GetPageElement(int pageNumber) => Pages[pageNumber];
        /// <summary>
        /// One-based. A control that is not in Pages, or is not a TPageControl, makes IndexOf
        /// return -1, so the result is 0.
        /// </summary>
        public override int GetPageNumber(PageControl control) => Pages.IndexOf(control as TPageControl)+ 1;
        public override void WithEachVisual(Action<Visual> element)
        {
            // Goes through Pages, so with no pages created yet it visits none.
            foreach (TPageControl page in Pages)
            {
                element(page);
            }
        }
       /// <summary>
       /// Create a new object of TPageControl and adds it to the Pages collection
       /// </summary>
       /// <param name="dataContext">the datacontext</param>
       /// <param name="stream">the stream with the XAML markup</param>
        protected virtual TPageControl AddNewPageControlItem(object dataContext, Stream stream)
        {
            // Size, data context and page bindings are set before Measure and Arrange, so layout
            // runs with the final content. Measuring and arranging here gives the page a layout
            // without placing it in a window.
            var page = this.CreteNewPageControl(stream);
            var size = PageSize;
            page.Width = size.Width;
            page.Height = size.Height;
            // A BindingBase is attached to DataContextProperty instead of being stored as the data
            // context itself.
            if (dataContext is BindingBase binding)
                page.SetBinding(FrameworkElement.DataContextProperty, binding);
            else
                page.DataContext = dataContext;
            this.SetPageControlBindings(page);
            page.Measure(size);
            page.Arrange(new Rect(size));
            this.Pages.Add(page);
            return page;
        }
        /// <summary>
        /// Create a new object of TPageControl and adds it to the Pages collection
        /// </summary>
        protected virtual TPageControl AddNewPageControlItem(object dataContext) => AddNewPageControlItem(dataContext, DocumentStream);
        /// <summary>
        /// Create a new object of TPageControl 
        /// </summary>
        /// <param name="stream">the stream with the XAML markup</param>
        protected virtual TPageControl CreteNewPageControl(Stream stream)
        {
            // Reads the source from position 0 every time, so the same stream can be parsed for
            // many pages. The source must therefore be seekable and report its Length. XamlReader
            // gets its own stream, which is disposed once loading returns.
            using (var mem = new MemoryStream())
            {
                mem.SetLength(stream.Length);
                stream.Position = 0;
                stream.CopyTo(mem);
                mem.Position = 0;
                // The cast throws InvalidCastException when the markup's root element is not a
                // TPageControl.
                return (TPageControl)XamlReader.Load(mem);
            }
        }
        protected override void OnDispose()
        {
            // Disposes the stream this paginator was given, so a clone that shares the same stream
            // object can no longer read it.
            DocumentStream?.Dispose();
        }

    }
}
