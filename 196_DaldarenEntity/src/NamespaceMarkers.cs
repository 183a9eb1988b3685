// Namespaces part 196's files import and call no type of, which no part holds: one empty class each.
namespace Daldaren.Reporting.FrameImage { internal static class NamespaceMarker { } }
namespace Daldaren.Reporting.FrameImage.Communication { internal static class NamespaceMarker { } }
namespace Daldaren.Reporting.Utilities.LightPersist { internal static class NamespaceMarker { } }
namespace Daldaren.MaterialFrameEntity { internal static class NamespaceMarker { } }
namespace Daldaren.StructuralEntity.Dimension { internal static class NamespaceMarker { } }
namespace Daldaren.ServiceInterfaces.Dimension { internal static class NamespaceMarker { } }
namespace Daldaren.ServiceInterfaces.Materials { internal static class NamespaceMarker { } }
namespace Daldaren.ServiceInterfaces.PanelMaterialFrame { internal static class NamespaceMarker { } }
