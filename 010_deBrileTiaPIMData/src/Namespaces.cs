// A namespace that the settings import without using anything from it.
namespace de.BrileTia.PIM.DataExchange { internal static class NamespaceMarker { } }
