using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Data;
using System.Collections;
using de.BrileTia.Printing.Controls;
using System.Windows.Media;

namespace de.BrileTia.Printing
{
    /// <summary>
    /// Kombinierter LSDocumentPaginator
    /// </summary>
    public class MergedLSDocumentPaginator : LSDocumentPaginator, IList<LSDocumentPaginator>
    {
        /// <summary>
        /// List order is page order: the pages of earlier paginators come first.
        /// </summary>
        List<LSDocumentPaginator> paginators;

        /// <summary>
        /// Menge der Paginatoren
        /// </summary>
        public int Count => paginators.Count;

        /// <summary>
        /// Gibt or ob globale Seitennummern verwendet werden, Optional kann man auch in der jeweilgen Extension schreiben
        /// </summary>
        public bool GlobalPageInfo { get; private set; }

        /// <summary>
        /// Gibt an ob die PageCount jedes Paginators valid ist
        /// </summary>
        public override bool IsPageCountValid
        {
            get
            {
                // An empty collection counts as valid.
                for (int i = 0; i < paginators.Count; i++)
                    if (!paginators[i].IsPageCountValid)
                        return false;

                return true;
            }
        }

        /// <summary>
        /// Konstruktr
        /// </summary>
        public MergedLSDocumentPaginator(string documentName, System.DateTime printTime, bool globalPageInfo = true) : base(printTime, documentName)
        {
            paginators = new List<LSDocumentPaginator>();
            this.GlobalPageInfo = globalPageInfo;
        }

        /// <summary>
        /// Kombinierter Klon
        /// </summary>
        /// <returns>Klon</returns>
        protected override LSDocumentPaginator InternalClone()
        {
            // Children are cloned rather than shared, because a paginator can belong to only one
            // merged paginator at a time.
            var ret = new MergedLSDocumentPaginator(DocumentName,PrintDate,GlobalPageInfo);
            for (int i = 0; i < paginators.Count; i++)
                ret.Add(paginators[i].Clone());

            return ret;
        }

        /// <summary>
        /// Gibt an ob der Doumentpaginator nur lesend ist
        /// </summary>
        public bool IsReadOnly => false;


        /// <summary>
        /// Gibt die Anzahl der Seiten im kombinierten Doc Paginator an
        /// </summary>
        public override int PageCount
        {
            get
            {
                int ret = 0;
                // Example: children with 3 and 2 pages give 5.
                for (int i = 0; i < paginators.Count; i++)
                    ret += paginators[i].PageCount;
                return ret;
            }
        }

        Size pageSize;
        /// <summary>
        /// PrintPageSize
        /// </summary>
        public override Size PageSize
        {
            get
            {
                return pageSize;
            }
            set
            {
                // The size is pushed to the children first. Because they are merged, they skip
                // their own generation, and GeneratePages below builds every page exactly once.
                if (pageSize != value)
                {
                    pageSize = value;
                    foreach (var item in paginators)
                        item.PageSize = value;
                    if (!pageSize.IsEmpty)
                    {
                        GeneratePages();
                    }
                }
            }
        }

        /// <summary>
        /// Fügt einen ein
        /// </summary>
        public void Add(LSDocumentPaginator item)
        {
            // Throws if the item already belongs to this or any other merged paginator.
            SetItemMergedDocumentPaginatorAndExecuteAction(item, paginators.Add);
        }

        /// <summary>
        /// Removed alle Paginator vom kombinierten Document
        /// </summary>
        public void Clear()
        {
            // Releases ownership so that the children can join another merged paginator and react
            // to their own PageSize changes again.
            foreach (var item in paginators)
                item.MergedDocumentPaginator = null;
            paginators.Clear();
        }

        /// <summary>
        /// Löscht die generierten Seiten
        /// </summary>
        public override void ClearGeneratedPages()
        {
            for (int i = 0; i < paginators.Count; i++)
                paginators[i].ClearGeneratedPages();
        }

        /// <summary>
        /// Gibt an ob der Paginator vorhanden ist
        /// </summary>
        public bool Contains(LSDocumentPaginator item)
        {
            return paginators.Contains(item);
        }

        /// <summary>
        /// Cop
        /// </summary>
        public void CopyTo(LSDocumentPaginator[] array, int arrayIndex)
        {
            paginators.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Generiert die Seiten des kombinierten Documentes für die Enthaltenen LSDocumentPaginator
        /// </summary>
        public override void GeneratePages()
        {
            for (int i = 0; i < paginators.Count; i++)
                paginators[i].GeneratePages();
            // Raised only after every child has regenerated, so bound page numbers and totals
            // refresh against the final counts.
            RaisePropertyChanged(nameof(PageCount));
        }

        /// <summary>
        /// Gibt die Default PrintSettings, es wird immer die erste gliederung der PrintSettings herengezogen
        /// </summary>
        public override PrintPreviewSettings GetDefaultPrintSettings()
        {
            // Returns null when there are no children.
            if (paginators.Count > 0)
                return paginators[0].GetDefaultPrintSettings();
            return null;
        }

        /// <summary>
        /// GetEnumrator
        /// </summary>
        public IEnumerator<LSDocumentPaginator> GetEnumerator()
        {
            return paginators.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return paginators.GetEnumerator();
        }

        /// <summary>
        /// Überprüft Paginator nach Definierter XAMLPage
        /// </summary>
        public override bool GetPageControlBindings(XAMLPage control, ref Binding documentName, ref Binding printDate, ref Binding currentPage, ref Binding maxPage)
        {
            // Without global page info this paginator offers no bindings of its own.
            if (!GlobalPageInfo)
                return false;

            // In nested merges the outermost paginator that supplies bindings wins, so numbering
            // runs across the whole combined job.
            if (MergedDocumentPaginator != null && MergedDocumentPaginator.GetPageControlBindings(control, ref documentName, ref printDate, ref currentPage, ref maxPage))
            {
                return true;
            }

            //binding auf this
            documentName = new Binding(nameof(DocumentName)) { Mode = BindingMode.OneWay, Source = this };
            printDate = new Binding(nameof(PrintDate)) { Mode = BindingMode.OneWay, Source = this };
            string pageProperty = nameof(PageCount);
            maxPage = new Binding(pageProperty) { Mode = BindingMode.OneWay, Source = this };
            // The current page uses the same PageCount path; the converter ignores the value and
            // asks this paginator for the control's global position.
            currentPage = new Binding(pageProperty) { Mode = BindingMode.OneWay, Source = this, Converter = new PagePositionConverter(control, this) };
            return true;
        }

        /// <summary>
        /// GetPageElement
        /// </summary>
        public override XAMLPage GetPageElement(int pageNumber)
        {
            // Maps a global 0-based index to a child page. Example: with counts 3 and 2, index 4
            // skips the first child (4 ≥ 3, leaving 1) and returns page 1 of the second child. An
            // index at or beyond the total throws.
            for (int i = 0; i < paginators.Count; i++)
            {
                int pagecount = paginators[i].PageCount;
                if (pageNumber >= (pagecount))
                {
                    pageNumber -= pagecount;
                    continue;
                }
                else
                    return paginators[i].GetPageElement(pageNumber);
            }
            throw new ArgumentOutOfRangeException();
        }
        /// <summary>
        /// FIndet ein eleemnt in der Puaginatorsammlung
        /// </summary>
        public int IndexOf(LSDocumentPaginator item)
        {
            return paginators.IndexOf(item);
        }

        /// <summary>
        /// Fügt einen DocumentPaginator ein
        /// </summary>
        public void Insert(int index, LSDocumentPaginator item)
        {
            SetItemMergedDocumentPaginatorAndExecuteAction(item, (i) => { paginators.Insert(index, i); });
        }

        /// <summary>
        /// Enternt einen
        /// </summary>
        public bool Remove(LSDocumentPaginator item)
        {
            // Only a child of this paginator is released; another one's child keeps its owner.
            var removed = paginators.Remove(item);
            if (removed)
                item.MergedDocumentPaginator = null;
            return removed;
        }

        /// <summary>
        /// RemoveAt
        /// </summary>
        public void RemoveAt(int index)
        {
            var existing = paginators[index];
            paginators.RemoveAt(index);
            existing.MergedDocumentPaginator = null;
        }

        /// <summary>
        /// Indexer Property
        /// </summary>
        public LSDocumentPaginator this[int index]
        {
            get
            {
                return paginators[index];
            }

            set
            {
                // The new child is owned like an inserted one and the replaced child is released.
                var existing = paginators[index];
                SetItemMergedDocumentPaginatorAndExecuteAction(value, (i) => { paginators[index] = i; });
                existing.MergedDocumentPaginator = null;
            }
        }

        /// <summary>
        /// Führt einen Aufruf an jedes Visual im aktuellen document aus
        /// </summary>
        public override void WithEachVisual(Action<Visual> element)
        {
            for (int i = 0; i < paginators.Count; i++)
                paginators[i].WithEachVisual(element);
        }

        private void SetItemMergedDocumentPaginatorAndExecuteAction(LSDocumentPaginator item,Action<LSDocumentPaginator> act)
        {
            // Checking this paginator first gives the more specific message for a duplicate add.
            if (item.MergedDocumentPaginator == this)
                throw new InvalidOperationException("Item Is already used in this MergedLSDocumentPaginator");
            if (item.MergedDocumentPaginator != null)
                throw new InvalidOperationException("Item is already used in another MergedLSDocumentPaginator");
            // The list is changed before ownership is set, so if the insertion throws (for
            // example, a bad index in Insert), the item stays unowned.
            act(item);
            item.MergedDocumentPaginator = this;
        }
    }
}
