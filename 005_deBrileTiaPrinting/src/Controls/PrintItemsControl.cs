/*
 * An ItemsControl styled by a default style keyed to its own type, which picks up the template's
 * PART_ScrollViewer when the template is applied and exposes it.
 */
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.Printing.Controls
{
    public class PrintItemsControl : ItemsControl
    {
        private ScrollViewer PART_ScrollViewer;

        public PrintItemsControl()
        {
        }

        #region Public & Protected Methods

        static PrintItemsControl()
        {
            // Without this override the control would fall back to the ItemsControl style and
            // never get a template that contains PART_ScrollViewer.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(PrintItemsControl),
                new FrameworkPropertyMetadata(typeof(PrintItemsControl)));
        }

        public ScrollViewer ScrollViewer
        {
            get
            {
                return PART_ScrollViewer;
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // This stays null until the template is applied, or if the part is missing; a part of
            // another type makes the cast throw.
            PART_ScrollViewer = (ScrollViewer)GetTemplateChild("PART_ScrollViewer");
        }

        #endregion Public & Protected Methods
    }
}
