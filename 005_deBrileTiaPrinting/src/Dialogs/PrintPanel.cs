/*
 * Shows a vertical stack of equally sized items, one per page, and creates containers only for the
 * items that the viewport currently shows. Measure reads the item count, stores the extent and the
 * viewport, clamps the scroll offset, and then works out the visible index range. It realizes
 * containers for that range and removes every other container. Arrange places each child at its
 * absolute item position. Scrolling only changes a TranslateTransform on the whole panel and asks
 * for a new measure, so the realized range follows the offset. The index of the first visible item
 * is published through FirstVisiblePage and the FirstVisiblePageChanged event.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace de.BrileTia.Printing.Dialogs
{
    public class PrintPanel : VirtualizingPanel, IScrollInfo
    {
        /// <summary>
        /// Size of every item, in the same units as the offsets. With the default of 0x0, measure
        /// realizes nothing and FirstVisiblePage stays null until a positive width and height are
        /// set.
        /// </summary>
        public static readonly DependencyProperty ItemSizeProperty = DependencyProperty.RegisterAttached(
          "ItemSize",
          typeof(Size),
          typeof(PrintPanel),
          new FrameworkPropertyMetadata(new Size(0d, 0d), FrameworkPropertyMetadataOptions.AffectsMeasure 
                                                         | FrameworkPropertyMetadataOptions.AffectsArrange));

        public static readonly DependencyProperty FirstVisiblePageProperty;

        /// <summary>
        /// Its change callback turns every new value into a FirstVisiblePageChanged event.
        /// </summary>
        private static readonly DependencyProperty FirstVisiblePagePropertyKey =
          DependencyProperty.RegisterAttached(
            "FirstVisiblePage",
            typeof(int?),
            typeof(PrintPanel),
            new PropertyMetadata(null,
              FirstVisiblePagePropertyKeyChangedCallback));

        /// <summary>
        /// Current scroll position, kept between zero and extent minus viewport by the InternalSet
        /// methods.
        /// </summary>
        private Point _offset;
        /// <summary>
        /// Total scrollable size, which is ItemSize.Width by ItemSize.Height times the item count.
        /// </summary>
        private Size _extent = new Size(0.0, 0.0);
        /// <summary>
        /// The size last given to measure or arrange; page scrolling and the visible range both use
        /// it.
        /// </summary>
        private Size _viewport = new Size(0.0, 0.0);
        /// <summary>
        /// Applied as this panel's RenderTransform and kept at minus the offset, so that scrolling
        /// moves the drawn content without arranging the children again.
        /// </summary>
        private TranslateTransform _trans = new TranslateTransform();

        public event EventHandler<int?> FirstVisiblePageChanged;

        static PrintPanel()
        {
            // Gives the public field the same registration as the key, so reads through
            // FirstVisiblePageProperty see the value that the setter writes.
            FirstVisiblePageProperty = FirstVisiblePagePropertyKey;
        }

        public PrintPanel()
        {
            // Children are arranged at absolute positions, so this transform alone turns those
            // positions into scrolled positions.
            this.RenderTransform = _trans;
        }

        #region Composed properties

        public bool CanHorizontallyScroll { get; set; }
        public bool CanVerticallyScroll { get; set; }
        public double ExtentHeight => _extent.Height;
        public double ExtentWidth => _extent.Width;

        public int? FirstVisiblePage
        {
          // Zero-based index of the first item in the visible range, or null while ItemSize is not
          // positive.
          get { return (int?) GetValue(FirstVisiblePageProperty); }
          protected set { SetValue(FirstVisiblePagePropertyKey, value); }
        }

        public double HorizontalOffset => _offset.X;
        public Size ItemSize
        {
          get { return (Size) GetValue(ItemSizeProperty); }
          set { SetValue(ItemSizeProperty, value); }
        }

        public ScrollViewer ScrollOwner { get; set; }
        public double VerticalOffset => _offset.Y;
        public double ViewportHeight => _viewport.Height;
        public double ViewportWidth => _viewport.Width;
        #endregion

        #region USER METHODS

        /// <summary>
        /// Line scrolling moves by a fixed 10 units, and the mouse wheel methods below send their
        /// calls here.
        /// </summary>
        public void LineDown() => SetVerticalOffset(VerticalOffset + 10);
        public void LineLeft() => SetHorizontalOffset(HorizontalOffset - 10);
        public void LineRight() => SetHorizontalOffset(HorizontalOffset + 10);
        public void LineUp() => SetVerticalOffset(VerticalOffset - 10);
        public Rect MakeVisible(Visual visual, Rect rectangle) => new Rect();
        public void MouseWheelDown() => LineDown();
        public void MouseWheelLeft() => LineLeft();
        public void MouseWheelRight() => LineRight();
        public void MouseWheelUp() => LineUp();

        /// <summary>
        /// Moves by one viewport height; the clamp in InternalSetVerticalOffset keeps the result
        /// inside the extent.
        /// </summary>
        public void PageDown() => SetVerticalOffset(VerticalOffset + _viewport.Height);

        public void PageLeft()
        {
          throw new InvalidOperationException();
        }

        public void PageRight()
        {
          throw new InvalidOperationException();
        }

        public void PageUp() => SetVerticalOffset(VerticalOffset - _viewport.Height);

        /// <summary>
        /// The offset is clamped and applied first, and then the new measure realizes the
        /// containers for the range that is now visible.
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

        #region OVERRIDES

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Arrange also refreshes the scroll info, because the final size can differ from the
            // size that measure was given.
            var generator = ItemContainerGenerator;

            UpdateScrollInfo(finalSize);

            for (int childIndex = 0; childIndex < Children.Count; childIndex++)
            {
                var child = Children[childIndex];
                // Turns the child's slot into its item index, so each child lands at the position
                // of its own item and not at the position of its slot.
                int itemIndex = generator.IndexFromGeneratorPosition(new GeneratorPosition(childIndex, 0));
                ArrangeChild(itemIndex, child, finalSize);
            }
            return finalSize;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
          
            // The extent, viewport and offset must be current before GetVisibleRange reads them.
            UpdateScrollInfo(availableSize);

            if (ItemSize.Height <= 0 || ItemSize.Width <= 0)
            {
                FirstVisiblePage = null;
                return availableSize;
            }

            int start;
            int end;
            GetVisibleRange(out start, out end);

            FirstVisiblePage = start;

            var children = InternalChildren; 
            var generator = ItemContainerGenerator;
            var startPosition = generator.GeneratorPositionFromIndex(start);
            // A nonzero Offset means start has no container yet and lies after the realized child
            // at startPosition.Index, so new children are inserted one slot later.
            int childIndex = (startPosition.Offset == 0) ? startPosition.Index : startPosition.Index + 1; 

            // With allowStartAtRealizedItem set to true, generation can start on a container that
            // already exists, and that container comes back with newlyRealized false.
            using (generator.StartAt(startPosition, GeneratorDirection.Forward, true))
            {
              for (int itemIndex = start; itemIndex <= end; itemIndex++, childIndex++)
              {
                bool newlyRealized;
                var child = generator.GenerateNext(out newlyRealized) as UIElement;
                // Only new containers are inserted and prepared. A reused container already sits
                // at childIndex because the realized children stay in item order.
                if (newlyRealized)
                {
                  if (childIndex >= children.Count)
                  {
                    AddInternalChild(child);
                  }
                  else
                  {
                    InsertInternalChild(childIndex, child);
                  }
                  generator.PrepareItemContainer(child);
                }
                // Every child in the range is measured with the fixed ItemSize, whatever space is
                // available.
                child.Measure(ItemSize);
              }
            }
            // Runs after generation, so it sees the final set of children and removes everything
            // outside the range from start to end.
            CleanUpItems(start, end);
            return availableSize;
        }

        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
          switch (args.Action)
          {
            case NotifyCollectionChangedAction.Remove:
            case NotifyCollectionChangedAction.Replace:
            case NotifyCollectionChangedAction.Move:
            // Drops the containers that belong to removed, replaced or moved items, starting at
            // their generator slot.
            RemoveInternalChildRange(args.Position.Index, args.ItemUICount);
              break;
          }
        }

        #endregion

        #region STATIC METHODS
        private static void FirstVisiblePagePropertyKeyChangedCallback(DependencyObject d,
                                                                       DependencyPropertyChangedEventArgs e)
        {
          (d as PrintPanel)?.FirstVisiblePageChanged?.Invoke(d, e.NewValue as int?);
          ;
        }
        #endregion

        #region METHODS
        private void ArrangeChild(int itemIndex, UIElement child, Size finalSize)
        {
            // The top edge is item index times item height; for item 3 at a height of 100 it is
            // 300, and the transform then subtracts the offset.
            child.Arrange(new Rect(0, itemIndex * ItemSize.Height, ItemSize.Width, ItemSize.Height));
        }

        private Size CalculateExtent(Size availableSize, int itemCount)
        {
            // Width is a single item's width; height grows with the count, for example 4 items of
            // height 100 give 400.
            return new Size(ItemSize.Width, ItemSize.Height * itemCount);
      }

        private void CleanUpItems(int minDesiredGenerated, int maxDesiredGenerated)
        {
          var children = InternalChildren;
          var generator = ItemContainerGenerator;
            
          // Goes backwards so that removing a child does not shift the slots of children that are
          // not checked yet.
          for (int i = children.Count - 1; i >= 0; i--)
            {
                var childGeneratorPos = new GeneratorPosition(i, 0);
                int itemIndex = generator.IndexFromGeneratorPosition(childGeneratorPos);
                if (itemIndex < minDesiredGenerated || itemIndex > maxDesiredGenerated)
                {
                  // The generator entry and the visual child are removed together, which keeps
                  // slot i the same in both.
                  generator.Remove(childGeneratorPos, 1);
                  RemoveInternalChildRange(i, 1);
                }
            }
        }

        private void GetVisibleRange(out int firstVisibleItemIndex, out int lastVisibleItemIndex)
        {
            // For example, with an item height of 100, an offset of 250 and a viewport height of
            // 300, first is floor(2.5) = 2 and last is ceil(5.5) - 1 = 5.
            firstVisibleItemIndex = (int)Math.Floor(_offset.Y / ItemSize.Height);
            lastVisibleItemIndex 
              = (int)Math.Ceiling((_offset.Y + _viewport.Height) / ItemSize.Height) - 1;
            var itemsControl = ItemsControl.GetItemsOwner(this);
            int count = itemsControl.HasItems ? itemsControl.Items.Count : 0;

            // Clamps last to the final item: with 4 items, last becomes 3. With no items, last
            // becomes -1, so measure realizes nothing and the cleanup removes every child.
            if (lastVisibleItemIndex >= count)
            {
                lastVisibleItemIndex = count - 1;
            }
        }

        private void InternalSetHorizontalOffset(double offset)
        {
            //from MSDN: "if you set SetHorizontalOffset to a value that is less
            //            than 0 or greater than ExtentWidth - ViewportWidth, 
            //            the offset will still be set instead of generating an 
            //            error."
            if (offset < 0 || _viewport.Width >= _extent.Width)
            {
                // Snaps to zero when the request is negative or the content is no wider than the
                // viewport.
                offset = 0.0;
            }
            else
            {
                if (offset + _viewport.Width >= _extent.Width)
                {
                    offset = _extent.Width - _viewport.Width;
                }
            }

            // The clamped value is stored before the owner is told, so the ScrollViewer reads the
            // new offset.
            _offset.X = offset;

            if (ScrollOwner != null)
            {
                ScrollOwner.InvalidateScrollInfo();
            }

            _trans.X = -offset;
        }

        private void InternalSetVerticalOffset(double offset)
        {
            // For example, with an extent of 1000 and a viewport of 300, a request of 800 becomes
            // 700 and a request of -50 becomes 0.
            if (offset < 0 || _viewport.Height >= _extent.Height)
            {
                offset = 0.0;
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
              
            // A negative translation moves the content up by the scrolled amount.
            _trans.Y = -offset;
        }

        private void RefreshScrollOffset()
        {
          // Puts the stored offsets through the clamps again, so they stay in range after the
          // extent or viewport shrinks, for example after items are removed.
          InternalSetVerticalOffset(_offset.Y);
          InternalSetHorizontalOffset(_offset.X);
        }

        private void UpdateScrollInfo(Size availableSize)
        {
            // The item count comes from the owning ItemsControl, so the extent also covers items
            // that have no container.
            var itemsControl = ItemsControl.GetItemsOwner(this);
            int count = itemsControl.HasItems ? itemsControl.Items.Count : 0;

            var extent = CalculateExtent(availableSize, count);

            if (extent != _extent)
            {
                _extent = extent;

                if (ScrollOwner != null)
                {
                  ScrollOwner.InvalidateScrollInfo();
                }
            }

            // The viewport is the whole size handed in, so PageDown and PageUp move by exactly
            // this height.
            if (availableSize != _viewport)
            {
                _viewport = availableSize;

                if (ScrollOwner != null)
                {
                    ScrollOwner.InvalidateScrollInfo();
                }
            }

            // Runs after the new extent and viewport are stored, so the clamp uses this layout
            // pass's values.
            RefreshScrollOffset();
        }
        #endregion
    }
}
