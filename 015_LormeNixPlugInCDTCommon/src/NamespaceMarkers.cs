// Namespaces that the part's files import and whose types they do not use; no part holds them.
namespace Daldaren.Utilities.Geometry.TypeSafeEnums { internal static class NamespaceMarker { } }
namespace Daldaren.Utilities.Utility { internal static class NamespaceMarker { } }
namespace DELIUtilities { internal static class NamespaceMarker { } }
namespace LormeNix.PlugIn.Report { internal static class NamespaceMarker { } }
namespace LormeNix.PlugIn.Utilities { internal static class NamespaceMarker { } }
namespace LormeNix.PlugIn.Utils { internal static class NamespaceMarker { } }
namespace Utilities { internal static class NamespaceMarker { } }
