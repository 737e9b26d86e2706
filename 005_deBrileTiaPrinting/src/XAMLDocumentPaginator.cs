/*
 * Base class for paginators whose pages are WPF controls parsed from one XAML stream. Subclasses
 * call AddNewPageControlItem, which parses a fresh copy of the stream, sizes it to PageSize,
 * attaches its data context and page bindings, lays it out and appends it to Pages. Page count and
 * page lookup are then read from that collection. The paginator holds the stream, re-reads it from
 * the start for every page and disposes it in OnDispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using de.BrileTia.Printing.Controls;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Data;
using System.Windows.Media;

namespace de.BrileTia.Printing
{
    public abstract class XAMLDocumentPaginator<TDataContext, TPageControl> : LSDocumentPaginator where TPageControl : XAMLPage
    {
        public XAMLDocumentPaginator(Stream documentStream, DateTime printTime, string documentName)
            : base(printTime, documentName)
        {
            // A null stream is rejected here, because every page and GetDefaultPrintSettings parse
            // from it.
            DocumentStream = documentStream ?? throw new ArgumentNullException(nameof(documentStream));
        }

        public Stream DocumentStream
        {
            get;
            protected set;
        }

        /// <summary>
        /// True only once at least one page has been generated.
        /// </summary>
        public override bool IsPageCountValid => Pages != null && Pages.Count > 0;

        public override int PageCount => Pages?.Count ?? 0;

        private ObservableCollection<TPageControl> _Pages;
        /// <summary>
        /// Created lazily, so after ClearGeneratedPages drops the collection, the next access
        /// starts a new empty one.
        /// </summary>
        public virtual ObservableCollection<TPageControl> Pages
        {
            get
            {
                if (_Pages == null)
                {
                    _Pages = new ObservableCollection<TPageControl>();
                }
                return _Pages;
            }
        }

        public override void ClearGeneratedPages()
        {
            // Drops the whole collection rather than emptying it, so the old page objects stay in
            // whatever instance other code still holds.
            _Pages = null;
        }

        public override PrintPreviewSettings GetDefaultPrintSettings()
        {
            // Parses a throwaway page only to read the settings declared in the XAML. That page is
            // never added to Pages.
            var document = this.CreteNewPageControl(DocumentStream);
            if (document is XAMLPage page)
            {
                return page.DefaultPreviewSettings;
            }
            return null;
        }

        public override bool GetPageControlBindings(XAMLPage control, ref Binding documentName, ref Binding printDate, ref Binding currentPage, ref Binding maxPage)
        {
            // A merged paginator, when present, gets the first chance. If it returns true, its
            // bindings are kept and this paginator's are not created.
            if (MergedDocumentPaginator != null)
            {
                if (MergedDocumentPaginator.GetPageControlBindings(control, ref documentName, ref printDate, ref currentPage, ref maxPage))
                {
                    return true;
                }
            }

            documentName = new Binding()
            {
                Mode = BindingMode.OneWay,
                Path = new PropertyPath(nameof(DocumentName)),
                Source = this
            };

            printDate = new Binding()
            {
                Mode = BindingMode.OneWay,
                Path = new PropertyPath(nameof(PrintDate)),
                Source = this
            };

            // Both page bindings watch Pages.Count, which ObservableCollection announces on every
            // add. maxPage shows the count directly, while currentPage passes it through
            // PagePositionConverter for this control.
            var countBindingPath = $"{nameof(Pages)}.{nameof(Pages.Count)}";

            maxPage = new Binding()
            {
                Mode = BindingMode.OneWay,
                Path = new PropertyPath(countBindingPath),
                Source = this
            };
            currentPage = new Binding()
            {
                Mode = BindingMode.OneWay,
                Path = new PropertyPath(countBindingPath),
                Source = this,
                Converter = new PagePositionConverter(control, this)
            };

            // Always reports success once the bindings above are created.
            return true;
        }

        public override XAMLPage GetPageElement(int pageNumber)
        {
            // Zero-based. An index outside Pages throws ArgumentOutOfRangeException.
            return Pages[pageNumber];
        }

        public override int GetPageNumber(XAMLPage control)
        {
            // One-based, so the first page gives 1. A control that is not in Pages, or not a
            // TPageControl, gives -1 + 1 = 0.
            return Pages.IndexOf(control as TPageControl) + 1;
        }

        public override void WithEachVisual(Action<Visual> element)
        {
            // Goes through Pages, so after ClearGeneratedPages or before any page exists it
            // visits none.
            foreach (var page in Pages)
            {
                element(page);
            }
        }

        protected virtual TPageControl AddNewPageControlItem(object dataContext, Stream stream)
        {
            // Each call parses a separate control instance from the stream, so pages share no
            // visual tree.
            var page = this.CreteNewPageControl(stream);
            // The page is added before its bindings are set, so Pages.Count already includes it
            // when SetPageControlBindings runs.
            Pages.Add(page);

            var size = PageSize;
            page.Width = size.Width;
            page.Height = size.Height;

            // A Binding is attached through SetBinding. Assigning it to DataContext directly would
            // make the Binding object itself the context.
            if (dataContext is BindingBase dataContextBinding)
            {
                page.SetBinding(FrameworkElement.DataContextProperty, dataContextBinding);
            }
            else
            {
                page.DataContext = dataContext;
            }

            SetPageControlBindings(page);

            // Measure followed by Arrange at the page size gives the page a finished layout
            // without ever showing it in a window, which printing and preview rely on.
            page.Measure(size);
            page.Arrange(new Rect(size));

            return page;
        }

        protected virtual TPageControl AddNewPageControlItem(object dataContext)
        {
            return AddNewPageControlItem(dataContext, DocumentStream);
        }


        /// <summary>
        /// Copies the entire source from position 0 into a MemoryStream, so each parse is
        /// independent of where earlier reads left the shared stream. The source must support
        /// Length and setting Position. The cast throws InvalidCastException if the XAML root is
        /// not a TPageControl.
        /// </summary>
        protected virtual TPageControl CreteNewPageControl(Stream stream)
        {
            using (var ms = new MemoryStream())
            {
                ms.SetLength(stream.Length);
                stream.Position = 0;
                stream.CopyTo(ms);
                ms.Position = 0;
                var document = (TPageControl)XamlReader.Load(ms);
                return document;
            }
        }


        protected override void OnDispose()
        {
            // Releases the stream handed to the constructor. Any clone given the same Stream
            // object shares it.
            DocumentStream?.Dispose();
        }
    }
}
