// Files of this part (LormeNix.Management.Reporting.ManagementOutputDataProvider.dll) import these
// namespaces, which no part that is built holds, and use none of their types; each holds one empty
// class so that the using directives compile (as 075's src/NamespaceMarkers.cs does).
namespace LormeNix.Administration.BusinessEntities.Common.Filters
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.CommonBusinessEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.DataSet
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.EntityType
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.Reflection
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.Transaction
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.Utility
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.Data.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.DataAccessTransactionAndIO.IO
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.DataAccessTransactionAndIO.Transaction
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.Units.Converters
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.BC.Transaction
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Entity.FilterConfiguration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.LogonComponent.BusinessEntity
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.ManagerBC.BusinessClass
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.ManagerBC.BusinessClass.Collection
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.ManagerBC.Query.Schema
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.SecurityFramework.Entity.NodeFilters
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.ApplicationFramework.DataAccess
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.ApplicationFramework.Entities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.ApplicationFramework.Unity.Interface
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.BusinessLogic
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.BusinessLogic.Rulesets
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.BusinessLogic.Workflows
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.BusinessManagers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Common.UI.Employee
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Common.UI.Entities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.DataAccess.ReportData
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.DataAccessIO.IO.ComputerAccess
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.DataAccessIO.IO.Integrations
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Events
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Interfaces.Managers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Reporting.DataAccess.DataContext
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Reporting.DataAccess.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Reporting.DataAccess.Query
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Reporting.DataAccess.Query.Schema
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Reporting.Entities.DynamicAttributes
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Reporting.Entities.Lists.ReportingData
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Reporting.Entities.Reports
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings.SealEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.FilterTypeEditors
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.API.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.API.Entities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.API.Entities.Managers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.API.Entities.Material
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.API.Entities.MaterialCategories
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ModelApp.Interfaces.Entities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ModelApp.Interfaces.TrussGeometry
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ModelApp.Interfaces.TrussGeometry._3D
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Production.Interfaces.Entities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Production.Interfaces.Entities.BandingPack
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Production.Interfaces.Plants
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Production.Interfaces.ProductionManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Production.Interfaces.ProductionManagement.Project
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Production.Interfaces.ProductionManagement.Shift
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Production.Interfaces.Reporting
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Ancillaries
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Geometry.Details
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Loads
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Outputs
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemFusion
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemSystems
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ProjectBased
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ProjectTakeoffGroups
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ServiceInput
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.StructureBased
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Query.DatabaseTableObject
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.Controls.DataSetMappingGroup
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.Controls.Filter
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.Controls.FilterControls
{
    internal static class NamespaceMarker
    {
    }
}


namespace LormeNix.Reporting.Controls.Interfaces.Filter
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.Reference
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.ReportEngine.DataAccess.DataProcessor
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.ReportEngine.DataAccess.ParameterCollection
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.ReportEngine.DataFilter
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.ReportEngine.DataProvider.DataTable
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.ReportEngine.DataProvider.Primitives
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.ReportEngine.DataSource
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.ReportEngine.Registry
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.ReportEngine.SapphireConnector.ManagementEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.ReportEngine.SapphireConnector.ManagementEntities.ManagementGeometry
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.ReportEngine.UnitConverter
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.ReportEngine.ViewObjectModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.SystemHelper.ReportBuilderHelper
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Trace
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Truss.Helper.Conversion
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Truss.Helper.Interfaces.DesignStatus
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Truss.Helper.Interfaces.Geometry
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Truss.Helper.Interfaces.Geometry.Entities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Truss.Helper.Interfaces.Geometry.Entities.Items
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Truss.Helper.Interfaces.Geometry.Entities.Lines
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Truss.Helper.Interfaces.Geometry.Entities.Lines.Joints
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Truss.Helper.Interfaces.Geometry.Entities.Lines.Segments
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Truss.Helper.Interfaces.Geometry.Entities.Loads
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Truss.Helper.Interfaces.Geometry.Entities.Nails
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Truss.Helper.Interfaces.Geometry.Entities.Plates
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Truss.Helper.Interfaces.Geometry.Entities.Text
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Truss.Helper.Interfaces.Geometry.Entities.TrussGeometry
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.VB.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Management.Common.BusinessEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.LogonComponent.Services
{
    internal static class NamespaceMarker
    {
    }
}
