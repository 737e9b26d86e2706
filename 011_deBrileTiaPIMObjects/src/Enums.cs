namespace de.BrileTia.PIM.Objects
{
    /// <summary>Category of a supplier contact, stored as its number.</summary>
    public enum Kontaktkategorie
    {
    }

    /// <summary>Kind of a transfer, stored as its number.</summary>
    public enum TransferType
    {
    }
}

namespace de.BrileTia.PIM.Objects.Anreicherung
{
    /// <summary>Outcome of an enrichment for one variation, stored as its number.</summary>
    [System.Flags]
    public enum AnreicherungResultFlags
    {
        None = 0
    }
}

// Namespaces that the files import without using anything from them.
namespace de.BrileTia.PIM.LockObjecs { internal static class NamespaceMarker { } }
namespace de.BrileTia.PIM.Objects.FormHelpers { internal static class NamespaceMarker { } }
