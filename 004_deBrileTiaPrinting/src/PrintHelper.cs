/*
 * Static printing helpers around LSDocumentPaginator. There is a fixed table of page sizes keyed
 * by PageMediaSizeName, with lookups into it, and a routine that formats a print queue's media
 * sizes as entries shaped like that table. There are preview windows shown modeless, modal, or
 * modal on their own STA thread. There is also an asynchronous print that writes the paginator
 * through the writer InternalPrintJobWriter supplies. PrintAsync first pushes the ticket's media
 * size and orientation onto every page visual and only then writes, so the printed pages follow
 * the ticket. The asynchronous methods report through a TaskCompletionSource, so exceptions come
 * back as faulted tasks instead of escaping on the worker thread.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Threading;
using de.BrileTia.Printing.Controls;
using de.BrileTia.Printing.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Printing;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents.Serialization;
using System.Windows.Media;
namespace de.BrileTia.Printing
{
    /// <summary>
    /// Stateless except for the static property and the read-only size table, so every member can
    /// be called from any caller without setup.
    /// </summary>
    public static class PrintHelper
    {
        /// <summary>
        /// Static, so one value is shared by every user of this class; it starts as an empty
        /// string.
        /// </summary>
        public static string ConstantValueBindingCategorie { get; set; } = string.Empty;
        /// <summary>
        /// The inner Dictionary is reachable only through this wrapper, so the table cannot change
        /// after type initialization. Several names share one size: NorthAmericaLetter and
        /// NorthAmericaNote are both (816, 1056). Rotated names hold their base entry's width and
        /// height swapped, for example ISOA4 (793.70…, 1122.51…) and ISOA4Rotated (1122.51…,
        /// 793.70…). Not every name has a rotated entry; PRC10Envelope has none.
        /// </summary>
        public static readonly ReadOnlyDictionary<PageMediaSizeName, PageRect> PageSizes = new ReadOnlyDictionary<PageMediaSizeName, PageRect>(
            new Dictionary<PageMediaSizeName, PageRect>()
            {
                { PageMediaSizeName.NorthAmericaLetter, new PageRect(816.0, 1056.0) },
                { PageMediaSizeName.NorthAmericaTabloid, new PageRect(1056.0, 1632.0) },
                { PageMediaSizeName.NorthAmericaLegal, new PageRect(816.0, 1344.0) },
                { PageMediaSizeName.NorthAmericaStatement, new PageRect(528.0, 816.0) },
                { PageMediaSizeName.NorthAmericaExecutive, new PageRect(696.0, 1008.0) },
                { PageMediaSizeName.ISOA3, new PageRect(1122.51968503937, 1587.40157480315) },
                { PageMediaSizeName.ISOA4, new PageRect(793.700787401575, 1122.51968503937) },
                { PageMediaSizeName.ISOA5, new PageRect(559.370078740158, 793.700787401575) },
                { PageMediaSizeName.JISB4, new PageRect(971.338582677165, 1375.74803149606) },
                { PageMediaSizeName.JISB5, new PageRect(687.874015748032, 971.338582677165) },
                { PageMediaSizeName.OtherMetricFolio, new PageRect(816.0, 1248.0) },
                { PageMediaSizeName.NorthAmericaQuarto, new PageRect(812.59842519685, 1039.37007874016) },
                { PageMediaSizeName.NorthAmerica10x14, new PageRect(960.0, 1344.0) },
                { PageMediaSizeName.NorthAmerica11x17, new PageRect(1056.0, 1632.0) },
                { PageMediaSizeName.NorthAmericaNote, new PageRect(816.0, 1056.0) },
                { PageMediaSizeName.NorthAmericaNumber9Envelope, new PageRect(372.0, 852.0) },
                { PageMediaSizeName.NorthAmericaNumber10Envelope, new PageRect(396.0, 912.0) },
                { PageMediaSizeName.NorthAmericaNumber11Envelope, new PageRect(432.0, 996.0) },
                { PageMediaSizeName.NorthAmericaNumber12Envelope, new PageRect(456.0, 1056.0) },
                { PageMediaSizeName.NorthAmericaNumber14Envelope, new PageRect(480.0, 1104.0) },
                { PageMediaSizeName.NorthAmericaCSheet, new PageRect(1632.0, 2112.0) },
                { PageMediaSizeName.NorthAmericaDSheet, new PageRect(2112.0, 3264.0) },
                { PageMediaSizeName.NorthAmericaESheet, new PageRect(3264.0, 4224.0) },
                { PageMediaSizeName.ISODLEnvelope, new PageRect(415.748031496063, 831.496062992126) },
                { PageMediaSizeName.ISOC5Envelope, new PageRect(612.283464566929, 865.511811023622) },
                { PageMediaSizeName.ISOC3Envelope, new PageRect(1224.56692913386, 1731.02362204724) },
                { PageMediaSizeName.ISOC4Envelope, new PageRect(865.511811023622, 1224.56692913386) },
                { PageMediaSizeName.ISOC6Envelope, new PageRect(430.866141732284, 612.283464566929) },
                { PageMediaSizeName.ISOC6C5Envelope, new PageRect(430.866141732284, 865.511811023622) },
                { PageMediaSizeName.ISOB4Envelope, new PageRect(944.88188976378, 1334.17322834646) },
                { PageMediaSizeName.ISOB5Envelope, new PageRect(665.196850393701, 944.88188976378) },
                { PageMediaSizeName.OtherMetricItalianEnvelope, new PageRect(415.748031496063, 869.291338582677) },
                { PageMediaSizeName.NorthAmericaMonarchEnvelope, new PageRect(372.0, 720.0) },
                { PageMediaSizeName.NorthAmericaPersonalEnvelope, new PageRect(348.0, 624.0) },
                { PageMediaSizeName.NorthAmericaGermanStandardFanfold, new PageRect(816.0, 1152.0) },
                { PageMediaSizeName.NorthAmericaGermanLegalFanfold, new PageRect(816.0, 1248.0) },
                { PageMediaSizeName.ISOB4, new PageRect(944.88188976378, 1334.17322834646) },
                { PageMediaSizeName.JapanHagakiPostcard, new PageRect(377.952755905512, 559.370078740158) },
                { PageMediaSizeName.NorthAmerica9x11, new PageRect(864.0, 1056.0) },
                { PageMediaSizeName.NorthAmerica10x11, new PageRect(960.0, 1056.0) },
                { PageMediaSizeName.OtherMetricInviteEnvelope, new PageRect(831.496062992126, 831.496062992126) },
                { PageMediaSizeName.NorthAmericaLetterExtra, new PageRect(912.0, 1152.0) },
                { PageMediaSizeName.NorthAmericaLegalExtra, new PageRect(912.0, 1440.0) },
                { PageMediaSizeName.ISOA4Extra, new PageRect(889.92, 1218.24) },
                { PageMediaSizeName.NorthAmericaSuperA, new PageRect(857.952755905512, 1345.51181102362) },
                { PageMediaSizeName.NorthAmericaSuperB, new PageRect(1152.75590551181, 1840.62992125984) },
                { PageMediaSizeName.NorthAmericaLetterPlus, new PageRect(816.0, 1218.24) },
                { PageMediaSizeName.OtherMetricA4Plus, new PageRect(793.700787401575, 1247.24409448819) },
                { PageMediaSizeName.ISOA3Extra, new PageRect(1217.00787401575, 1681.88976377953) },
                { PageMediaSizeName.ISOA5Extra, new PageRect(657.637795275591, 888.188976377953) },
                { PageMediaSizeName.ISOB5Extra, new PageRect(759.685039370079, 1043.14960629921) },
                { PageMediaSizeName.ISOA2, new PageRect(1587.40157480315, 2245.03937007874) },
                { PageMediaSizeName.JapanDoubleHagakiPostcard, new PageRect(755.905511811024, 559.370078740158) },
                { PageMediaSizeName.ISOA6, new PageRect(396.850393700787, 559.370078740158) },
                { PageMediaSizeName.JapanKaku2Envelope, new PageRect(907.086614173228, 1254.8031496063) },
                { PageMediaSizeName.JapanKaku3Envelope, new PageRect(816.377952755906, 1046.92913385827) },
                { PageMediaSizeName.JapanChou3Envelope, new PageRect(453.543307086614, 888.188976377953) },
                { PageMediaSizeName.JapanChou4Envelope, new PageRect(340.157480314961, 774.803149606299) },
                { PageMediaSizeName.NorthAmericaLetterRotated, new PageRect(1056.0, 816.0) },
                { PageMediaSizeName.ISOA3Rotated, new PageRect(1587.40157480315, 1122.51968503937) },
                { PageMediaSizeName.ISOA4Rotated, new PageRect(1122.51968503937, 793.700787401575) },
                { PageMediaSizeName.ISOA5Rotated, new PageRect(793.700787401575, 559.370078740158) },
                { PageMediaSizeName.JISB4Rotated, new PageRect(1375.74803149606, 971.338582677165) },
                { PageMediaSizeName.JISB5Rotated, new PageRect(971.338582677165, 687.874015748032) },
                { PageMediaSizeName.JapanHagakiPostcardRotated, new PageRect(559.370078740158, 377.952755905512) },
                { PageMediaSizeName.JapanDoubleHagakiPostcardRotated, new PageRect(559.370078740158, 755.905511811024) },
                { PageMediaSizeName.ISOA6Rotated, new PageRect(559.370078740158, 396.850393700787) },
                { PageMediaSizeName.JapanKaku2EnvelopeRotated, new PageRect(1254.8031496063, 907.086614173228) },
                { PageMediaSizeName.JapanKaku3EnvelopeRotated, new PageRect(1046.92913385827, 816.377952755906) },
                { PageMediaSizeName.JapanChou3EnvelopeRotated, new PageRect(888.188976377953, 453.543307086614) },
                { PageMediaSizeName.JapanChou4EnvelopeRotated, new PageRect(774.803149606299, 340.157480314961) },
                { PageMediaSizeName.JISB6, new PageRect(483.779527559055, 687.874015748032) },
                { PageMediaSizeName.JISB6Rotated, new PageRect(687.874015748032, 483.779527559055) },
                { PageMediaSizeName.JapanYou4Envelope, new PageRect(396.850393700787, 888.188976377953) },
                { PageMediaSizeName.JapanYou4EnvelopeRotated, new PageRect(888.188976377953, 396.850393700787) },
                { PageMediaSizeName.PRC1Envelope, new PageRect(385.511811023622, 623.622047244094) },
                { PageMediaSizeName.PRC3Envelope, new PageRect(472.44094488189, 665.196850393701) },
                { PageMediaSizeName.PRC4Envelope, new PageRect(415.748031496063, 786.141732283465) },
                { PageMediaSizeName.PRC5Envelope, new PageRect(415.748031496063, 831.496062992126) },
                { PageMediaSizeName.PRC6Envelope, new PageRect(453.543307086614, 869.291338582677) },
                { PageMediaSizeName.PRC7Envelope, new PageRect(604.724409448819, 869.291338582677) },
                { PageMediaSizeName.PRC8Envelope, new PageRect(453.543307086614, 1167.87401574803) },
                { PageMediaSizeName.PRC9Envelope, new PageRect(865.511811023622, 1224.56692913386) },
                { PageMediaSizeName.PRC10Envelope, new PageRect(1224.56692913386, 1731.02362204724) },
                { PageMediaSizeName.PRC1EnvelopeRotated, new PageRect(623.622047244094, 385.511811023622) },
                { PageMediaSizeName.PRC3EnvelopeRotated, new PageRect(665.196850393701, 472.44094488189) },
                { PageMediaSizeName.PRC4EnvelopeRotated, new PageRect(786.141732283465, 415.748031496063) },
                { PageMediaSizeName.PRC5EnvelopeRotated, new PageRect(831.496062992126, 415.748031496063) },
                { PageMediaSizeName.PRC6EnvelopeRotated, new PageRect(869.291338582677, 453.543307086614) },
                { PageMediaSizeName.PRC7EnvelopeRotated, new PageRect(869.291338582677, 604.724409448819) },
                { PageMediaSizeName.PRC8EnvelopeRotated, new PageRect(1167.87401574803, 453.543307086614) },
                { PageMediaSizeName.PRC9EnvelopeRotated, new PageRect(1224.56692913386, 865.511811023622) },
            });
        /// <summary>
        /// Builds source text in the same "{ PageMediaSizeName.X, new PageRect(w, h) }," shape as
        /// the PageSizes entries. The values come from the PageMediaSizeCapability of a local print
        /// queue, so the table can be regenerated from what a driver reports.
        /// </summary>
        public static void GeneratePageSizedictionary()
        {
            using var printServer = new LocalPrintServer();
            using var printQueues = printServer.GetPrintQueues();
            // Picks the first queue whose name contains "XPS"; the capabilities read on the next
            // line are that queue's.
            var printQueue = printQueues.FindItem(i => i.Name.Contains("XPS"));
            var mediaSize = printQueue.GetPrintCapabilities().PageMediaSizeCapability;
            var builder = new StringBuilder();
            // A fixed "." decimal separator keeps the numbers valid C# literals under cultures
            // that use a comma.
            var nfi = new System.Globalization.NumberFormatInfo() { NumberDecimalSeparator = "." };
            foreach (var item in mediaSize)
            {
                builder.Append("{ ");
                builder.Append(nameof(PageMediaSizeName));
                builder.Append('.');
                builder.Append(item.PageMediaSizeName);
                builder.Append(", new ");
                builder.Append(nameof(PageRect));
                builder.Append('(');
                // Width and Height are nullable on PageMediaSize; .Value reads them directly, so
                // an entry without a size throws here.
                builder.Append(item.Width.Value.ToString(nfi));
                builder.Append(", ");
                builder.Append(item.Height.Value.ToString(nfi));
                builder.Append(") },");
                builder.AppendLine();
            }
            string result = builder.ToString();
        }
        /// <summary>
        /// Opens the preview without blocking; the call returns as soon as the window is shown.
        /// </summary>
        public static void PreviewShow(this LSDocumentPaginator documentPaginator)
        {
            var pp = new PrintPreview(documentPaginator);
            pp.Show();
        }
        /// <summary>
        /// Blocks until the preview window closes and then returns true whatever the user did.
        /// loadedCallback, if given, runs once, on the window's first Loaded event.
        /// </summary>
        public static bool PreviewShowDialog(this LSDocumentPaginator documentPaginator, Action loadedCallback = null)
        {
            var pp = new PrintPreview(documentPaginator);
            if (loadedCallback != null)
            {
                // The handler and the action refer to each other. loadedContainer is declared
                // first so the handler lambda can capture it, and it is assigned afterwards so it
                // can unsubscribe that same handler before calling loadedCallback. This keeps the
                // callback from running again if Loaded fires a second time.
                Action loadedContainer = null;
                RoutedEventHandler loadedEventHandler = (s, e) => loadedContainer();
                loadedContainer = () => {
                    pp.Loaded -= loadedEventHandler;
                    loadedCallback();
                };
                pp.Loaded += loadedEventHandler;
            }
            pp.ShowDialog();
            return true;
        }
        /// <summary>
        /// Runs PreviewShowDialog on a new STA thread and returns a task that completes with its
        /// result, or faults with its exception, once the window closes. The caller's thread is not
        /// blocked.
        /// </summary>
        public static Task<bool> PreviewShowDialogAsync(this LSDocumentPaginator documentPaginator, Action loadedCallback = null)
        {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            // WPF windows need an STA thread with its own dispatcher. The modal dialog runs that
            // thread's message loop until the window closes.
            Thread thread = new Thread(delegate ()
            {
                try
                {
                    tcs.SetResult(documentPaginator.PreviewShowDialog(loadedCallback));
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
                finally
                {
                    // CurrentDispatcher here is the preview thread's own dispatcher. Shutting it
                    // down in finally releases it after both success and failure, so the thread
                    // can end.
                    System.Windows.Threading.Dispatcher.CurrentDispatcher.InvokeShutdown();
                }
            });
            // The apartment state must be set before Start; a window created on an MTA thread
            // throws.
            thread.SetApartmentState(ApartmentState.STA);
            // As a background thread, an open preview does not keep the process alive on exit.
            thread.IsBackground = true;
            // Spaces are stripped from the document name, so "Monthly Report" gives the thread
            // name "PrintPreviewThread_MonthlyReport".
            thread.Name = "PrintPreviewThread_" + documentPaginator.DocumentName.Replace(" ", "");
            thread.Start();
            return tcs.Task;
        }
        /// <summary>
        /// Writes the document to the named printer on the STA thread that made its pages. The task
        /// completes once the write returns. progresschanges gets the page number for fixed-page
        /// progress and -1 for every other progress level.
        /// </summary>
        public static Task PrintAsync(this LSDocumentPaginator documentPaginator, PrintServer printServer, string printer, PrintTicket ticket, Action<int> progresschanges = null)
        {
            // There is no non-generic TaskCompletionSource here, so the object variant is used and
            // completed with null.
            var tcs = new TaskCompletionSource<object>();
            void _InternalPrint()
            {
                #region events
                // Applied to every page visual before writing. It passes false for preview and the
                // ticket's media size and orientation, and falls back to the enum defaults where
                // the ticket leaves them null.
                void DocumentPaginator_GetPageVisual(Visual v)
                {
                    v.SetIsPreview(false);
                    v.SetPageMediaSize(ticket.PageMediaSize?.PageMediaSizeName ?? default(PageMediaSizeName));
                    v.SetPageOrientation(ticket.PageOrientation ?? default(PageOrientation));
                };
                // Whenever the writer asks for a ticket, it gets the same ticket that was passed
                // to PrintAsync.
                void DocumentPaginator_GetPrintTicket(object s, WritingPrintTicketRequiredEventArgs e) => e.CurrentPrintTicket = ticket;
                // Subscribed only when progresschanges is non-null, so this never calls a null
                // delegate.
                void DocumentPaginator_ProgressChanges(object s, WritingProgressChangedEventArgs e)
                    => progresschanges(e.WritingLevel == WritingProgressChangeLevel.FixedPageWritingProgress ? e.Number : -1);
                #endregion
                try
                {
                    // Must run before writing, so the pages the writer serializes already carry
                    // the ticket's size and orientation.
                    documentPaginator.WithEachVisual(DocumentPaginator_GetPageVisual);
                    // InternalPrintJobWriter supplies the writer for this printer and ticket. All
                    // subscribing, writing and unsubscribing happen inside the callback, while
                    // that writer is in use.
                    printServer.InternalPrintJobWriter(ticket, printer, (w) =>
                    {
                        // Both handlers are attached before Write, which raises its events during
                        // the write. They are detached afterwards so this writer no longer calls
                        // into them.
                        if (progresschanges != null)
                            w.WritingProgressChanged += DocumentPaginator_ProgressChanges;
                        w.WritingPrintTicketRequired += DocumentPaginator_GetPrintTicket;
                        w.Write(documentPaginator);
                        if (progresschanges != null)
                            w.WritingProgressChanged -= DocumentPaginator_ProgressChanges;
                        w.WritingPrintTicketRequired -= DocumentPaginator_GetPrintTicket;
                    });
                    // Reached only after Write has returned without an exception.
                    tcs.SetResult(null);
                }
                catch (Exception ex)
                {
                    // Any failure, from the page visuals, the writer or the write itself, faults
                    // the returned task instead of being thrown on the STA thread.
                    tcs.SetException(ex);
                }
            }
            // The writer and the page visuals are WPF objects with thread affinity: printing runs on
            // the STA thread that made the pages.
            TaskHelper.ExecuteInSTAThread(_InternalPrint);
            return tcs.Task;
        }
        /// <summary>
        /// Uses ContainsKey before the indexer, so an unknown name returns false with
        /// default(PageRect) and never throws KeyNotFoundException. For example, ISOA4 gives true
        /// and (793.70…, 1122.51…), while PRC10EnvelopeRotated, which is not in the table, gives
        /// false.
        /// </summary>
        public static bool TryGetPageMediaSize(PageMediaSizeName name, out PageRect rect)
        {
            if (!PageSizes.ContainsKey(name))
            {
                rect = default(PageRect);
                return false;
            }
            rect = PageSizes[name];
            return true;
        }
        /// <summary>
        /// Same lookup as the PageRect overload, but split into two values; a name not in the table
        /// yields 0.0 for both and false.
        /// </summary>
        public static bool TryGetPageMediaSize(PageMediaSizeName name, out double width, out double height)
        {
            if (!PageSizes.ContainsKey(name))
            {
                width = 0.0;
                height = 0.0;
                return false;
            }
            var rect = PageSizes[name];
            width = rect.Width;
            height = rect.Height;
            return true;
        }
    }
}
