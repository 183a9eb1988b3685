// Namespaces that the part's files import and whose types they do not use; no part holds them.
namespace Daldaren.Services.JobService { internal static class NamespaceMarker { } }
namespace MateriaLTake { internal static class NamespaceMarker { } }
namespace LormeNix.Production.Output.Panel { internal static class NamespaceMarker { } }
namespace LormeNix.Production.Output.OCRData { internal static class NamespaceMarker { } }
namespace LormeNix.Production.Output.Phase2 { internal static class NamespaceMarker { } }
// ShopNetProductionItemObjectHelpers names this class in a using alias and calls nothing of it.
namespace DataConversionToEhx { internal static class Formatter { } }
namespace Daldaren.Entity.InternationalResidentialCode { internal static class NamespaceMarker { } }
