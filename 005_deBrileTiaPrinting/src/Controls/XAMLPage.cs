using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace de.BrileTia.Printing.Controls
{
    /// <summary>
    /// Root of a page template: one printed page. The paginator binds the document name, the print
    /// date, the page number and the page count; the template may declare its preview defaults.
    /// </summary>
    public class XAMLPage : UserControl
    {
        public static readonly DependencyProperty DocumentNameProperty =
            DependencyProperty.Register("DocumentName", typeof(string), typeof(XAMLPage));

        public static readonly DependencyProperty DateProperty =
            DependencyProperty.Register("Date", typeof(DateTime), typeof(XAMLPage));

        public static readonly DependencyProperty PageProperty =
            DependencyProperty.Register("Page", typeof(int), typeof(XAMLPage));

        public static readonly DependencyProperty MaxPageProperty =
            DependencyProperty.Register("MaxPage", typeof(int), typeof(XAMLPage));

        public string DocumentName
        {
            get { return (string)GetValue(DocumentNameProperty); }
            set { SetValue(DocumentNameProperty, value); }
        }

        public DateTime Date
        {
            get { return (DateTime)GetValue(DateProperty); }
            set { SetValue(DateProperty, value); }
        }

        public int Page
        {
            get { return (int)GetValue(PageProperty); }
            set { SetValue(PageProperty, value); }
        }

        public int MaxPage
        {
            get { return (int)GetValue(MaxPageProperty); }
            set { SetValue(MaxPageProperty, value); }
        }

        /// <summary>
        /// Print settings the template proposes (copies, orientation, paper, printer); null for none.
        /// </summary>
        public PrintPreviewSettings DefaultPreviewSettings { get; set; }
    }

    /// <summary>
    /// A page that shows one section of a list in the first PrintItemsControl of its template.
    /// </summary>
    public class XAMLListPage : XAMLPage
    {
        /// <summary>
        /// Moves items from the front of the list onto this page while they fit its items control,
        /// and at least one, so that every page takes something.
        /// </summary>
        public void AddToListUntillFullAndRemoveFromSource<T>(IList<T> source)
        {
            var host = FindItemsControl(this) ?? throw new InvalidOperationException("The page template has no PrintItemsControl.");
            while (source.Count > 0)
            {
                var item = source[0];
                host.Items.Add(item);
                UpdateLayout();
                var viewer = host.ScrollViewer;
                if (host.Items.Count > 1 && viewer != null && viewer.ExtentHeight > viewer.ViewportHeight)
                {
                    host.Items.Remove(item);
                    UpdateLayout();
                    return;
                }
                source.RemoveAt(0);
            }
        }

        private static PrintItemsControl FindItemsControl(DependencyObject parent)
        {
            foreach (var child in LogicalTreeHelper.GetChildren(parent))
            {
                if (child is DependencyObject element)
                {
                    var found = element as PrintItemsControl ?? FindItemsControl(element);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }
    }
}
