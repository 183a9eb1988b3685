// Files of this part (LormeNix.Projects.UI.dll) import these namespaces, which no part that is
// built holds, and use none of their types; each holds one empty class so that the using
// directives compile.
namespace LormeNix.Admin.UI.Access
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Admin.UI.Settings
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessEntities.ConnectorCalibration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessEntities.Identity
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessEntities.Identity.DifferenceResults
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessEntities.Security
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessEntities.Structure
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessEntities.Transactions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessEntities.User
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessEntities.UserConfiguration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessManagers.BundleMethods
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessManagers.ConnectorCalibration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessManagers.Identity.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessManagers.Integration.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessManagers.MemberPiecesBundleMethods
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessManagers.OutputPrograms
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessManagers.User
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessManagers.User.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessServices.Integration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.ApplicationConstants
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.ExclusionRuleConfiguration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.Expressions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.Formulas.Arguments
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.FrequentlyUsedData
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.ManageProfiles
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.MaterialLib
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.ModelFaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.PricingProfile
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.Settings
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessManagers.BusinessOrganizationConfigurations
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessManagers.Defaults
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessManagers.Manufacturing
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessManagers.RuleManagers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessManagers.Widget
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessServices
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.Entity.IntegrationMessaging.Messages.EBmorph
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.ManagerBC
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.Resources.CommonProjectMessages
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.SavableOptions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.SavableOptions.ModelEntry
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.SecurityLogic.FactoryGenerated
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.Buttons
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.Databinding
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.Layouts
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.Security.FMW
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.Security.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.Serialization.Custom
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.UserInterfaceModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.ViewModels.BaseModels.StructureTreeModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.WorkFlow
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Defaults.Interfaces.StandardItemLists
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.BusinessModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.UI.API
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.UI.Enum
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.UI.Enums
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.UI.Interface
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.UI.MessageBox
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.UI.ViewModel.EditDisplayString
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.Utilities.DataTypeUtilities.Enumerations
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.Utilities.Measurement
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.Utilities.Validation
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Fusion.MessageBusiness.BusMessageProcessor
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Fusion.MessageBusiness.Verbs
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Fusion.Resources.Helpers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.BusinessEntities.Metadata.Collections
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.BusinessEntities.OrganizationConfiguration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.BusinessEntities.Paging
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.BusinessEntities.SQL
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.BusinessEntities.Security
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.BusinessManagers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.BusinessManagers.Metadata
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.BusinessManagers.OrganizationConfiguration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Commands
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Entity.TransferEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.ManagerBC.Views
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.SecurityFramework.Entity.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.SecurityFramework.SecurityEvaluator.Providers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Integration.EntityItemFactory.Implementation
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Integration.FramingModel.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Integration.Translator
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.IntegrationMessaging.Messages.F1Messages
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.ApplicationFramework.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Common.UI.Configuration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Common.UI.Misc
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Common.UI.Parameters
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Common.UI.Serialization
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Projects.EntityFramework.Access
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Settings.Portal
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Settings.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ManagementApp.Interfaces.Overhang
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ManagementApp.Interfaces.Tabs
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MaterialManagement.BusinessInterfaces.Materials
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MaterialManagement.BusinessManagers.Materials.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MaterialManagement.ModelAccess
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.BusinessEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.BusinessModel.Model.Implementation
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.BusinessModel.Model.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.BusinessModel.ViewModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.ModelAccess.Enums
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.ModelAccess.State
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.Repositories
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.Repositories.UI
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.Repositories.ViewModel.ModelWIndow
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.Repositories.ViewModel.ModelWindow
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ModelApp.Interfaces.Drawings
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ModelApp.InvocationServices
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessComponents.Manager
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.AdjustPanelLocations
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.AdvancedOptions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.BuildingSpecification
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Customers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.DesignBeam
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Elevations.Architectural
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Fusion
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.GeneralConfiguration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.GeneralConfigurations
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Globalization
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ImportLayouts
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.Enums
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.InventorySettings
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Inventory
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Job
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Notes
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.OuterRibbonItems
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.OuterRibbonItems.Enums
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.PlanConfiguration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.PliAuditings
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Enums
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.JobBoxes
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.OpeningMarkers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Projects.Enumerations
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Projects.Portal
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Reference
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.RestrictorTracking
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ServiceCenterConfiguration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.StandardsItemConfiguration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Structures
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Structures.Enumerations
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Summary
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.TestDesigns
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Time
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.TrackGroup
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.TrussInfo
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.UserControls
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.UserDefinedFields
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessLogic.UserDefinedSection
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.CommonProjectManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Configuration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.DesignChecklist
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.ExportData
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.Costing.Labor
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Generation
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Inventory
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.InventorySettings
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Job
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Labels
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.ManageProductItemStructures
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.ModelDataFile
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Notes
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Orders
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.PliAuditings
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.Bases
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.ImportExport
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.Parsers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Report.Enumerations
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Reporting
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Roof
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.StandardsItemConfiguration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Structures
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Summary
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.TrackGroup
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.UserDefinedFields
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Validation
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Validation.Enumerations
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.Resources.Helpers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.UI.Dialogs.AddMaterials.Models
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.UI.Dialogs.AdvancedProjectCopy
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.SortEngine.API.Helper.Parse
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.SortEngine.BusinessEntities
{
    internal static class NamespaceMarker
    {
    }
}
