// Namespaces that the dashboard screens import and that no assembly they reference holds; one internal
// empty holder each makes the namespace exist in this assembly. Work in progress: where the build
// then names a type of one of them, that type is written where its namespace belongs and the
// holder goes.
namespace LormeNix.Administration.BusinessEntities.SecurityManagement { internal static class ImportedNamespace { } }
namespace LormeNix.Administration.UI.Controllers { internal static class ImportedNamespace { } }
namespace LormeNix.Administration.UI.Dialogs { internal static class ImportedNamespace { } }
namespace LormeNix.Administration.UI.Properties { internal static class ImportedNamespace { } }
namespace LormeNix.Common.ComponentBroker.Base { internal static class ImportedNamespace { } }
namespace LormeNix.Common.Resources.ProximitySearch { internal static class ImportedNamespace { } }
namespace LormeNix.Common.UI.Views.LibraryLocationDialog { internal static class ImportedNamespace { } }
namespace LormeNix.Dashboard.UI.StatusBars { internal static class ImportedNamespace { } }
namespace LormeNix.Foundation.UI.Controls.MiWorkspace { internal static class ImportedNamespace { } }
namespace LormeNix.Foundation.UI.Documents { internal static class ImportedNamespace { } }
namespace LormeNix.Foundation.UI.Documents.Converters { internal static class ImportedNamespace { } }
namespace LormeNix.Foundation.UI.ViewModels { internal static class ImportedNamespace { } }
namespace LormeNix.Foundation.UI.ViewModels.ItemViewModel { internal static class ImportedNamespace { } }
namespace LormeNix.Foundation.UI.ViewModels.PropertyPage { internal static class ImportedNamespace { } }
namespace LormeNix.Foundation.Utilities.Container { internal static class ImportedNamespace { } }
namespace LormeNix.Infrastructure.BusinessEntities.Settings { internal static class ImportedNamespace { } }
namespace LormeNix.Infrastructure.SecurityFramework.Settings { internal static class ImportedNamespace { } }
namespace LormeNix.Management.Common.UI.Controller { internal static class ImportedNamespace { } }
namespace LormeNix.Reporting.ReportEngine.ReportServer { internal static class ImportedNamespace { } }
