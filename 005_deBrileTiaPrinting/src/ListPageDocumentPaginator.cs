/*
 * Paginates one data context and a sequence of list items into page controls for printing.
 * GeneratePages empties the inherited Pages collection, then keeps creating new page controls from
 * the data context and document stream. Each new page control takes items from a shared working
 * list until it is full. Cloning builds a new paginator from the same stream, context, items, date
 * and name.
 */
using de.BrileTia.Core;
using de.BrileTia.Printing.Controls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.Printing
{
    /// <summary>
    /// DocumentPaginator, welcher genau einen DataContext hat und eine Liste von Elementen enthält
    /// </summary>
    public class ListPageDocumentPaginator<TDataContext,TListItem,TPageControl> : XAMLDocumentPaginator<TDataContext,TPageControl>
        where TDataContext : System.ComponentModel.INotifyPropertyChanged
        where TListItem : System.ComponentModel.INotifyPropertyChanged
        where TPageControl : Controls.XAMLListPage
    {
        private TDataContext _DataContext;
        public TDataContext DataContext
        {
            get
            {
                return _DataContext;
            }
            set
            {
                _DataContext = value;
                RaisePropertyChanged(nameof(DataContext));
            }
        }

        private IEnumerable<TListItem> _Items;
        public IEnumerable<TListItem> Items
        {
            get
            {
                return _Items;
            }
            set
            {
                _Items = value;
                RaisePropertyChanged(nameof(Items));
            }
        }

        /// <summary>
        /// A null dataContext throws ArgumentNullException. Items for which IsEmpty returns true
        /// throw ArgumentException. Both values are assigned through their setters, so
        /// PropertyChanged is raised for each.
        /// </summary>
        public ListPageDocumentPaginator(System.IO.Stream documentStream, TDataContext dataContext, IEnumerable<TListItem> items,  System.DateTime printTime, string documentName) : base(documentStream, printTime, documentName)
        {
            if (dataContext == null)
                throw new ArgumentNullException(nameof(dataContext));
            DataContext = dataContext;
            if (items.IsEmpty())
                throw new ArgumentException("Items can not be null or empty!");
            Items = items;
        }

        public override void GeneratePages()
        {
            Pages.Clear();

            // Work on a copy so removing placed items leaves the Items sequence untouched for
            // later regeneration or cloning.
            var noneAssignedItems = new List<TListItem>(Items);

            while (noneAssignedItems.Count>0)
            {
                //add control for paging
                var ListControl = AddNewPageControlItem(DataContext, DocumentStream);
                // The control removes the items it placed from noneAssignedItems, which shrinks
                // the list the loop condition tests.
                ListControl.AddToListUntillFullAndRemoveFromSource(noneAssignedItems);

            }
        }

        protected override LSDocumentPaginator InternalClone()
        {
            // The clone shares these instances. LSDocumentPaginator.Clone then copies PageSize
            // onto it.
            return new ListPageDocumentPaginator<TDataContext, TListItem, TPageControl>(DocumentStream, DataContext, Items, PrintDate, DocumentName);
        }
    }


}
