/*
 * Defines three attached properties: a preview flag, a page media size and a page orientation.
 * Each uses the Inherits option, so a value set on a container reaches every descendant that does
 * not set its own. The defaults are preview true, ISO A4 and portrait. The Get accessors carry
 * designer attributes that group the properties under CategoryName and offer them on common
 * element types. The Set accessors just write a local value on the given object.
 */
using System.ComponentModel;
using System.Printing;
using System.Windows;
using System.Windows.Controls;

namespace de.BrileTia.Printing.Controls
{
    public static class PrintUIHelper
    {
        /// <summary>
        /// This is the property grid category used by the attributes on the Get accessors.
        /// </summary>
        public const string CategoryName = "Fabrikam Printing";

        /// <summary>
        /// This defaults to true, so an element counts as preview unless it or an ancestor sets the
        /// flag to false.
        /// </summary>
        public static readonly DependencyProperty IsPreviewProperty =
            DependencyProperty.RegisterAttached("IsPreview", typeof(bool), typeof(PrintUIHelper),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Because the value is inherited, setting it on a page root gives every element inside
        /// that page the same media size.
        /// </summary>
        public static readonly DependencyProperty PageMediaSizeProperty =
            DependencyProperty.RegisterAttached("PageMediaSize", typeof(PageMediaSizeName), typeof(PrintUIHelper),
            new FrameworkPropertyMetadata(PageMediaSizeName.ISOA4, FrameworkPropertyMetadataOptions.Inherits));

        public static readonly DependencyProperty PageOrientationProperty =
            DependencyProperty.RegisterAttached("PageOrientation", typeof(PageOrientation), typeof(PrintUIHelper),
            new FrameworkPropertyMetadata(PageOrientation.Portrait, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// These attributes affect only design-time browsing; every listed control derives from
        /// UIElement, which is also listed.
        /// </summary>
        [Category(Controls.PrintUIHelper.CategoryName)]
        [AttachedPropertyBrowsableForType(typeof(UIElement))]
        [AttachedPropertyBrowsableForType(typeof(Grid))]
        [AttachedPropertyBrowsableForType(typeof(Border))]
        [AttachedPropertyBrowsableForType(typeof(Label))]
        [AttachedPropertyBrowsableForType(typeof(ListView))]
        [AttachedPropertyBrowsableForType(typeof(ListBox))]
        [AttachedPropertyBrowsableForType(typeof(TextBlock))]
        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        [AttachedPropertyBrowsableForType(typeof(CheckBox))]
        [AttachedPropertyBrowsableForType(typeof(ComboBox))]
        public static bool GetIsPreview(DependencyObject obj)
        {
            // This throws if obj is null, and returns the inherited or default value when no local
            // value is set.
            return (bool)obj.GetValue(IsPreviewProperty);
        }

        [Category(Controls.PrintUIHelper.CategoryName)]
        [AttachedPropertyBrowsableForType(typeof(UIElement))]
        [AttachedPropertyBrowsableForType(typeof(Grid))]
        [AttachedPropertyBrowsableForType(typeof(Border))]
        [AttachedPropertyBrowsableForType(typeof(Label))]
        [AttachedPropertyBrowsableForType(typeof(ListView))]
        [AttachedPropertyBrowsableForType(typeof(ListBox))]
        [AttachedPropertyBrowsableForType(typeof(TextBlock))]
        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        [AttachedPropertyBrowsableForType(typeof(CheckBox))]
        [AttachedPropertyBrowsableForType(typeof(ComboBox))]
        public static PageMediaSizeName GetPageMediaSize(DependencyObject obj)
        {
            return (PageMediaSizeName)obj.GetValue(PageMediaSizeProperty);
        }

        [Category(Controls.PrintUIHelper.CategoryName)]
        [AttachedPropertyBrowsableForType(typeof(UIElement))]
        [AttachedPropertyBrowsableForType(typeof(Grid))]
        [AttachedPropertyBrowsableForType(typeof(Border))]
        [AttachedPropertyBrowsableForType(typeof(Label))]
        [AttachedPropertyBrowsableForType(typeof(ListView))]
        [AttachedPropertyBrowsableForType(typeof(ListBox))]
        [AttachedPropertyBrowsableForType(typeof(TextBlock))]
        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        [AttachedPropertyBrowsableForType(typeof(CheckBox))]
        [AttachedPropertyBrowsableForType(typeof(ComboBox))]
        public static PageOrientation GetPageOrientation(DependencyObject obj)
        {
            return (PageOrientation)obj.GetValue(PageOrientationProperty);
        }

        /// <summary>
        /// A local value set here overrides the inherited one for obj and for descendants that do
        /// not set their own.
        /// </summary>
        public static void SetIsPreview(DependencyObject obj, bool value)
        {
            obj.SetValue(IsPreviewProperty, value);
        }

        public static void SetPageMediaSize(DependencyObject obj, PageMediaSizeName value)
        {
            // Setting this on a container changes the media size seen by the whole subtree through
            // inheritance.
            obj.SetValue(PageMediaSizeProperty, value);
        }

        public static void SetPageOrientation(DependencyObject obj, PageOrientation value)
        {
            // Like the media size, orientation flows to every descendant that has no local value.
            obj.SetValue(PageOrientationProperty, value);
        }
    }
}
