/*
 * Holds the preview state that is kept between uses: the print settings, the preview flag and the
 * zoom. Merge lets a document's default settings override only the values those defaults actually
 * specify.
 */
using de.BrileTia.Printing.Controls;
using System;

namespace de.BrileTia.Printing.Dialogs
{
    [Serializable]
    public class PersistentPrintPreviewSettings
    {
        public PrintPreviewSettings PrintSettings { get; set; } = new PrintPreviewSettings();

        public bool ShowAsPreview { get; set; }
        public double Zoom { get; set; }

        /// <summary>
        /// Fields left unset in the argument keep their stored value. CopyCount is copied only when
        /// above zero, orientation and media size only when they have a value, and the printer name
        /// only when it is non-null. A null argument changes nothing.
        /// </summary>
        internal void Merge(PrintPreviewSettings defaultTicketSettings)
        {
            if (defaultTicketSettings == null) { return; }

            if (defaultTicketSettings.CopyCount > 0)
            {
                PrintSettings.CopyCount = defaultTicketSettings.CopyCount;
            }
            if (defaultTicketSettings.Orientation.HasValue)
            {
                PrintSettings.Orientation = defaultTicketSettings.Orientation;
            }
            if (defaultTicketSettings.PageMediaSizeName.HasValue)
            {
                PrintSettings.PageMediaSizeName = defaultTicketSettings.PageMediaSizeName;
            }
            if (defaultTicketSettings.SelectedPrinterName != null)
            {
                PrintSettings.SelectedPrinterName = defaultTicketSettings.SelectedPrinterName;
            }
        }
    }
}
