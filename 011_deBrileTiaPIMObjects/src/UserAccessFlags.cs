/*
 * Defines user rights as single bits in a long-based flags enum, each with an LSDescription text.
 * Several rights are combined into one value with bitwise OR.
 */
using de.BrileTia.Core;
using System;

namespace de.BrileTia.PIM.Objects
{
    [Flags]
    public enum UserAccessFlags : long
    {
        /// <summary>
        /// Bits start at 2, so 1 has no name here, and 0 holds no rights. Example: EditBenutzer |
        /// EditMerkmale = 32 + 64 = 96; test one right with (flags &amp; EditMerkmale) != 0.
        /// </summary>
        [LSDescription("Merkmaltypen bearbeiten")]
        EditMerkmalTypen = 2,
        [LSDescription("Lieferanten bearbeiten")]
        EditLieferanten = 4,
        [LSDescription("Länder bearbeiten")]
        EditLaender = 8,
        [LSDescription("Dokumnettypen bearbeiten")]
        EditDocumentTypes = 16,
        [LSDescription("Benutzer bearbeiten")]
        EditBenutzer = 32,
        [LSDescription("Merkmale bearbeiten")]
        EditMerkmale = 64,
        [LSDescription("Query Monitor")]
        QueryMonitor = 128,
        [LSDescription("Serienfunktionen")]
        SeriesFeatures = 256,
        [LSDescription("Liferantenfarbe zu Farbe")]
        SupplierColorToColor = 512,
        [LSDescription("SKU Generator")]
        SKUGenerator = 1024,
        [LSDescription("Leere Produlte löschen")]
        DeleteEmptyProducts = 2048,
        [LSDescription("Auto Merge")]
        AutoMerge = 4096,
        [LSDescription("Doppelte SKUs")]
        DouplicateSKU = 8192,
        [LSDescription("Doppelte EANs")]
        DouplicateEAN = 16384,
        [LSDescription("Beschreibungsgenerator")]
        DescriptionGenerator = 32768,
        [LSDescription("String Editor")]
        StringEditor = 65536,
        [LSDescription("Bilder herunterladen")]
        DownloadImages = 131072,
        [LSDescription("Artikel und Variationen löschen")]
        DeleteItemsAndVariations = 262144,
        /// <summary>
        /// The highest bit is 524288 (2^19). A new right needs the next unused power of two,
        /// 1048576, so it does not overlap existing bits.
        /// </summary>
        [LSDescription("Anreicherungen anzeigen")]
        EditAnreicherung = 524288
    }
}
