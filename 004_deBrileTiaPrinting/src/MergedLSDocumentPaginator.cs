using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using de.BrileTia.Printing.Controls;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Data;
using System.Printing;

namespace de.BrileTia.Printing
{
    /// <summary>
    /// Concatenates several paginators into one print job, with pages following the children in
    /// list order. A child may belong to only one merger at a time.
    /// </summary>
    public class MergedLSDocumentPaginator : LSDocumentPaginator, IList<LSDocumentPaginator>
    {
        #region Constructors

        /// <summary>
        /// globalPageInfo controls whether GetPageControlBindings supplies this merger's name, date
        /// and continuous page numbers.
        /// </summary>
        public MergedLSDocumentPaginator(string documentName, DateTime printTime, bool globalPageInfo = true) : base(printTime, documentName)
        {
            paginators = new List<LSDocumentPaginator>();
            GlobalPageInfo = globalPageInfo;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the number of elements contained in the Collection&lt;LSDocumentPaginator&gt;.
        /// </summary>
        /// <returns>
        /// The number of elements contained in the Collection&lt;LSDocumentPaginator&gt;.
        /// </returns>
        public int Count
        {
            get
            {
                return paginators.Count;
            }
        }

        public bool GlobalPageInfo { get; private set; }

        /// <summary>
        /// True when there are no children. Otherwise it turns false as soon as any child's count
        /// is not yet valid.
        /// </summary>
        public override bool IsPageCountValid
        {
            get
            {
                for (int i = 0; i < paginators.Count; i++)
                {
                    if (!paginators[i].IsPageCountValid)
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the Collection&lt;LSDocumentPaginator&gt; is read-only.
        /// </summary>
        /// <returns>
        /// true if the Collection&lt;LSDocumentPaginator&gt; is read-only; otherwise, false.
        /// </returns>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Sum of the children's counts, recomputed on every read; 0 with no children.
        /// </summary>
        public override int PageCount
        {
            get
            {
                int res = 0;
                for (int i = 0; i < paginators.Count; i++)
                    res += paginators[i].PageCount;
                return res;
            }
        }

        public override Size PageSize
        {
            get
            {
                return pageSize;
            }
            set
            {
                // Children receive the size first. Plain LSDocumentPaginator children skip their
                // own regeneration while merged, so the GeneratePages call below builds them in
                // one pass.
                if (pageSize != value)
                {
                    pageSize = value;
                    foreach (var paginator in paginators)
                    {
                        paginator.PageSize = value;
                    }
                    if (!pageSize.IsEmpty)
                        GeneratePages();
                }
            }
        }
        #endregion

        #region Indexer
        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to get or set.</param>
        /// <returns>The element at the specified index.</returns>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        ///   <paramref name="index" /> is not a valid index in the <see cref="T:System.Collections.Generic.Collection`1" />.
        /// </exception>
        public LSDocumentPaginator this[int index]
        {
            get
            {
                return paginators[index];
            }
            set
            {
                // The new child is owned like an added one and the replaced child is released.
                var old = paginators[index];
                SetItemMergedDocumentPaginatorAndExecuteAction(value, (i) => paginators[index] = i);
                old.MergedDocumentPaginator = null;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Adds an object to the end of the Collection&lt;LSDocumentPaginator&gt;.
        /// </summary>
        /// <param name="item">The object to be added to the end of the Collection&lt;LSDocumentPaginator&gt;.</param>
        public void Add(LSDocumentPaginator item)
        {
            SetItemMergedDocumentPaginatorAndExecuteAction(item, paginators.Add);
        }

        /// <summary>
        /// Removes all elements from the Collection&lt;LSDocumentPaginator&gt;.
        /// </summary>
        public void Clear()
        {
            // Ownership is released before the list empties, so the detached paginators can be
            // merged elsewhere or print alone.
            foreach (var paginator in paginators)
            {
                paginator.MergedDocumentPaginator = null;
            }
            paginators.Clear();
        }

        public override void ClearGeneratedPages()
        {
            for (int i = 0; i < paginators.Count; i++)
            {
                paginators[i].ClearGeneratedPages();
            }
        }

        #endregion


        #region Private helper Methods
        private void SetItemMergedDocumentPaginatorAndExecuteAction(LSDocumentPaginator item, Action<LSDocumentPaginator> act)
        {
            // A paginator has at most one owner. The list action runs before ownership is
            // recorded, so an action that throws, such as Insert with a bad index, leaves the item
            // unowned.
            if (item.MergedDocumentPaginator == this)
                throw new InvalidOperationException("Item Is already used in this MergedLSDocumentPaginator");
            if(item.MergedDocumentPaginator != null)
                throw new InvalidOperationException("Item is already used in another MergedLSDocumentPaginator");
            act(item);
            item.MergedDocumentPaginator = this;
        }
        #endregion

        #region Public Collection methods
        /// <summary>
        /// Determines whether an element is in the Collection&lt;LSDocumentPaginator&gt;.
        /// </summary>
        /// <param name="item">The object to locate in the Collection&lt;LSDocumentPaginator&gt;.</param>
        /// <returns>
        /// true if item is found in the Collection&lt;LSDocumentPaginator&gt;; otherwise, false.
        /// </returns>
        public bool Contains(LSDocumentPaginator item)
        {
            return paginators.Contains(item);
        }

        /// <summary>
        /// Copies the entire Collection&lt;LSDocumentPaginator&gt; to a compatible one-dimensional Array, starting at the specified index of the target array.
        /// </summary>
        /// <param name="array">The one-dimensional Array that is the destination of the elements copied from Collection&lt;LSDocumentPaginator&gt;. The Array must have zero-based indexing.</param>
        /// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
        /// <exception cref="T:System.ArgumentNullException">
        ///   <paramref name="array" /> is null.
        /// </exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        ///   <paramref name="index" /> is less than zero.
        /// </exception>
        /// <exception cref="T:System.ArgumentException">
        ///   <paramref name="index" /> is equal to or greater than the length of <paramref name="array" />.
        /// -or-The number of elements in the source array is greater than the available space from <paramref name="index" /> to the end of the destination <paramref name="array" />.
        ///   </exception>
        public void CopyTo(LSDocumentPaginator[] array, int arrayIndex)
        {
            paginators.CopyTo(array, arrayIndex);
        }

        #endregion

        #region Protected Methods
        public override void GeneratePages()
        {
            for (int i = 0; i < paginators.Count; i++)
            {
                paginators[i].GeneratePages();
            }
            // Page number bindings use PageCount as their path, so this notification refreshes
            // both the totals and every page's position.
            RaisePropertyChanged(nameof(PageCount));
        }

        public override PrintPreviewSettings GetDefaultPrintSettings()
        {
            // The first child's settings stand for the whole job; with no children the default
            // value is returned.
            if (paginators.Count > 0)
                return paginators[0].GetDefaultPrintSettings();
            return default(PrintPreviewSettings);
        }


        #region IEnumerable Members
        /// <summary>
        /// Returns an enumerator that iterates through the Collection&lt;LSDocumentPaginator&gt;.
        /// </summary>
        /// <returns>
        /// An Collection&lt;LSDocumentPaginator&gt;.IEnumerator&lt;LSDocumentPaginator&gt; for the Collection&lt;LSDocumentPaginator&gt;.
        /// </returns>
        public IEnumerator<LSDocumentPaginator> GetEnumerator()
        {
            return paginators.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return paginators.GetEnumerator();
        }
        #endregion
        
        
       


        public override bool GetPageControlBindings(PageControl control, ref Binding documentName, ref Binding printDate, ref Binding currentPage, ref Binding maxPage)
        {
            // With GlobalPageInfo off, this returns false before consulting any enclosing merger,
            // even one that would supply bindings.
            if (!GlobalPageInfo)
                return false;
            // An enclosing merger that returns bindings wins over this one, so nested mergers
            // share its name, date and numbering.
            if (MergedDocumentPaginator != null && MergedDocumentPaginator.GetPageControlBindings(control, ref documentName, ref printDate, ref currentPage, ref maxPage))
                return true;
            documentName = new Binding(nameof(DocumentName))
            {
                Mode = BindingMode.OneWay,
                Source = this
            };
            printDate = new Binding(nameof(PrintDate))
            {
                Mode = BindingMode.OneWay,
                Source = this
            };
            var path = nameof(PageCount);
            maxPage = new Binding(path)
            {
                Mode = BindingMode.OneWay,
                Source = this
            };
            // Bound to PageCount only so the position is recomputed whenever the total changes.
            // The converter ignores that value and looks up control's 1-based position across all
            // children.
            currentPage = new Binding(path)
            {
                Mode = BindingMode.OneWay,
                Source = this,
                Converter = new PagePositionConverter(control, this)
            };
            return true;
        }

        /// <summary>
        /// pageNumber is zero-based across all children. Example: with children of 3 and 2 pages,
        /// page 4 skips the first child (4 - 3 = 1) and returns page 1 of the second. Numbers at or
        /// beyond PageCount throw.
        /// </summary>
        public override PageControl GetPageElement(int pageNumber)
        {
            for (int i = 0; i < paginators.Count; i++)
            {
                int c = paginators[i].PageCount;
                if (pageNumber >= c)
                    pageNumber -= c;
                else
                    return paginators[i].GetPageElement(pageNumber);
            }
            throw new System.ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Searches for the specified object and returns the zero-based index of the first occurrence within the entire Collection&lt;LSDocumentPaginator&gt;.
        /// </summary>
        /// <param name="item">The object to locate in the Collection&lt;LSDocumentPaginator&gt;.</param>
        /// <returns>
        /// The zero-based index of the first occurrence of item within the entire Collection&lt;LSDocumentPaginator&gt;, if found; otherwise, –1.
        /// </returns>
        public int IndexOf(LSDocumentPaginator item)
        {
            return paginators.IndexOf(item);
        }

        /// <summary>
        /// Inserts an element into the Collection&lt;LSDocumentPaginator&gt; at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The object to insert.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        ///   <paramref name="index" /> is less than zero.-or-<paramref name="index" /> is greater than <see cref="P:System.Collections.Generic.Collection`1.Count" />.
        /// </exception>
        public void Insert(int index, LSDocumentPaginator item)
        {
            SetItemMergedDocumentPaginatorAndExecuteAction(item, (i) => paginators.Insert(index, i));
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the Collection&lt;LSDocumentPaginator&gt;.
        /// </summary>
        /// <param name="item">The object to remove from the Collection&lt;LSDocumentPaginator&gt;.</param>
        /// <returns>
        /// true if item is successfully removed; otherwise, false.  This method also returns false if item was not found in the Collection&lt;LSDocumentPaginator&gt;.
        /// </returns>
        public bool Remove(LSDocumentPaginator item)
        {
            // Only a child of this merger is released; another merger's child keeps its owner.
            var removed = paginators.Remove(item);
            if (removed)
                item.MergedDocumentPaginator = null;
            return removed;
        }

        /// <summary>
        /// Removes the element at the specified index of the Collection&lt;LSDocumentPaginator&gt;.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        ///   <paramref name="index" /> is less than zero.-or-<paramref name="index" /> is equal to or greater than <see cref="P:System.Collections.Generic.Collection`1.Count" />.
        /// </exception>
        public void RemoveAt(int index)
        {
            // An out-of-range index throws here before anything is removed or detached.
            var item = paginators[index];
            paginators.RemoveAt(index);
            item.MergedDocumentPaginator = null;
        }

        public override void WithEachVisual(Action<Visual> element)
        {
            for (int i = 0; i < paginators.Count; i++)
            {
                paginators[i].WithEachVisual(element);
            }
        }
        #endregion

        #region Protected Members

        /// <summary>
        /// Each child is cloned and then added, so the clone owns fresh children and the originals
        /// stay with this merger.
        /// </summary>
        protected override LSDocumentPaginator InternalClone()
        {
            var clone = new MergedLSDocumentPaginator(DocumentName, PrintDate, GlobalPageInfo);
            for (var i = 0; i < paginators.Count; i++)
            {
                clone.Add(paginators[i].Clone());
            }
            return clone;
        }
        private Size pageSize;
        private List<LSDocumentPaginator> paginators;

        #endregion
    }
}
