// Holders of namespaces that the holdown (197's Holdown.cs) and the bottom plate packer import and
// that no part holds; the files use none of their types.
namespace Daldaren.Gui.FamilyManagement { internal static class NamespaceMarker { } }
namespace Daldaren.ProUtility { internal static class NamespaceMarker { } }
namespace Daldaren.Options { internal static class NamespaceMarker { } }
namespace Daldaren.Shared.Utility { internal static class NamespaceMarker { } }
