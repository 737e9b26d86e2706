/*
 * Holds print preview choices for serialization; XML writes copy count and printer name as
 * attributes, and the nullable orientation and media size as elements.
 */
using System;
using System.Printing;
using System.Xml.Serialization;

namespace de.BrileTia.Printing.Controls
{
    [Serializable]
    public class PrintPreviewSettings
    {
        [XmlAttribute]
        public int CopyCount { get; set; }

        public PageOrientation? Orientation { get; set; }

        public PageMediaSizeName? PageMediaSizeName { get; set; }

        [XmlAttribute]
        public string SelectedPrinterName { get; set; }
    }
}
