/*
 * Paginates a list of items: the items are copied into a working list, and new page controls built
 * from the stream and data context are filled from it until it is empty. The data context and a
 * non-empty item sequence are required at construction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using de.BrileTia.Core;
using de.BrileTia.Printing.Controls;

namespace de.BrileTia.Printing
{
    public class ListPageDocumentPaginator<TDataContext, TListItem, TPageControl> : XAMLDocumentPaginator<TDataContext, TPageControl>
        where TDataContext : INotifyPropertyChanged
        where TListItem : INotifyPropertyChanged
        where TPageControl : PageItemsControl
    {
        public ListPageDocumentPaginator(Stream documentStream, TDataContext dataContext, IEnumerable<TListItem> items, DateTime printTime, string documentName) : base(documentStream, printTime, documentName)
        {
            if (dataContext == null)
                throw new ArgumentNullException(nameof(dataContext));
            DataContext = dataContext;
            // Rejects an empty sequence, so GeneratePages always produces at least one page.
            if (items.IsEmpty())
                throw new ArgumentException("Items can not be null or empty!");
            Items = items;
        }

        private TDataContext _DataContext;
        public TDataContext DataContext
        {
            get { return _DataContext; }
            set
            {
                _DataContext = value;
                RaisePropertyChanged(nameof(DataContext));
            }
        }

        private IEnumerable<TListItem> _Items;
        public IEnumerable<TListItem> Items
        {
            get { return _Items; }
            set
            {
                _Items = value;
                RaisePropertyChanged(nameof(Items));
            }
        }

        public override void GeneratePages()
        {
            Pages.Clear();
            // Working on a copy means the pages consume the copy, while Items itself stays intact
            // for later regeneration and cloning.
            var sourceList = new List<TListItem>(Items);
            // Each page control must remove at least one item from sourceList, or this loop never
            // ends.
            while (sourceList.Count > 0)
            {
                var pageControl = AddNewPageControlItem(DataContext, DocumentStream);
                pageControl.AddToListUntillFullAndRemoveFromSource(sourceList);
            }
        }

        protected override LSDocumentPaginator InternalClone()
        {
            // The clone is given the current stream, data context, items, date and name, and is
            // built fresh, without the original's generated pages.
            return new ListPageDocumentPaginator<TDataContext, TListItem, TPageControl>(DocumentStream, DataContext, Items, PrintDate, DocumentName);
        }
    }
}
