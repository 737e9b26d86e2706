/*
 * Stores the preview settings kept between uses: the print settings, whether to show as a preview,
 * and a zoom value. Merge lays a document's default settings over the stored ones.
 */
using de.BrileTia.Printing.Controls;
using System;

namespace de.BrileTia.Printing.Dialogs
{
    /// <summary>
    /// Data that have to be persistent
    /// </summary>
    [Serializable]
    public class PersistentPrintPreviewSettings
    {
        public PrintPreviewSettings PrintSettings { get; set; } = new PrintPreviewSettings();
        public bool ShowAsPreview { get; set; }
        public double Zoom { get; set; }
        /// <summary>
        /// Copies only the values the defaults actually set: CopyCount only when above zero, the
        /// other three only when non-null. A null argument leaves everything unchanged. For
        /// example, stored CopyCount 3 and a default of 0 keeps 3.
        /// </summary>
        internal void Merge(PrintPreviewSettings defaultTicketSettings)
        {
            if (defaultTicketSettings == null) return;
            if (defaultTicketSettings.CopyCount > 0)
                this.PrintSettings.CopyCount = defaultTicketSettings.CopyCount;
            if (defaultTicketSettings.Orientation != null)
                this.PrintSettings.Orientation = defaultTicketSettings.Orientation;
            if (defaultTicketSettings.PageMediaSizeName != null)
                this.PrintSettings.PageMediaSizeName = defaultTicketSettings.PageMediaSizeName;
            if (defaultTicketSettings.SelectedPrinterName != null)
                this.PrintSettings.SelectedPrinterName = defaultTicketSettings.SelectedPrinterName;
        }
    }
}
