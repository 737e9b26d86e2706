// Namespaces that the suite's files import without using anything from them.
namespace de.BrileTia.Core.Day { internal static class NamespaceMarker { } }
namespace de.BrileTia.Core.Log { internal static class NamespaceMarker { } }
namespace de.BrileTia.Core.LSNet.Web { internal static class NamespaceMarker { } }
namespace de.BrileTia.Core.Utility { internal static class NamespaceMarker { } }
namespace de.BrileTia.Core.Collections { internal static class NamespaceMarker { } }
namespace de.BrileTia.Core.Encryption { internal static class NamespaceMarker { } }
namespace de.BrileTia.Core.Xml { internal static class NamespaceMarker { } }
namespace de.BrileTia.Core.Utils { internal static class NamespaceMarker { } }
namespace de.BrileTia.Core.Collection { internal static class NamespaceMarker { } }
namespace de.BrileTia.Core.Attribute { internal static class NamespaceMarker { } }
