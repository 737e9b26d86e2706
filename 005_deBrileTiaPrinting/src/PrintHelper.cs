/*
 * Gathers static printing helpers for LSDocumentPaginator. They are a fixed table of page sizes
 * per PageMediaSizeName with lookup methods, a routine that builds the table's source text from an
 * installed queue, and extension methods that open a PrintPreview window or send the document to a
 * printer. The table is built once in the static constructor and exposed read-only. PrintAsync
 * first prepares every page visual for real output from the print ticket, then streams the
 * paginator through an XpsDocumentWriter while updating progress. The async variants hand their
 * work to TaskHelper.ExecuteInSTAThread, because WPF windows and visuals need an STA thread.
 */
using System;
using System.Collections.Generic;
using System.IO.Packaging;
using System.Linq;
using System.Printing;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents.Serialization;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using de.BrileTia.Core;
using de.BrileTia.Core.Threading;
using de.BrileTia.Printing.Controls;
using de.BrileTia.Printing.Dialogs;

namespace de.BrileTia.Printing
{
    public static class PrintHelper
    {
        /// <summary>
        /// Initialized to an empty string, so readers see a non-null value until something assigns
        /// null.
        /// </summary>
        public static string ConstantValueBindingCategorie
        {
            get;
            set;
        } = string.Empty;

        /// <summary>
        /// Width and height per media name, in the units WPF's PageMediaSize reports, which are
        /// 1/96 inch. For example, NorthAmericaLetter is 816 / 96 = 8.5 by 1056 / 96 = 11 inches.
        /// The ReadOnlyDictionary wrapper stops callers from adding or replacing entries. The inner
        /// Dictionary is only reachable inside the static constructor.
        /// </summary>
        public static readonly System.Collections.ObjectModel.ReadOnlyDictionary<
            PageMediaSizeName,
            PageRect
        > PageSizes;

        /// <summary>
        /// Runs once, before the first use of any PrintHelper member, so PageSizes is filled before
        /// any lookup can happen.
        /// </summary>
        static PrintHelper()
        {
            // Rotated entries mostly carry the unrotated size with width and height swapped. For
            // example, ISOA4 is 793.70 × 1122.52 and ISOA4Rotated is 1122.52 × 793.70. Several
            // names share one size: NorthAmericaTabloid and NorthAmerica11x17 are both 1056 ×
            // 1632. A repeated key would make the collection initializer throw and the static
            // constructor fail, so each name may appear only once.
            var pageSizes = new System.Collections.Generic.Dictionary<PageMediaSizeName, PageRect>()
            {
                {
                    PageMediaSizeName.NorthAmericaLetter,
                    new PageRect( 816.000000, 1056.000000 )
                },
                {
                    PageMediaSizeName.NorthAmericaTabloid,
                    new PageRect( 1056.000000, 1632.000000 )
                },
                {
                    PageMediaSizeName.NorthAmericaLegal,
                    new PageRect( 816.000000, 1344.000000 )
                },
                {
                    PageMediaSizeName.NorthAmericaStatement,
                    new PageRect( 528.000000, 816.000000 )
                },
                {
                    PageMediaSizeName.NorthAmericaExecutive,
                    new PageRect( 696.000000, 1008.000000 )
                },
                {
                    PageMediaSizeName.ISOA3,
                    new PageRect( 1122.51968503937, 1587.40157480315 )
                },
                {
                    PageMediaSizeName.ISOA4,
                    new PageRect( 793.700787401575, 1122.51968503937 )
                },
                {
                    PageMediaSizeName.ISOA5,
                    new PageRect( 559.370078740158, 793.700787401575 )
                },
                {
                    PageMediaSizeName.JISB4,
                    new PageRect( 971.338582677165, 1375.74803149606 )
                },
                {
                    PageMediaSizeName.JISB5,
                    new PageRect( 687.874015748032, 971.338582677165 )
                },
                {
                    PageMediaSizeName.OtherMetricFolio,
                    new PageRect( 816.000000, 1248.000000 )
                },
                {
                    PageMediaSizeName.NorthAmericaQuarto,
                    new PageRect( 812.59842519685, 1039.37007874016 )
                },
                {
                    PageMediaSizeName.NorthAmerica10x14,
                    new PageRect( 960.000000, 1344.000000 )
                },
                {
                    PageMediaSizeName.NorthAmerica11x17,
                    new PageRect( 1056.000000, 1632.000000 )
                },
                {
                    PageMediaSizeName.NorthAmericaNote,
                    new PageRect( 816.000000, 1056.000000 )
                },
                {
                    PageMediaSizeName.NorthAmericaNumber9Envelope,
                    new PageRect( 372.000000, 852.000000 )
                },
                {
                    PageMediaSizeName.NorthAmericaNumber10Envelope,
                    new PageRect( 396.000000, 912.000000 )
                },
                {
                    PageMediaSizeName.NorthAmericaNumber11Envelope,
                    new PageRect( 432.000000, 996.000000 )
                },
                {
                    PageMediaSizeName.NorthAmericaNumber12Envelope,
                    new PageRect( 456.000000, 1056.000000 )
                },
                {
                    PageMediaSizeName.NorthAmericaNumber14Envelope,
                    new PageRect( 480.000000, 1104.000000 )
                },
                {
                    PageMediaSizeName.NorthAmericaCSheet,
                    new PageRect( 1632.000000, 2112.000000 )
                },
                {
                    PageMediaSizeName.NorthAmericaDSheet,
                    new PageRect( 2112.000000, 3264.000000 )
                },
                {
                    PageMediaSizeName.NorthAmericaESheet,
                    new PageRect( 3264.000000, 4224.000000 )
                },
                {
                    PageMediaSizeName.ISODLEnvelope,
                    new PageRect( 415.748031496063, 831.496062992126 )
                },
                {
                    PageMediaSizeName.ISOC5Envelope,
                    new PageRect( 612.283464566929, 865.511811023622 )
                },
                {
                    PageMediaSizeName.ISOC3Envelope,
                    new PageRect( 1224.56692913386, 1731.02362204724 )
                },
                {
                    PageMediaSizeName.ISOC4Envelope,
                    new PageRect( 865.511811023622, 1224.56692913386 )
                },
                {
                    PageMediaSizeName.ISOC6Envelope,
                    new PageRect( 430.866141732284, 612.283464566929 )
                },
                {
                    PageMediaSizeName.ISOC6C5Envelope,
                    new PageRect( 430.866141732284, 865.511811023622 )
                },
                {
                    PageMediaSizeName.ISOB4Envelope,
                    new PageRect( 944.88188976378, 1334.17322834646 )
                },
                {
                    PageMediaSizeName.ISOB5Envelope,
                    new PageRect( 665.196850393701, 944.88188976378 )
                },
                {
                    PageMediaSizeName.OtherMetricItalianEnvelope,
                    new PageRect( 415.748031496063, 869.291338582677 )
                },
                {
                    PageMediaSizeName.NorthAmericaMonarchEnvelope,
                    new PageRect( 372.000000, 720.000000 )
                },
                {
                    PageMediaSizeName.NorthAmericaPersonalEnvelope,
                    new PageRect( 348.000000, 624.000000 )
                },
                {
                    PageMediaSizeName.NorthAmericaGermanStandardFanfold,
                    new PageRect( 816.000000, 1152.000000 )
                },
                {
                    PageMediaSizeName.NorthAmericaGermanLegalFanfold,
                    new PageRect( 816.000000, 1248.000000 )
                },
                {
                    PageMediaSizeName.ISOB4,
                    new PageRect( 944.88188976378, 1334.17322834646 )
                },
                {
                    PageMediaSizeName.JapanHagakiPostcard,
                    new PageRect( 377.952755905512, 559.370078740158 )
                },
                {
                    PageMediaSizeName.NorthAmerica9x11,
                    new PageRect( 864.000000, 1056.000000 )
                },
                {
                    PageMediaSizeName.NorthAmerica10x11,
                    new PageRect( 960.000000, 1056.000000 )
                },
                {
                    PageMediaSizeName.OtherMetricInviteEnvelope,
                    new PageRect( 831.496062992126, 831.496062992126 )
                },
                {
                    PageMediaSizeName.NorthAmericaLetterExtra,
                    new PageRect( 912.000000, 1152.000000 )
                },
                {
                    PageMediaSizeName.NorthAmericaLegalExtra,
                    new PageRect( 912.000000, 1440.000000 )
                },
                {
                    PageMediaSizeName.ISOA4Extra,
                    new PageRect( 889.920000, 1218.240000 )
                },
                {
                    PageMediaSizeName.NorthAmericaSuperA,
                    new PageRect( 857.952755905512, 1345.51181102362 )
                },
                {
                    PageMediaSizeName.NorthAmericaSuperB,
                    new PageRect( 1152.75590551181, 1840.62992125984 )
                },
                {
                    PageMediaSizeName.NorthAmericaLetterPlus,
                    new PageRect( 816.000000, 1218.240000 )
                },
                {
                    PageMediaSizeName.OtherMetricA4Plus,
                    new PageRect( 793.700787401575, 1247.24409448819 )
                },
                {
                    PageMediaSizeName.ISOA3Extra,
                    new PageRect( 1217.00787401575, 1681.88976377953 )
                },
                {
                    PageMediaSizeName.ISOA5Extra,
                    new PageRect( 657.637795275591, 888.188976377953 )
                },
                {
                    PageMediaSizeName.ISOB5Extra,
                    new PageRect( 759.685039370079, 1043.14960629921 )
                },
                {
                    PageMediaSizeName.ISOA2,
                    new PageRect( 1587.40157480315, 2245.03937007874 )
                },
                {
                    PageMediaSizeName.JapanDoubleHagakiPostcard,
                    new PageRect( 755.905511811024, 559.370078740158 )
                },
                {
                    PageMediaSizeName.ISOA6,
                    new PageRect( 396.850393700787, 559.370078740158 )
                },
                {
                    PageMediaSizeName.JapanKaku2Envelope,
                    new PageRect( 907.086614173228, 1254.8031496063 )
                },
                {
                    PageMediaSizeName.JapanKaku3Envelope,
                    new PageRect( 816.377952755906, 1046.92913385827 )
                },
                {
                    PageMediaSizeName.JapanChou3Envelope,
                    new PageRect( 453.543307086614, 888.188976377953 )
                },
                {
                    PageMediaSizeName.JapanChou4Envelope,
                    new PageRect( 340.157480314961, 774.803149606299 )
                },
                {
                    PageMediaSizeName.NorthAmericaLetterRotated,
                    new PageRect( 1056.000000, 816.000000 )
                },
                {
                    PageMediaSizeName.ISOA3Rotated,
                    new PageRect( 1587.40157480315, 1122.51968503937 )
                },
                {
                    PageMediaSizeName.ISOA4Rotated,
                    new PageRect( 1122.51968503937, 793.700787401575 )
                },
                {
                    PageMediaSizeName.ISOA5Rotated,
                    new PageRect( 793.700787401575, 559.370078740158 )
                },
                {
                    PageMediaSizeName.JISB4Rotated,
                    new PageRect( 1375.74803149606, 971.338582677165 )
                },
                {
                    PageMediaSizeName.JISB5Rotated,
                    new PageRect( 971.338582677165, 687.874015748032 )
                },
                {
                    PageMediaSizeName.JapanHagakiPostcardRotated,
                    new PageRect( 559.370078740158, 377.952755905512 )
                },
                {
                    PageMediaSizeName.JapanDoubleHagakiPostcardRotated,
                    new PageRect( 559.370078740158, 755.905511811024 )
                },
                {
                    PageMediaSizeName.ISOA6Rotated,
                    new PageRect( 559.370078740158, 396.850393700787 )
                },
                {
                    PageMediaSizeName.JapanKaku2EnvelopeRotated,
                    new PageRect( 1254.8031496063, 907.086614173228 )
                },
                {
                    PageMediaSizeName.JapanKaku3EnvelopeRotated,
                    new PageRect( 1046.92913385827, 816.377952755906 )
                },
                {
                    PageMediaSizeName.JapanChou3EnvelopeRotated,
                    new PageRect( 888.188976377953, 453.543307086614 )
                },
                {
                    PageMediaSizeName.JapanChou4EnvelopeRotated,
                    new PageRect( 774.803149606299, 340.157480314961 )
                },
                {
                    PageMediaSizeName.JISB6,
                    new PageRect( 483.779527559055, 687.874015748032 )
                },
                {
                    PageMediaSizeName.JISB6Rotated,
                    new PageRect( 687.874015748032, 483.779527559055 )
                },
                {
                    PageMediaSizeName.JapanYou4Envelope,
                    new PageRect( 396.850393700787, 888.188976377953 )
                },
                {
                    PageMediaSizeName.JapanYou4EnvelopeRotated,
                    new PageRect( 888.188976377953, 396.850393700787 )
                },
                {
                    PageMediaSizeName.PRC1Envelope,
                    new PageRect( 385.511811023622, 623.622047244094 )
                },
                {
                    PageMediaSizeName.PRC3Envelope,
                    new PageRect( 472.44094488189, 665.196850393701 )
                },
                {
                    PageMediaSizeName.PRC4Envelope,
                    new PageRect( 415.748031496063, 786.141732283465 )
                },
                {
                    PageMediaSizeName.PRC5Envelope,
                    new PageRect( 415.748031496063, 831.496062992126 )
                },
                {
                    PageMediaSizeName.PRC6Envelope,
                    new PageRect( 453.543307086614, 869.291338582677 )
                },
                {
                    PageMediaSizeName.PRC7Envelope,
                    new PageRect( 604.724409448819, 869.291338582677 )
                },
                {
                    PageMediaSizeName.PRC8Envelope,
                    new PageRect( 453.543307086614, 1167.87401574803 )
                },
                {
                    PageMediaSizeName.PRC9Envelope,
                    new PageRect( 865.511811023622, 1224.56692913386 )
                },
                {
                    PageMediaSizeName.PRC10Envelope,
                    new PageRect( 1224.56692913386, 1731.02362204724 )
                },
                {
                    PageMediaSizeName.PRC1EnvelopeRotated,
                    new PageRect( 623.622047244094, 385.511811023622 )
                },
                {
                    PageMediaSizeName.PRC3EnvelopeRotated,
                    new PageRect( 665.196850393701, 472.44094488189 )
                },
                {
                    PageMediaSizeName.PRC4EnvelopeRotated,
                    new PageRect( 786.141732283465, 415.748031496063 )
                },
                {
                    PageMediaSizeName.PRC5EnvelopeRotated,
                    new PageRect( 831.496062992126, 415.748031496063 )
                },
                {
                    PageMediaSizeName.PRC6EnvelopeRotated,
                    new PageRect( 869.291338582677, 453.543307086614 )
                },
                {
                    PageMediaSizeName.PRC7EnvelopeRotated,
                    new PageRect( 869.291338582677, 604.724409448819 )
                },
                {
                    PageMediaSizeName.PRC8EnvelopeRotated,
                    new PageRect( 1167.87401574803, 453.543307086614 )
                },
                {
                    PageMediaSizeName.PRC9EnvelopeRotated,
                    new PageRect( 1224.56692913386, 865.511811023622 )
                },
            };

            // Any PageMediaSizeName not listed above has no entry, and the TryGetPageMediaSize
            // overloads report that by returning false.
            PageSizes = new System.Collections.ObjectModel.ReadOnlyDictionary<PageMediaSizeName, PageRect>(pageSizes);
        }

        /// <summary>
        /// Builds C# text in the same entry form as the table above, one line per media size
        /// reported by a local print queue. Numbers are written exactly as the capabilities give
        /// them.
        /// </summary>
        public static void GeneratePageSizeDictionary()
        {
            // The server and the queue collection are both disposed when the method returns,
            // through the using declarations.
            using var server = new System.Printing.LocalPrintServer();
            using var queues = server.GetPrintQueues();

            // Looks for a queue whose name contains "XPS". string.Contains(string) compares
            // ordinally, so the match is case-sensitive.
            var queue = queues.FindItem(i => i.Name.Contains("XPS"));
            // Collects all entry lines in one buffer instead of concatenating strings inside the
            // loop.
            var builder = new StringBuilder();

            // A fixed "." decimal separator keeps the emitted numbers valid C# literals on
            // machines whose culture uses a comma.
            var numberFormat = new System.Globalization.NumberFormatInfo() { NumberDecimalSeparator = "." };

            // PageMediaSizeCapability lists the media sizes this queue supports. Each one becomes
            // one table line.
            foreach (var element in queue.GetPrintCapabilities().PageMediaSizeCapability)
            {
                // Each iteration appends a line such as { PageMediaSizeName.ISOA4, new
                // PageRect(793.700787401575, 1122.51968503937) },. The trailing comma lets
                // consecutive lines be pasted straight into a collection initializer.
                builder.Append("{ ");
                builder.Append(nameof(PageMediaSizeName));
                builder.Append('.');
                // Appending the enum value writes its member name, which makes the text compile as
                // a reference to that member.
                builder.Append(element.PageMediaSizeName);
                builder.Append(", new ");
                builder.Append(nameof(PageRect));
                builder.Append('(');
                // Width and Height are nullable values read through .Value and formatted with the
                // invariant-style separator set above.
                builder.Append(element.Width.Value.ToString(numberFormat));
                builder.Append(", ");
                builder.Append(element.Height.Value.ToString(numberFormat));
                builder.Append(") },");
                builder.AppendLine();
            }

            var source = builder.ToString();
        }


        /// <summary>
        /// Opens the preview without blocking. Show returns at once and leaves the window open.
        /// </summary>
        public static void PreviewShow(this LSDocumentPaginator documentPaginator)
        {
            var preview = new PrintPreview(documentPaginator);
            preview.Show();
        }

        /// <summary>
        /// Opens the preview modally, and ShowDialog blocks until the window closes. The optional
        /// callback runs on the window's first Loaded event and at most once.
        /// </summary>
        public static void PreviewShowDialog(
            this LSDocumentPaginator documentPaginator,
            Action loadedCallback = null
        )
        {
            // A new PrintPreview is created on every call, so each dialog gets its own window over
            // the same paginator.
            var preview = new PrintPreview(documentPaginator);
            if (loadedCallback != null)
            {
                // The handler has to unsubscribe itself, but a lambda cannot name the delegate it
                // is being assigned to. So loadedContainer is declared as null first and filled in
                // below. Loaded can only fire inside ShowDialog, and by then loadedContainer has
                // been assigned.
                Action loadedContainer = null;
                // This is the delegate that is both attached to and detached from Loaded.
                // Detaching it needs this exact instance.
                RoutedEventHandler loadedEventHandler = (s, e) => loadedContainer();
                loadedContainer = () =>
                {
                    // Detaching before invoking keeps the callback from running again if the
                    // window raises Loaded a second time.
                    preview.Loaded -= loadedEventHandler;
                    loadedCallback();
                };

                // Subscribed before ShowDialog, because ShowDialog does not return until the
                // window closes and a later subscription would miss Loaded.
                preview.Loaded += loadedEventHandler;
            }

            preview.ShowDialog();
        }

        /// <summary>
        /// Runs the modal preview through TaskHelper.ExecuteInSTAThread and returns that Task. The
        /// loadedCallback therefore executes on that thread rather than on the caller's.
        /// </summary>
        public static Task PreviewShowDialogAsync(
            this LSDocumentPaginator documentPaginator,
            Action loadedCallback = null
        ) => TaskHelper.ExecuteInSTAThread(() =>
            {
                documentPaginator.PreviewShowDialog(loadedCallback);
            }
        );

        /// <summary>
        /// Prints the paginator to the queue named printer on printServer. A null ticket falls back
        /// to the queue's UserPrintTicket. progress is dereferenced in the progress handler without
        /// a null test, so callers must pass an instance.
        /// </summary>
        public static Task PrintAsync(
            this LSDocumentPaginator documentPaginator,
            PrintServer printServer,
            string printer,
            PrintTicket ticket,
            IProgress progress
        ) => TaskHelper.ExecuteInSTAThread(() =>
            {
                // The queue is disposed when the lambda ends, which is after the synchronous Write
                // below has finished.
                using var printQueue = printServer.GetPrintQueue(printer);
                // The fallback replaces the captured parameter, so the visuals, the ticket-request
                // handler and Write all see the same ticket.
                if (ticket == null)
                {
                    ticket = printQueue.UserPrintTicket;
                }

                // Before writing, each visual leaves preview mode and receives the ticket's media
                // size and orientation, so the pages lay out for the actual paper.
                documentPaginator.WithEachVisual(v =>
                {
                    PrintUIHelper.SetIsPreview(v, false);
                    // If the ticket has no PageMediaSize, or that size has no name, the enum's
                    // default value is passed.
                    PrintUIHelper.SetPageMediaSize(v, ticket.PageMediaSize?.PageMediaSizeName ?? default(PageMediaSizeName));
                    // A ticket without an orientation passes PageOrientation.Unknown instead of
                    // null.
                    PrintUIHelper.SetPageOrientation(v, ticket.PageOrientation ?? PageOrientation.Unknown);
                });

                // The writer is bound to printQueue, so Write sends the job to that printer.
                var writer = PrintQueue.CreateXpsDocumentWriter(printQueue);
                // Every ticket request at every level is answered with the same ticket, so the
                // job, the document and the pages all use the one chosen above.
                writer.WritingPrintTicketRequired += (s, e) =>
                {
                    e.CurrentPrintTicket = ticket;
                };
                // Only per-page events carry a usable count. Every other writing level turns the
                // progress display into an indeterminate state.
                writer.WritingProgressChanged += (s, e) =>
                {
                    if (e.WritingLevel == WritingProgressChangeLevel.FixedPageWritingProgress)
                    {
                        progress.IsIndeterminate = false;
                        // e.Number is the number written so far at this level, so after the third
                        // fixed page the value becomes 3.
                        progress.Value = e.Number;
                    }
                    else
                    {
                        progress.IsIndeterminate = true;
                    }
                };

                // Write is the synchronous overload, so the returned task completes only after the
                // whole paginator has been written to the queue.
                writer.Write(documentPaginator, ticket);
            });

        /// <summary>
        /// Returns false with a default PageRect when the name has no entry in PageSizes. Otherwise
        /// it returns the stored rectangle and true.
        /// </summary>
        public static bool TryGetPageMediaSize(PageMediaSizeName name, out PageRect rect)
        {
            // Checking ContainsKey first avoids the KeyNotFoundException the indexer would throw
            // for an unlisted name.
            if (!PageSizes.ContainsKey(name))
            {
                rect = default(PageRect);
                return false;
            }
            else
            {
                rect = PageSizes[name];
                return true;
            }
        }

        /// <summary>
        /// Same lookup as the PageRect overload, split into width and height. A missing name yields
        /// 0 and 0 with false. ISOA4 yields 793.70 and 1122.52 with true.
        /// </summary>
        public static bool TryGetPageMediaSize(PageMediaSizeName name, out double width, out double height)
        {
            if (!PageSizes.ContainsKey(name))
            {
                width = 0;
                height = 0;
                return false;
            }
            else
            {
                var size = PageSizes[name];
                width = size.Width;
                height = size.Height;
                return true;
            }
        }
    }
}
