using System;
using System.Collections.Generic;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Xps;

namespace de.BrileTia.Printing.Controls
{
    /// <summary>
    /// Root of a page template: one printed page. The paginator binds the document name, the print
    /// date, the page number and the page count; the template may declare its preview defaults.
    /// </summary>
    public class PageControl : UserControl
    {
        public static readonly DependencyProperty DocumentNameProperty =
            DependencyProperty.Register("DocumentName", typeof(string), typeof(PageControl));

        public static readonly DependencyProperty DateProperty =
            DependencyProperty.Register("Date", typeof(DateTime), typeof(PageControl));

        public static readonly DependencyProperty PageProperty =
            DependencyProperty.Register("Page", typeof(int), typeof(PageControl));

        public static readonly DependencyProperty MaxPageProperty =
            DependencyProperty.Register("MaxPage", typeof(int), typeof(PageControl));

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
    /// A page that shows one section of a list in the first ItemsControl of its template.
    /// </summary>
    public class PageItemsControl : PageControl
    {
        /// <summary>
        /// Moves items from the front of the list onto this page while the items control can show
        /// them in full, and at least one, so that every page takes something.
        /// </summary>
        public void AddToListUntillFullAndRemoveFromSource<T>(IList<T> source)
        {
            var host = FindItemsControl(this) ?? throw new InvalidOperationException("The page template has no ItemsControl.");
            while (source.Count > 0)
            {
                var item = source[0];
                host.Items.Add(item);
                UpdateLayout();
                // The height the items want, unbounded, against the height the page gives them.
                host.Measure(new Size(host.ActualWidth, double.PositiveInfinity));
                var needed = host.DesiredSize.Height;
                host.InvalidateMeasure();
                if (host.Items.Count > 1 && needed > host.ActualHeight)
                {
                    host.Items.Remove(item);
                    UpdateLayout();
                    return;
                }
                UpdateLayout();
                source.RemoveAt(0);
            }
        }

        private static ItemsControl FindItemsControl(DependencyObject parent)
        {
            foreach (var child in LogicalTreeHelper.GetChildren(parent))
            {
                if (child is DependencyObject element)
                {
                    var found = element as ItemsControl ?? FindItemsControl(element);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }
    }

    public static class PrintExtensions
    {
        public static void SetIsPreview(this DependencyObject element, bool value)
        {
            PrintUIHelper.SetIsPreview(element, value);
        }

        public static void SetPageMediaSize(this DependencyObject element, PageMediaSizeName value)
        {
            PrintUIHelper.SetPageMediaSize(element, value);
        }

        public static void SetPageOrientation(this DependencyObject element, PageOrientation value)
        {
            PrintUIHelper.SetPageOrientation(element, value);
        }

        /// <summary>Opens the printer's queue, hands its XPS writer to write and closes the queue.</summary>
        public static void InternalPrintJobWriter(this PrintServer printServer, PrintTicket ticket, string printer, Action<XpsDocumentWriter> write)
        {
            using (var queue = printServer.GetPrintQueue(printer))
            {
                write(PrintQueue.CreateXpsDocumentWriter(queue));
            }
        }
    }
}
