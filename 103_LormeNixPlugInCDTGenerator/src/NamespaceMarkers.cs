// Namespaces that the part's files import and whose types they do not use; no part holds them.
namespace Daldaren.ObjectComponent { internal static class NamespaceMarker { } }
namespace Daldaren.Panel.Model { internal static class NamespaceMarker { } }
namespace Daldaren.CMDCore.PlugIn.Session { internal static class NamespaceMarker { } }
namespace LormeNix.SessionObjects.Properties { internal static class NamespaceMarker { } }
namespace PanelSelector { internal static class NamespaceMarker { } }
namespace LormeNix.Plugin.Utilities.Calculator { internal static class NamespaceMarker { } }
namespace Daldaren.SystemManagement { internal static class NamespaceMarker { } }
namespace Daldaren.FramingInterface.Walls { internal static class NamespaceMarker { } }
namespace Daldaren.FramingInterface.Panel { internal static class NamespaceMarker { } }
namespace LormeNix.Shared.Plugin.Utilities { internal static class NamespaceMarker { } }
namespace LormeNix.PlugIn.PanelExportShared.Options { internal static class NamespaceMarker { } }
namespace LormeNix.Infrastructure.Core.Logging { internal static class NamespaceMarker { } }
namespace LormeNix.Infrastructure.Entity.CommonWallObjects { internal static class NamespaceMarker { } }
namespace Daldaren.Infrastructue.Validation { internal static class NamespaceMarker { } }
namespace Daldaren.PlugIn.EntityPaths { internal static class NamespaceMarker { } }
namespace Daldaren.Properties.WoodWall.Entity { internal static class NamespaceMarker { } }
// StatusForm.SheathingAndFasteners.cs names these classes in using aliases (and imports their namespaces) and calls
// nothing of them.
namespace Daldaren.FramingInterface { internal static class EntityWoodWall { } }
namespace Daldaren.CommonWallUtilities { internal static class EntityCommonWallUtilities { } }
namespace LormeNix.Plugin.Class { internal static class The { } }
