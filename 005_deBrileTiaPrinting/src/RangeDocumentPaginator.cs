/*
 * Presents a contiguous slice of another paginator's pages as a document of its own. Local
 * zero-based indexes are shifted by RangeStart, and RangeEnd is exclusive. Generating, clearing,
 * default settings, page bindings and visual iteration all go straight to the parent, so the slice
 * uses the parent's pages instead of holding any itself.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using de.BrileTia.Printing.Controls;

namespace de.BrileTia.Printing
{
    public class RangeDocumentPaginator : LSDocumentPaginator
    {
        /// <summary>
        /// Accepts 0 ≤ start &lt; end ≤ parent.PageCount. For example, start 2 and end 5 on a
        /// 10-page parent give parent pages 2, 3 and 4. parent is read in the base call before any
        /// check, so a null parent throws there. The bounds are checked only at construction.
        /// </summary>
        public RangeDocumentPaginator(LSDocumentPaginator parent, int start, int end)
            : base(parent.PrintDate, parent.DocumentName)
        {
            if (0 > start || parent.PageCount < start)
            {
                throw new ArgumentOutOfRangeException(nameof(start));
            }
            if (start > end || parent.PageCount < end)
            {
                throw new ArgumentOutOfRangeException(nameof(end));
            }
            // Equal bounds would give an empty range. The case start > end was already rejected
            // above.
            if (end == start)
            {
                throw new ArgumentException($"{nameof(start)} can not equal end");
            }

            Parent = parent;
            RangeStart = start;
            RangeEnd = end;
        }

        public override bool IsPageCountValid => Parent.IsPageCountValid;

        /// <summary>
        /// Fixed by the constructor's bounds and unaffected by later changes to the parent's page
        /// count. IsPageCountValid, by contrast, follows the parent.
        /// </summary>
        public override int PageCount => RangeEnd - RangeStart;

        public LSDocumentPaginator Parent
        {
            get;
        }

        public int RangeEnd
        {
            get;
        }

        public int RangeStart
        {
            get;
        }

        public override void ClearGeneratedPages()
        {
            Parent.ClearGeneratedPages();
        }

        public override void GeneratePages()
        {
            Parent.GeneratePages();
        }

        public override PrintPreviewSettings GetDefaultPrintSettings()
        {
            return Parent.GetDefaultPrintSettings();
        }

        public override bool GetPageControlBindings(
            XAMLPage control,
            ref Binding documentName,
            ref Binding printDate,
            ref Binding currentPage,
            ref Binding maxPage
        ) => Parent.GetPageControlBindings(control, ref documentName, ref printDate, ref currentPage, ref maxPage);

        public override XAMLPage GetPageElement(int pageNumber)
        {
            // Shifts the local index into the parent. With RangeStart 2, local page 0 reads parent
            // page 2. Nothing here checks the index against PageCount.
            return Parent.GetPageElement(RangeStart + pageNumber);
        }

        public override void WithEachVisual(Action<Visual> element)
        {
            // Passes straight through, so the action visits every visual of the parent, including
            // pages outside the range.
            Parent.WithEachVisual(element);
        }

        protected override LSDocumentPaginator InternalClone()
        {
            // Clones the parent and keeps the same bounds. The constructor re-runs its checks
            // against the clone's PageCount.
            return new RangeDocumentPaginator(Parent.Clone(), RangeStart, RangeEnd);
        }
    }
}
