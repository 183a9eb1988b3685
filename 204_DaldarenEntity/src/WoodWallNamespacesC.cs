// Holders of more namespaces that part 204's sheet zone, sheathing, member and truss detail files
// import and that no part holds (as src/WoodWallNamespaces.cs); none hides a type name
// those files use.
namespace Daldaren.Design { internal static class NamespaceMarker { } }
namespace Daldaren.Entity.MemberProblem { internal static class NamespaceMarker { } }
namespace Daldaren.Fabrication { internal static class NamespaceMarker { } }
namespace Daldaren.Fabrication.Interfaces { internal static class NamespaceMarker { } }
namespace Daldaren.MemberProblem { internal static class NamespaceMarker { } }
namespace Daldaren.Properties { internal static class NamespaceMarker { } }
namespace Daldaren.Properties.AutoSheetProperties { internal static class NamespaceMarker { } }
namespace Daldaren.Properties.CommonWall { internal static class NamespaceMarker { } }
namespace Daldaren.Properties.ComplexProperties { internal static class NamespaceMarker { } }
namespace Daldaren.Properties.Design { internal static class NamespaceMarker { } }
namespace Daldaren.Properties.FrameWallProperties { internal static class NamespaceMarker { } }
namespace Daldaren.Properties.Globalization { internal static class NamespaceMarker { } }
namespace Daldaren.Properties.MemberProperties { internal static class NamespaceMarker { } }
namespace Daldaren.Properties.ValueType { internal static class NamespaceMarker { } }
namespace Daldaren.Properties.Wood { internal static class NamespaceMarker { } }
namespace Daldaren.Properties.WoodWallProperties { internal static class NamespaceMarker { } }
namespace Daldaren.ServiceInterfaces.Attributes { internal static class NamespaceMarker { } }
namespace Daldaren.Shared.Geometry { internal static class NamespaceMarker { } }
namespace Daldaren.SheetZones { internal static class NamespaceMarker { } }
namespace Daldaren.Wall { internal static class NamespaceMarker { } }
namespace Daldaren.Wall.WallPanel { internal static class NamespaceMarker { } }
namespace LormeNix.Production.Enumerations { internal static class NamespaceMarker { } }
namespace Woodwall.Enums { internal static class NamespaceMarker { } }
