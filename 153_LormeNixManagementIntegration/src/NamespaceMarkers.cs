// Files of this part (LormeNix.Management.Integration.dll) import these namespaces, which no part that
// is built holds, and use none of their types; each holds one empty class so that the using
// directives compile.
namespace LormeNix.Administration.BusinessManagers.CommonFunctions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.ManagerBC
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.System.BusinessLogic.BusinessOrganizationConfiguration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.System.BusinessLogic.SystemConfiguration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.Accessors
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.CommonFunctions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.CutListManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.CutListManagement.ItemFeatures
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.CutListManagement.Visualizer
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.DeliveryManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.LocationSystems
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.MaterialSourceManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.ProductionFloorManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.SortEngine
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.ToolList
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.UnitsOfMeasurement
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.UserInformation
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessLogic.CommonFunctions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessLogic.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessManagers.CommonFunctions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessManagers.CutListManagement.ItemFeatures
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessManagers.CutListManagement.Visualizer
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessManagers.DeliveryManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessManagers.LocationSystems
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessManagers.MaterialSourceManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessManagers.ProductionFloorManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessManagers.UnitsOfMeasurement
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessManagers.UserInformation
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.Managed
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.SingleEntityBlockComponent
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.SyncService.Export
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Fabrication
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Fabrication.EntityType
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.Core.Collections.Generic
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.Core.Utility
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.UI.Common.Dialog
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.Utilities.ObjectHelpers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.Validation.RuleTemplates
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Fusion.AppServices
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Fusion.Client
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.ApplicationFramework
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Audit.AuditTracking.Business
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Entity.Workflow
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Integration.Client
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.SecurityFramework.BusinessModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.SecurityFramework.DataTransferObjects
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.ApplicationFramework.ProjectsAssociatesProvider
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Common.UI.Metadata
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Integration.Enums
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Integration.Exceptions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Projects.App.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ManagementApp.Interfaces.Auditing
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ManagementApp.Interfaces.JobManagement.PrototypeProject.Entities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MaterialManagement.BusinessModel.BusinessManagers.RetailOrders
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Engineering
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Items
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.LaborManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessLogic.Shared
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Engineering
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.FurnitureItems
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Items
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.LaborManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.PostOrderProcessing
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Projects
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.QueryService
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.App.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.UI.Attachments
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.TrussBase.BusinessEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Prism.Logging
{
    internal static class NamespaceMarker
    {
    }
}
