/*
 * Presents a window of another paginator's pages, from RangeStart up to RangeEnd exclusive, as a
 * paginator of its own. Only page count and page lookup are remapped. Page generation, clearing,
 * default settings, bindings and the visual walk are forwarded to the parent unchanged.
 */
using System;
using de.BrileTia.Printing.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace de.BrileTia.Printing
{
    public class RangeDocumentPaginator: LSDocumentPaginator
    {
        /// <summary>
        /// The checks require 0 ≤ start &lt; end ≤ parent.PageCount, so the range always holds at
        /// least one page. With a parent of 10 pages, (2, 5) is accepted, (5, 5) throws
        /// ArgumentException, and (3, 11) throws ArgumentOutOfRangeException for end.
        /// </summary>
        public RangeDocumentPaginator(LSDocumentPaginator parent, int start, int end) : base(parent.PrintDate, parent.DocumentName)
        {
            if (0 > start || parent.PageCount < start) throw new ArgumentOutOfRangeException(nameof(start));
            if (start > end || parent.PageCount < end) throw new ArgumentOutOfRangeException(nameof(end));
            if (end == start) throw new ArgumentException("start can not equal end");
            Parent = parent;
            RangeStart = start;
            RangeEnd = end;
        }
        public LSDocumentPaginator Parent { get; }
        public int RangeStart { get; }
        public int RangeEnd{ get; }
        public override bool IsPageCountValid { get { return Parent.IsPageCountValid; } }
        /// <summary>
        /// End is exclusive: RangeStart 2 and RangeEnd 5 give 3 pages.
        /// </summary>
        public override int PageCount { get { return RangeEnd - RangeStart; } }
        public override void ClearGeneratedPages() { Parent.ClearGeneratedPages(); }
        public override void GeneratePages() { Parent.GeneratePages(); }
        public override PrintPreviewSettings GetDefaultPrintSettings()  { return Parent.GetDefaultPrintSettings(); }
        public override bool GetPageControlBindings(PageControl control, ref Binding documentName, ref Binding printDate, ref Binding currentPage, ref Binding maxPage)
        {
            return Parent.GetPageControlBindings(control, ref documentName, ref printDate, ref currentPage, ref maxPage);
        }

        /// <summary>
        /// Shifts the index by RangeStart, so page 0 of a range starting at 2 is the parent's page
        /// 2.
        /// </summary>
        public override PageControl GetPageElement(int pageNumber)
        {
            return Parent.GetPageElement(RangeStart + pageNumber);            
        }
        /// <summary>
        /// Forwards to the parent, so every parent visual is visited, including pages outside the
        /// range.
        /// </summary>
        public override void WithEachVisual(Action<Visual> element)
        {
            Parent.WithEachVisual(element);
        }
        /// <summary>
        /// Clones the parent and keeps the same bounds; the new constructor re-checks them against
        /// the cloned parent's PageCount.
        /// </summary>
        protected override LSDocumentPaginator InternalClone() => new RangeDocumentPaginator(Parent.Clone(), RangeStart, RangeEnd);
    }
}
