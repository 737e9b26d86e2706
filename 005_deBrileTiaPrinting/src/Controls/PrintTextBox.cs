/*
 * A TextBox that can draw horizontal lines under its text rows and reports whether it holds
 * non-blank text. Each text change recomputes the read-only HasText flag. Rendering calls
 * DrawLines when ShowLines is set, and DrawLines sizes the lines from the font's glyph metrics
 * through GetLineHeight. Lines are suppressed while the box has keyboard focus, so the focus
 * overrides force a redraw on both gain and loss. HideOnEmptyText is only registered and stored
 * here, defaulting to true, for styles or templates to read.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace de.BrileTia.Printing.Controls
{
    public class PrintTextBox : TextBox
    {
        #region Public & Protected Members

        public static readonly DependencyProperty HasTextProperty;
        public static readonly DependencyProperty HideOnEmptyTextProperty;
        public static readonly DependencyProperty LineBrushProperty;
        public static readonly DependencyProperty LineOffsetProperty;
        public static readonly DependencyProperty LineThicknessProperty;
        public static readonly DependencyProperty ShowLinesProperty;

        #endregion Public & Protected Members

        #region Private Members

        /// <summary>
        /// Writes to HasText go through this private key, while the public HasTextProperty allows
        /// reading and binding only.
        /// </summary>
        private static readonly DependencyPropertyKey HasTextPropertyKey;

        #endregion Private Members

        #region Constructors

        static PrintTextBox()
        {
            HideOnEmptyTextProperty = DependencyProperty.Register("HideOnEmptyText", typeof(bool), typeof(PrintTextBox), new PropertyMetadata(true));

            // Every line setting is marked AffectsRender, so changing brush, offset, thickness or
            // ShowLines re-runs OnRender and redraws the lines.
            LineBrushProperty = DependencyProperty.Register("LineBrush", typeof(Brush), typeof(PrintTextBox),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

            LineOffsetProperty = DependencyProperty.Register("LineOffset", typeof(double), typeof(PrintTextBox),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

            LineThicknessProperty = DependencyProperty.Register("LineThickness", typeof(double), typeof(PrintTextBox),
                new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsRender));

            ShowLinesProperty = DependencyProperty.Register("ShowLines", typeof(bool), typeof(PrintTextBox),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

            HasTextPropertyKey = DependencyProperty.RegisterReadOnly("HasText", typeof(bool), typeof(PrintTextBox), new PropertyMetadata(false));

            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(PrintTextBox),
                new FrameworkPropertyMetadata(typeof(PrintTextBox)));

            // The public read-only property is taken from the key only after registration, so only
            // code holding HasTextPropertyKey can set it.
            HasTextProperty = HasTextPropertyKey.DependencyProperty;
        }

        #endregion Constructors

        #region Properties

        public bool HasText
        {
            get
            {
                return (bool)GetValue(HasTextProperty);
            }
            protected set
            {
                SetValue(HasTextPropertyKey, value);
            }
        }

        public bool HideOnEmptyText
        {
            get
            {
                return (bool)GetValue(HideOnEmptyTextProperty);
            }
            set
            {
                SetValue(HideOnEmptyTextProperty, value);
            }
        }

        public Brush LineBrush
        {
            get
            {
                return (Brush)GetValue(LineBrushProperty);
            }
            set
            {
                SetValue(LineBrushProperty, value);
            }
        }

        public double LineOffset
        {
            get
            {
                return (double)GetValue(LineOffsetProperty);
            }
            set
            {
                SetValue(LineOffsetProperty, value);
            }
        }

        public double LineThickness
        {
            get
            {
                return (double)GetValue(LineThicknessProperty);
            }
            set
            {
                SetValue(LineThicknessProperty, value);
            }
        }

        public bool ShowLines
        {
            get
            {
                return (bool)GetValue(ShowLinesProperty);
            }
            set
            {
                SetValue(ShowLinesProperty, value);
            }
        }

        #endregion Properties

        #region Overrides

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);

            // DrawLines skips drawing while focused, so the visual must be invalidated to hide the
            // lines on focus and bring them back on loss.
            InvalidateVisual();
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);

            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            if (ShowLines)
                DrawLines(drawingContext);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);

            // Whitespace-only text counts as empty, so a Text of three spaces gives HasText false.
            HasText = !string.IsNullOrWhiteSpace(Text);
        }

        #endregion Overrides

        #region Private Methods

        private void DrawLines(DrawingContext drawingContext)
        {
            // No lines are drawn while the box has effective focus, when there is no brush, or
            // when thickness is negative; zero thickness passes this check.
            if (HasEffectiveKeyboardFocus || LineBrush == null || LineThickness < 0)
                return;

            double lineHeight;
            double baseOffset;

            // If the font yields no glyph typeface, nothing is drawn.
            if (!GetLineHeight(out lineHeight, out baseOffset))
                return;

            // LineOffset shifts every line down from the font baseline, and a negative value moves
            // the lines up.
            baseOffset = baseOffset + LineOffset;

            var y = Padding.Top;
            var startX = Padding.Left;
            // Lines span the width between the left and right padding.
            var endX = RenderSize.Width - Padding.Right;

            var pen = new Pen(LineBrush, LineThickness);

            // With lineHeight 24, baseOffset 18, height 100 and padding 2 top and bottom, (100 -
            // 4) / 24 gives 4 lines at y 20, 44, 68 and 92. If one line is taller than the control
            // but its baseline still fits, for example lineHeight 30, height 25 and baseOffset 20,
            // exactly one line is drawn. Otherwise the count is truncated and can be zero.
            int lineCnt = ((lineHeight > RenderSize.Height) && (baseOffset <= RenderSize.Height)) ? 1 : (int)((RenderSize.Height - Padding.Top - Padding.Bottom) / lineHeight);

            for (int i = 0; i < lineCnt; i++)
            {
                var lineY = y + baseOffset;
                drawingContext.DrawLine(pen, new Point(startX, lineY), new Point(endX, lineY));
                y = y + lineHeight;
            }
        }

        private bool GetLineHeight(out double lineHeight, out double baseOffset)
        {
            GlyphTypeface gf;
            var typeFace = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);

            if (typeFace.TryGetGlyphTypeface(out gf))
            {
                // The glyph metrics are relative to the em size, so scaling by FontSize turns a
                // Height of 1.2 and Baseline of 0.9 at size 20 into 24 and 18.
                lineHeight = gf.Height * FontSize;
                baseOffset = gf.Baseline * FontSize;
                return true;
            }
            else
            {
                // NaN outputs go with a false return, and the caller stops before using them.
                lineHeight = double.NaN;
                baseOffset = double.NaN;
                return false;
            }
        }

        #endregion Private Methods
    }
}
