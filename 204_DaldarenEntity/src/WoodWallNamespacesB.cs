// Holders of more namespaces that part 204's opening assembly, junction, subassembly and custom component
// files import and that no part holds; no type of theirs is written yet (a type that the files use goes
// into its namespace when it is written). The marker has its own name so that other holders of the same
// namespace in this assembly don't clash with it.
namespace ServiceInterfaces { internal static class NamespaceMarkerB { } }
namespace Daldaren.Data.Linq { internal static class NamespaceMarkerB { } }
namespace Daldaren.Entity.Factory { internal static class NamespaceMarkerB { } }
namespace Daldaren.Global { internal static class NamespaceMarkerB { } }
namespace Daldaren.Members.Interfaces { internal static class NamespaceMarkerB { } }
namespace Daldaren.Ply { internal static class NamespaceMarkerB { } }
namespace Daldaren.ServiceInterfaces.Assemblies { internal static class NamespaceMarkerB { } }
namespace Daldaren.ServiceInterfaces.Engineering { internal static class NamespaceMarkerB { } }
namespace Daldaren.ServiceInterfaces.Entity.Wood { internal static class NamespaceMarkerB { } }
namespace Daldaren.ServiceInterfaces.Entity.WoodWall { internal static class NamespaceMarkerB { } }
namespace Daldaren.Shared.DisplayProperties.Wall.Blocking.Rim { internal static class NamespaceMarkerB { } }
namespace Daldaren.Shared.Openings { internal static class NamespaceMarkerB { } }
namespace Daldaren.Woodwall.Utilities.Framing { internal static class NamespaceMarkerB { } }
