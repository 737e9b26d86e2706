/*
 * Virtualizing panel that stacks items of one fixed size from top to bottom and serves as its own
 * scroll source for a ScrollViewer. Each measure pass recomputes the extent and viewport and
 * re-clamps the offset. It then works out which item indices fall inside the viewport, realizes
 * containers for just those through the ItemContainerGenerator, and removes the rest. Arrange
 * places each realized child at its item index times the item height. Scrolling moves a
 * TranslateTransform on the panel by the negative offset, and the index of the first visible item
 * is published through a dependency property and an event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace de.BrileTia.Printing.Dialogs
{
    /// <summary>
    /// This Class arranges its child elements vertically for the print preview.
    /// Make sure to set the ItemSize property.
    /// </summary>
    public class PrintPanel : VirtualizingPanel, IScrollInfo
    {
        #region member
        /// <summary>
        /// Nullable index of the first item in view. It is null while ItemSize lacks a positive
        /// width and height, and its change callback raises FirstVisiblePageChanged.
        /// </summary>
        private static readonly DependencyProperty FirstVisiblePagePropertyKey =
            DependencyProperty.RegisterAttached(
                "FirstVisiblePage",
                typeof(int?),
                typeof(PrintPanel),
                new PropertyMetadata(null, FirstVisiblePagePropertyKeyChangedCallback)
            );

        /// <summary>
        /// Fixed size given to every item. A change invalidates measure and arrange, and until both
        /// width and height are positive, MeasureOverride realizes nothing.
        /// </summary>
        public static readonly DependencyProperty ItemSizeProperty =
            DependencyProperty.RegisterAttached(
                "ItemSize",
                typeof(Size),
                typeof(PrintPanel),
                new FrameworkPropertyMetadata(
                    new Size(0.0, 0.0),
                    FrameworkPropertyMetadataOptions.AffectsMeasure |
                    FrameworkPropertyMetadataOptions.AffectsArrange)
            );

        /// <summary>
        /// Same registered property, read by the FirstVisiblePage getter.
        /// </summary>
        public static readonly DependencyProperty FirstVisiblePageProperty = FirstVisiblePagePropertyKey;
        #endregion

        #region fields
        /// <summary>
        /// Current scroll position in pixels, kept within the range the two InternalSet methods
        /// allow.
        /// </summary>
        private Point    _offset;
        /// <summary>
        /// Total scrollable size, set in UpdateScrollInfo to the item width by the item height
        /// times the item count.
        /// </summary>
        private Size     _extent   = new Size(0, 0);
        /// <summary>
        /// Last size passed to measure or arrange, used as the visible area.
        /// </summary>
        private Size     _viewport = new Size(0.0, 0.0);
        /// <summary>
        /// Render transform of the panel, holding the negated offset so the content shifts while
        /// children stay arranged at absolute positions.
        /// </summary>
        private TranslateTransform _trans = new TranslateTransform();
        #endregion;

        #region events
        /// <summary>
        /// Raised with the new FirstVisiblePage value, null included.
        /// </summary>
        public event EventHandler<int?> FirstVisiblePageChanged;
        #endregion;

        #region IScrollInfo
        public bool CanHorizontallyScroll { get; set; }
        public bool CanVerticallyScroll { get; set; }

        public double ExtentHeight { get { return _extent.Height; } }
        public double ExtentWidth { get { return _extent.Width; } }

        public int? FirstVisiblePage
        {
            get { return (int?)GetValue(FirstVisiblePageProperty); }
            protected set { SetValue(FirstVisiblePagePropertyKey, value); }
        }

        public double HorizontalOffset { get { return _offset.X; } }

        public Size ItemSize
        {
            get { return (Size)GetValue(ItemSizeProperty); }
            set { SetValue(ItemSizeProperty, value); }
        }
        public ScrollViewer ScrollOwner { get; set; }

        public double VerticalOffset { get { return _offset.Y; } }
        public double ViewportHeight { get { return _viewport.Height; } }
        public double ViewportWidth { get { return _viewport.Width; } }

        /// <summary>
        /// Line scrolling moves by a fixed 10 pixels, and the setter clamps the result.
        /// </summary>
        public void LineDown()
        {
            SetVerticalOffset(VerticalOffset + 10);
        }

        public void LineLeft()
        {
            SetHorizontalOffset(HorizontalOffset - 10);
        }

        public void LineRight()
        {
            SetHorizontalOffset(HorizontalOffset + 10);
        }

        public void LineUp()
        {
            SetVerticalOffset(VerticalOffset - 10);
        }

        public Rect MakeVisible(Visual visual, Rect rectangle)
        {
            return default(Rect);
        }

        public void MouseWheelDown()
        {
            LineDown();
        }

        public void MouseWheelLeft()
        {
            LineLeft();
        }

        public void MouseWheelRight()
        {
            LineRight();
        }

        public void MouseWheelUp()
        {
            LineUp();
        }

        /// <summary>
        /// Moves down by one viewport height. For example, a 600-pixel viewport at offset 100 moves
        /// to 700 unless the clamp stops it earlier.
        /// </summary>
        public void PageDown()
        {
            SetVerticalOffset(VerticalOffset + _viewport.Height);
        }

        public void PageLeft()
        {
            throw new System.InvalidOperationException();
        }

        public void PageRight()
        {
            throw new System.InvalidOperationException();
        }

        public void PageUp()
        {
            SetVerticalOffset(VerticalOffset - _viewport.Height);
        }

        /// <summary>
        /// Clamps and stores the offset, then requests a new measure so MeasureOverride realizes
        /// the items for the new range.
        /// </summary>
        public void SetHorizontalOffset(double offset)
        {
            InternalSetHorizontalOffset(offset);
            InvalidateMeasure();
        }

        public void SetVerticalOffset(double offset)
        {
            InternalSetVerticalOffset(offset);
            InvalidateMeasure();
        }
        #endregion

        #region ctor
        /// <summary>
        /// The transform instance is kept for the panel's lifetime; the offset setters only change
        /// its X and Y.
        /// </summary>
        public PrintPanel()
        {
            this.RenderTransform = _trans;
        }
        #endregion

        #region overrides
        /// <summary>
        /// The generator maps each child's position in InternalChildren to its item index, and that
        /// index decides the child's vertical slot.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            var generator = this.ItemContainerGenerator;
            // The viewport follows the final size here, which can differ from the size seen in
            // measure.
            UpdateScrollInfo(finalSize);

            for (int i = 0; i < base.Children.Count; i++)
            {
                var child = base.Children[i];
                var itemIndex = generator.IndexFromGeneratorPosition(new GeneratorPosition(i, 0));
                ArrangeChild(itemIndex, child, finalSize);
            }
            return finalSize;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            UpdateScrollInfo(availableSize);
            // GetVisibleRange divides by ItemSize.Height, so without a positive item size nothing
            // is realized and FirstVisiblePage is cleared.
            if (ItemSize.Height <= 0.0 || ItemSize.Width <= 0.0)
            {
                FirstVisiblePage = null;
                return availableSize;
            }

            int firstVisiblePageIndex;
            int lastVisiblePageIndex;
            GetVisibleRange(out firstVisiblePageIndex, out lastVisiblePageIndex);
            FirstVisiblePage = firstVisiblePageIndex;

            var childs = InternalChildren;
            var generator = ItemContainerGenerator;
            // GeneratorPositionFromIndex gives Offset 0 when the item is already realized,
            // pointing at its own child; otherwise the item lies after the realized child at
            // Index, so the new child goes at Index + 1.
            var startPo = generator.GeneratorPositionFromIndex(firstVisiblePageIndex);
            var childIndex = (startPo.Offset == 0) ? startPo.Index : startPo.Index + 1;
            // With allowStartAtRealizedItem set to true, GenerateNext also returns containers that
            // already exist, with newlyRealized false; those are only measured again.
            using (generator.StartAt(startPo, GeneratorDirection.Forward, true))
                for (int itemIndex = firstVisiblePageIndex; itemIndex <= lastVisiblePageIndex; ++itemIndex, ++childIndex)
                {
                    var child = generator.GenerateNext(out bool newlyRealized) as UIElement;
                    if (newlyRealized)
                    {
                        // Appending at the end or inserting at childIndex keeps InternalChildren
                        // in item order, which ArrangeOverride and CleanUpItems rely on.
                        if (childIndex >= childs.Count)
                        {
                            AddInternalChild(child);
                        }
                        else
                        {
                            InsertInternalChild(childIndex, child);
                        }
                        // The container is prepared only after it has joined the panel's children.
                        generator.PrepareItemContainer(child);
                    }

                    // Each child is measured with exactly ItemSize, whatever it would desire.
                    child.Measure(ItemSize);
                }
            // Children outside the new range are removed only after the visible ones have been
            // realized.
            CleanUpItems(firstVisiblePageIndex, lastVisiblePageIndex);

            // The panel reports all available space as its size; scrolling comes from the extent
            // instead.
            return availableSize;
        }

        /// <summary>
        /// For Move, Replace and Remove, the children at the reported generator position are
        /// dropped; other actions change no children here.
        /// </summary>
        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
            switch (args.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    RemoveInternalChildRange(args.Position.Index, args.ItemUICount);
                    break;
            }
        }

        /// <summary>
        /// Forwards the new value to FirstVisiblePageChanged, with the panel as sender.
        /// </summary>
        private static void FirstVisiblePagePropertyKeyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PrintPanel p)
            {
                p.FirstVisiblePageChanged?.Invoke(p, e.NewValue as int?);
            }
        }
        #endregion

        #region private methods
        private void ArrangeChild(int itemIndex, UIElement child, Size finalSize)
        {
            child.Arrange(new Rect(0.0, itemIndex * ItemSize.Height, ItemSize.Width, ItemSize.Height));
        }

        /// <summary>
        /// availableSize is not used. For example, 10 items of 800 by 1100 give an extent of 800 by
        /// 11000.
        /// </summary>
        private Size CalculateExtent(Size availableSize, int itemCount)
        {
            return new Size(ItemSize.Width, ItemSize.Height * itemCount);
        }

        /// <summary>
        /// Walks from the last child to the first so a removal does not shift the positions still
        /// to be checked. Each child outside the range is removed from the generator and from the
        /// panel together.
        /// </summary>
        private void CleanUpItems(int minDesiredGenerated, int maxDesiredGenerated)
        {
            var children = InternalChildren;
            var generator = ItemContainerGenerator;

            for (int i = children.Count - 1; i >= 0; i--)
            {
                var childGeneratorPos = new GeneratorPosition(i, 0);
                var itemIndex = generator.IndexFromGeneratorPosition(childGeneratorPos);
                if (itemIndex < minDesiredGenerated || itemIndex > maxDesiredGenerated)
                {
                    generator.Remove(childGeneratorPos, 1);
                    RemoveInternalChildRange(i, 1);
                }
            }
        }

        /// <summary>
        /// Example with an item height of 1000, an offset of 1500 and a viewport of 1200: first =
        /// floor(1.5) = 1 and last = ceil(2.7) - 1 = 2. The last index is capped at item count - 1,
        /// so with no items it becomes -1 and the generation loop runs zero times.
        /// </summary>
        private void GetVisibleRange(out int firstVisibleItemIndex, out int lastVisibleItemIndex)
        {
            firstVisibleItemIndex = (int)Math.Floor(_offset.Y / ItemSize.Height);
            lastVisibleItemIndex = (int)Math.Ceiling((_offset.Y + _viewport.Height) / ItemSize.Height) - 1;

            var itemsOwner = ItemsControl.GetItemsOwner(this);
            int itemCount = itemsOwner.HasItems ? itemsOwner.Items.Count : 0;
            if (lastVisibleItemIndex >= itemCount)
                lastVisibleItemIndex = itemCount - 1;
        }

        /// <summary>
        /// The offset becomes 0 when it is negative or when the viewport is at least as wide as the
        /// extent; otherwise it is capped at extent minus viewport. For example, an extent of 800,
        /// a viewport of 500 and a request of 400 give 300.
        /// </summary>
        private void InternalSetHorizontalOffset(double offset)
        {
            if (offset < 0 || _viewport.Width >= _extent.Width)
            {
                offset = 0;
            }
            else
            {
                if (offset + _viewport.Width >= _extent.Width)
                {
                    offset = _extent.Width - _viewport.Width;
                }
            }

            _offset.X = offset;

            if (ScrollOwner != null)
            {
                ScrollOwner.InvalidateScrollInfo();
            }

            _trans.X = -offset;
        }

        /// <summary>
        /// Same clamp on the height axis. For example, an extent of 11000, a viewport of 1200 and a
        /// request of 10500 give 9800.
        /// </summary>
        private void InternalSetVerticalOffset(double offset)
        {
            if (offset < 0 || _viewport.Height >= _extent.Height)
            {
                offset = 0;
            }
            else
            {
                if (offset + _viewport.Height >= _extent.Height)
                {
                    offset = _extent.Height - _viewport.Height;
                }
            }

            _offset.Y = offset;

            if (ScrollOwner != null)
            {
                ScrollOwner.InvalidateScrollInfo();
            }

            _trans.Y = -offset;
        }

        /// <summary>
        /// Re-applies the clamp to the stored offsets, which matters after the extent or viewport
        /// has shrunk.
        /// </summary>
        private void RefreshScrollOffset()
        {
            InternalSetVerticalOffset(_offset.Y);
            InternalSetHorizontalOffset(_offset.X);
        }

        /// <summary>
        /// Called from both measure and arrange. The ScrollOwner is told about extent or viewport
        /// changes only when they differ from the stored values.
        /// </summary>
        private void UpdateScrollInfo(Size availableSize)
        {
            var itemsOwner = ItemsControl.GetItemsOwner(this);
            int itemCount = itemsOwner.HasItems ? itemsOwner.Items.Count : 0;

            Size newExtent = CalculateExtent(availableSize, itemCount);

            if (newExtent != _extent)
            {
                _extent = newExtent;

                if (ScrollOwner != null)
                {
                    ScrollOwner.InvalidateScrollInfo();
                }
            }

            if (availableSize != _viewport)
            {
                _viewport = availableSize;

                if (ScrollOwner != null)
                {
                    ScrollOwner.InvalidateScrollInfo();
                }
            }

            // The offset is re-clamped against the new extent and viewport.
            RefreshScrollOffset();
        }
        #endregion
    }
}
