/*
 * Draws a sequence of booleans as a horizontal strip of colored bars behind an optional child.
 * DrawImage paints one bar per item into a one-pixel-high GDI+ bitmap, round-trips it through PNG
 * into a WPF BitmapImage, and OnRender stretches that image over the padded render area. When
 * PermanentCache is true the bitmap is 7680 pixels wide and is kept until a registered property
 * changes, which clears it through PropertyChanged. Otherwise it is rebuilt at the current width
 * on every render.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Brush = System.Drawing.Brush;
using Image = System.Drawing.Image;
using SolidBrush = System.Drawing.SolidBrush;
using Size = System.Windows.Size;
using Point = System.Windows.Point;
using Color = System.Drawing.Color;

namespace de.BrileTia.NetInfoman.Controls {
	public class DBUsedRepresenter : Decorator {
		/// <summary>
		/// Painted over the whole render size, padding included, beneath the strip; null draws no
		/// background.
		/// </summary>
		public static readonly DependencyProperty BackgroundProperty = DependencyProperty.Register("Background", typeof(SolidColorBrush), typeof(DBUsedRepresenter), new PropertyMetadata(null, PropertyChanged));
		public static readonly DependencyProperty DrawPaddingProperty = DependencyProperty.Register("DrawPadding", typeof(Thickness?), typeof(DBUsedRepresenter), new PropertyMetadata(new Thickness(20, 0, 20, 0), PropertyChanged));
		/// <summary>
		/// Null by default, so false items stay unpainted unless a brush is set.
		/// </summary>
		public static readonly DependencyProperty FalseBrushProperty = DependencyProperty.Register("FalseBrush", typeof(SolidColorBrush), typeof(DBUsedRepresenter), new PropertyMetadata(null, PropertyChanged));
		public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(IEnumerable<bool>), typeof(DBUsedRepresenter), new PropertyMetadata(null, PropertyChanged));
		/// <summary>
		/// Has no change callback, so switching it does not by itself clear the cache or request a
		/// redraw.
		/// </summary>
		public static readonly DependencyProperty PermanentCacheProperty = DependencyProperty.Register("PermanentCache", typeof(bool), typeof(DBUsedRepresenter), new PropertyMetadata(true));
		public static readonly DependencyProperty TrueBrushProperty = DependencyProperty.Register("TrueBrush", typeof(SolidColorBrush), typeof(DBUsedRepresenter), new PropertyMetadata(new SolidColorBrush(Colors.Green), PropertyChanged));

		private ImageSource cachedImage;

		/// <summary>
		/// Raised after each new bitmap is built; not raised when Items is null or empty.
		/// </summary>
		public event EventHandler ImageRendered;

		public SolidColorBrush Background {
			get { return (SolidColorBrush)GetValue(BackgroundProperty); }
			set { SetValue(BackgroundProperty, value); }
		}

		public Thickness? DrawPadding {
			get { return (Thickness?)GetValue(DrawPaddingProperty); }
			set { SetValue(DrawPaddingProperty, value); }
		}

		public SolidColorBrush FalseBrush {
			get { return (SolidColorBrush)GetValue(FalseBrushProperty); }
			set { SetValue(FalseBrushProperty, value); }
		}

		public IEnumerable<bool> Items {
			get { return (IEnumerable<bool>)GetValue(ItemsProperty); }
			set { SetValue(ItemsProperty, value); }
		}

		public bool PermanentCache {
			get { return (bool)GetValue(PermanentCacheProperty); }
			set { SetValue(PermanentCacheProperty, value); }
		}

		public SolidColorBrush TrueBrush {
			get { return (SolidColorBrush)GetValue(TrueBrushProperty); }
			set { SetValue(TrueBrushProperty, value); }
		}

		/// <summary>
		/// The child is given the full arrange size, so DrawPadding affects only the strip, not the
		/// child.
		/// </summary>
		protected override Size ArrangeOverride(Size arrangeSize) {
			UIElement child = Child;
			if (child != null)
				child.Arrange(new Rect(0, 0, arrangeSize.Width, arrangeSize.Height));
			return arrangeSize;
		}

		protected override Size MeasureOverride(Size constraint) {
			UIElement child = Child;
			if (child != null) {
				Size availSize = new Size(Math.Max(0.0, constraint.Width), Math.Max(0.0, constraint.Height));
				child.Measure(availSize);
				return child.DesiredSize;
			}
			return new Size();
		}

		protected override void OnRender(DrawingContext drawingContext) {
			Size renderSize = RenderSize;
			double height = renderSize.Height;
			double width = renderSize.Width;
			double y = 0;
			double x = 0;
			Thickness? drawPadding = DrawPadding;
			// Example: a 200×30 render with the default padding 20,0,20,0 gives x=20, y=0, width
			// 160, height 30.
			if (drawPadding != null) {
				Thickness value = drawPadding.Value;
				y = value.Top;
				height = height - y - value.Bottom;
				x = value.Left;
				width = width - x - value.Right;
			}
			// Padding larger than the render size is clamped to an empty area.
			if (height < 0.0) height = 0.0;
			if (width < 0.0) width = 0.0;

			// With PermanentCache off, every render rebuilds the bitmap at the current width.
			if (cachedImage == null || !PermanentCache)
				DrawImage();

			System.Windows.Media.Brush background = Background;
			if (background != null)
				drawingContext.DrawRectangle(background, null, new Rect(renderSize));

			// The one-pixel-high image is stretched to the padded area, so each bar spans its full
			// height.
			Rect myRect = new Rect(new Point(x, y), new Size(width, height));
			drawingContext.DrawImage(cachedImage, myRect);
		}

		private static void PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			var representer = d as DBUsedRepresenter;
			// Drops the cache in both modes, so the next render draws the changed items or brushes.
			representer.cachedImage = null;
			representer.InvalidateVisual();
		}

		public const int CachedImageHeigh = 1;

		public const int CachedImageWidth = 7680;

		private void DrawImage() {
			IEnumerable<bool> items = Items;
			if (items == null) return;

			// Copied once so the count and the indexed reads come from a single enumeration.
			List<bool> values = new List<bool>(items);

			int count = values.Count;

			if (count == 0) return;

			using Brush trueBrush = SolidColorBrushToDrawingBrush(TrueBrush);
			using Brush falseBrush = SolidColorBrushToDrawingBrush(FalseBrush);

			// Example: with caching off and a render width of 99.4, the bitmap is 100 pixels wide.
			int totalWidth = PermanentCache ? CachedImageWidth : (int)Math.Ceiling(RenderSize.Width);

			float singleWidth = (float)totalWidth / count;

			using (Bitmap bitmap = new Bitmap(totalWidth, CachedImageHeigh)) {
				using (Graphics graphics = Graphics.FromImage(bitmap)) {
					// Example: 7680 pixels and 3 items give bars 2560 wide starting at 0, 2560 and
					// 5120; a null brush leaves its bar unpainted.
					for (int index = 0; index < count; index++) {
						Brush brushToUse = values[index] ? trueBrush : falseBrush;
						if (brushToUse != null)
							graphics.FillRectangle(brushToUse, (float)((double)index / count * totalWidth), 0, singleWidth, CachedImageHeigh);
					}
				}
				// The PNG round trip turns the GDI+ bitmap into a WPF ImageSource. Rewinding the
				// stream lets the decoder read from the start, and OnLoad reads it fully during
				// EndInit so the stream can be disposed afterwards.
				using (var stream = new MemoryStream()) {
					bitmap.Save(stream, ImageFormat.Png);
					stream.Position = 0;
					var image = new BitmapImage();
					image.BeginInit();
					image.StreamSource = stream;
					image.CacheOption = BitmapCacheOption.OnLoad;
					image.EndInit();
					cachedImage = image;
				}
			}
			ImageRendered?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Copies the ARGB channels into a GDI+ brush; a null brush stays null, which the fill loop
		/// treats as no bar.
		/// </summary>
		private SolidBrush SolidColorBrushToDrawingBrush(SolidColorBrush scb) {
			if (scb == null) return null;
			else return new SolidBrush(Color.FromArgb(scb.Color.A, scb.Color.R, scb.Color.G, scb.Color.B));
		}
	}
}
