// Namespaces that part 020's FileCommandHandler.2 imports and of which it uses no type: one empty
// holder each makes the namespace exist; a type of theirs goes here when a caller uses it.
namespace DaldaRen.UI.WPF.Nimbus { internal static class NamespaceMarker { } }
namespace DaldaRen.UI.WPF.Nimbus.Panels { internal static class NamespaceMarker { } }
namespace DaldaRen.UI.WPF.Nimbus.Panels.Structures { internal static class NamespaceMarker { } }
namespace DaldaRen.UI.WPF.Nimbus.Structures { internal static class NamespaceMarker { } }
namespace DaldaRen.UI.WPF.Nimbus.UI { internal static class NamespaceMarker { } }
