// Namespaces that part 329's files import and that no part holds: one empty holder each makes the
// namespace exist, until a type of it is used (then the type goes where its namespace belongs).
namespace Daldaren.Commonwall.Framing
{
	internal static class NamespaceDoc { }
}
namespace Daldaren.EntityManager.DataUtilities
{
	internal static class NamespaceDoc { }
}
namespace Daldaren.Refinement.ModelAPI.DataAccessLayer
{
	internal static class NamespaceDoc { }
}
namespace Daldaren.ServiceInterfaces.Factory
{
	internal static class NamespaceDoc { }
}
namespace Daldaren.ServiceInterfaces.VisualAttributes
{
	internal static class NamespaceDoc { }
}
namespace Daldaren.Service_Components
{
	internal static class NamespaceDoc { }
}
namespace Daldaren.Shared.DataUtilities
{
	internal static class NamespaceDoc { }
}
namespace Daldaren.Structure.UI.PreDesign.PreDesignV2
{
	internal static class NamespaceDoc { }
}
namespace Daldaren.Structure.UI.Properties
{
	internal static class NamespaceDoc { }
}
namespace Daldaren.Utilities.Timing
{
	internal static class NamespaceDoc { }
}
namespace LormeNix.Common.Foundation.Integration
{
	internal static class NamespaceDoc { }
}
namespace LormeNix.Reporting.Helper.IncludeFiles
{
	internal static class NamespaceDoc { }
}
namespace LormeNix.Reporting.ReportEngine.DataCollation.ReportManifest
{
	internal static class NamespaceDoc { }
}
namespace LormeNix.Reporting.ReportEngine.Entities
{
	internal static class NamespaceDoc { }
}
namespace LormeNix.Reporting.ReportEngine.Includes
{
	internal static class NamespaceDoc { }
}
namespace LormeNix.Reporting.ViewModel.ViewModel
{
	internal static class NamespaceDoc { }
}
namespace LormeNix.Structure.DesignData
{
	internal static class NamespaceDoc { }
}
namespace LormeNix.Structure.Reporting.IncludeFiles
{
	internal static class NamespaceDoc { }
}
namespace LormeNix.Structure.Reporting.OfsDataProvider.LentInRecalculation
{
	internal static class NamespaceDoc { }
}
namespace LormeNix.Structure.Reporting.OfsDataProvider.Support
{
	internal static class NamespaceDoc { }
}
namespace LormeNix.Structure.Reporting.Panel.OfsDataProvider.JobCosting
{
	internal static class NamespaceDoc { }
}
namespace LormeNix.Structure.Reporting.Panel.OfsDataProvider.Utility
{
	internal static class NamespaceDoc { }
}
namespace LormeNix.Structure.Reporting.UI
{
	internal static class NamespaceDoc { }
}
