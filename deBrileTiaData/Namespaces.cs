// Namespaces that the suite's files import without using anything from them.
namespace de.BrileTia.Data.Entities { internal static class NamespaceMarker { } }

namespace de.BrileTia.Infoman.DBA
{
    /// <summary>
    /// Kinds of features (Merkmale). The core kinds stay below 12, the size of the PIM's map by kind.
    /// </summary>
    public enum MERKMALTYPE
    {
        Serie = 1,
        Hauptgruppe = 2,
        Artikelgruppe = 3,
        Label = 4,
        Material = 5,
        Color = 6,
        Size = 7,
        Saison = 8,
        Aufzählung = 12,
        Einheitenliste = 13,
        Langtext = 14,
        Merkmal = 15,
        Textfeld = 16,
        Zahlenfeld = 17,
        Wahrheitswert = 18
    }
}
