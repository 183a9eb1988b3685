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

namespace DevExpress.Data.Helpers
{
    internal static class NamespaceMarker
    {
    }
}

namespace DevExpress.Data.TreeList
{
    internal static class NamespaceMarker
    {
    }
}

namespace DevExpress.Data.Utils
{
    internal static class NamespaceMarker
    {
    }
}

namespace DevExpress.Mvvm.DataAnnotations
{
    internal static class NamespaceMarker
    {
    }
}

namespace DevExpress.Xpf.Core.ServerMode
{
    internal static class NamespaceMarker
    {
    }
}

namespace DevExpress.Xpf.Data
{
    internal static class NamespaceMarker
    {
    }
}

namespace DevExpress.Xpf.PivotGrid.Internal
{
    internal static class NamespaceMarker
    {
    }
}

namespace DevExpress.XtraPivotGrid.Data
{
    internal static class NamespaceMarker
    {
    }
}

namespace DevExpress.XtraPrinting.Native
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Admin.UI.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Admin.UI.Project
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessEntities.Accounting
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessEntities.Ex
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessEntities.Integration.Enum
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessEntities.Integration.Records
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessEntities.LaborRates
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessEntities.OperationsCosts
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessEntities.Processes
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessEntities.StructureLocations
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessEntities.SystemTables
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessEntities.Users
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessLogic.BatchManager
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessLogic.UserManagement.Contacts
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessLogic.UserManagement.Employees
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessManagers.BatchManager
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration.BC
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessManagers.ContactConfiguration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessManagers.ItemLP
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessManagers.LaborRates
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessManagers.Organization
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessManagers.SystemConfiguration.NumberingSystem
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessManagers.Users
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.ReadOnlyBusinessEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.SecurityLogic
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.ViewHelpers.Controllers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.ViewModels.Controllers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.BatchManager
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.CommonLibrary
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.Defaults
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.DisplayModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.DisplayModels.Utility
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.DrawingPath
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.Groups
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.LevelsOfDetail
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.Material.BusinessObjects.AccessModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.MaterialManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.Messengers.Requests
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.ModelAccess
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.ModelViews
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.ProductItemStructures.Formulas
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.QuantityUnit
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.SDK
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.TaskManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.User
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.User.Security
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.UserProfile
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.Validation
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.Workflow
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessLogic.Providers.Engineering
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessLogic.Providers.Survey
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessLogic.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessLogic.Structural
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessManagers.ApplicationSettingsBC
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessManagers.DistributionGroups
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessManagers.Estimating
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessManagers.Ex
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessManagers.IntegrationMessaging
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessManagers.KitsKeyImportExceptions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessManagers.Material
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessManagers.MaterialOrderConfiguration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessManagers.Merge
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessManagers.ModelAccess
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessManagers.ModelFileManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessManagers.PackageType
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessManagers.SchedulingOptimization
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessManagers.SecurityLogic
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.Classes
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.Classes.ModelApp
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.Collections.Pagination
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.ComponentManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.Loaders
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.Models
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.SecurityFramework.ViewModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.SyncService.System
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.Caliburn
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.Columns
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.Columns.PivotGrid
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.Commands.FilterConfiguration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.Converter.FilterConfiguration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.Messages
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.Resources
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.RowProcessing
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.SelectionAPI
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.Services.FilterConfiguration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.Shell
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.ToggleableHeavyComponentLoader
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.ValueContainers.FilterConfiguration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.ViewModels.Settings
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.ViewModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Core.Units
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Defaults.Generators
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Defaults.Interfaces.Enumerations
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Defaults.StandardTrimSettings
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Defaults.UI.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.DependencyInjection
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.FabricatedItems.Enums
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.FabricatedItems.Messages
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Fabrication.BusinessInterfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Fabrication.BusinessInterfaces.Types
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Fabrication.Integration.Primitives
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.Addins
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.Geometry.Planar.Shapes
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.Threading
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.UI.Controls.Almedex
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.UI.Messages
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.UI.ValidationRules
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.Units.Lengths
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.Utilities.Attributes
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.Utilities.Conversion
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.Utilities.Enumerations
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.Utilities.Helpers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.Utilities.IO
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.Utilities.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.Utilities.Math
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.Validation.Validators.Engines
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Fusion.Resources.ControlResources
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Fusion.Resources.Icons
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Fusion.Resources.Properties
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.FusionApp.DAL
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.FusionApp.Shell.Logic
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.FusionApp.Shell.TreeView.Logic
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.General
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Geometry.ImportExport
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Importers.ModelObjects
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.AuditTracking.Base
{
    internal static class NamespaceMarker
    {
    }
}


namespace LormeNix.Infrastructure.AuditTracking.BusinessLayer
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.AuditTracking.Entity
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.AuditTracking.InquiriesQuotesOrders
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.AuditTracking.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.AuditTracking.Logging
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.AuditTracking.ProductItemStructures
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.BackendRestAPIClient
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.BusConfiguration.DataAccess.CommonMessages
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.BusinessEntities.AccountEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.BusinessEntities.Addition
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.BusinessEntities.Attachment
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.BusinessEntities.Authorization
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.BusinessEntities.Configuration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.BusinessEntities.Helpers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.BusinessEntities.Service
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.BusinessEntities.Settings
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.BusinessEntities.Settings.Common.Application
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.BusinessEntities.Settings.Common.Organization
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.BusinessEntities.Settings.Common.Plant
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.BusinessEntities.Settings.Common.System
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.BusinessEntities.Settings.ProjectManagement.QuotingAndOrdering
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.BusinessEntities.Settings.ProjectManagement.StructuralDesigning
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.BusinessEntities.UserProfile
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.BusinessManagers.Settings
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Communications.BusinessLayer.Systems
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Communications.Entity.Systems
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Communications.Security.BusinessLayer.Registrations.Methods
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Communications.Security.Entity.Registrations.Methods
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.DataAccess.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.DataMapping
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Diagnostics.ExceptionHandling
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Entity.BusinessLayer
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Entity.BusinessLayer.Providers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Entity.UOW
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Events
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.ExceptionManager.Exceptions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.ExceptionManager.Exceptions.Enums
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.ExceptionManager.Exceptions.UI
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Exceptions.Exception
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.ManagerBC.Report
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Managers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Managers.DataAccessesSupport
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.ProcessManager.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.ProcessManager.ProjectPackageExport
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.ProcessManager.QuoteExport
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Resources.Localization
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.SecurityFramework.BusinessEntities.Logging.File
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.SecurityFramework.ViewModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.SoftLocking.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.UI.ExceptionHandling
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.UI.NotifyPropertyChangedControls
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.UI.NotifyPropertyChangedControls.Event
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.UI.Shell.Ribbons
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.UI.Shell.Ribbons.Enums
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.UI.Shell.Ribbons.Events
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.UI.SpecialAssemblies
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.UI.Windows
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Integration.FramingModel.Plugin
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Integration.FramingModel.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.IntegrationMessaging.Messages.Admin.Accounting
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.IntegrationMessaging.Messages.Admin.Accounting.StandardLists
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.IntegrationMessaging.Messages.Client
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.IntegrationMessaging.Messages.Inquiry
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.IntegrationMessaging.Messages.Models
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.IntegrationMessaging.Messages.Parameters
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.IntegrationMessaging.Messages.Parameters.Models
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.IntegrationMessaging.Messages.Parameters.Models.Enumerations
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.IntegrationMessaging.Messages.Product
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.IntegrationMessaging.Messages.Shared
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.ApplicationFramework.Commands
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.ApplicationFramework.Core.ViewModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.ApplicationFramework.Entity
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.ApplicationFramework.EntityFramework
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Applicationframework
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.BusinessEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.BusinessEntities.SecurityFramework
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.BusinessManagerInterfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Common.ModelReaders
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Common.Properties
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Common.Resources
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Common.UI.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Common.UI.Common.Commands
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Common.UI.DisplayModels.Base
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Common.UI.DisplayModels.GridServerModes
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Common.UI.Events
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Common.UI.Messages
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Common.UI.Ribbons.Actions.Ribbon
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Common.UI.SecurityControls
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Common.UI.Shared.Components.MultiFilterCheckBoxDropDown
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Common.UI.Views
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Common.UI.Widgets.ArchitecturalScale.Measure
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Common.WindowsManager
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Entity.Admin
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Localization
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Login.UI.Prism.Regions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Materials.Resources
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.ModelApp
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Projects.BusinessEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Projects.Resources
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Projects.Services.ImportSync
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Resources
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Security
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Settings.LogicalModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Settings.Model
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Settings.ViewModels.Common.Configuration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ManagementApp.Enums
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ManagementApp.Interfaces.Controllers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ManagementApp.Interfaces.Groups
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ManagementApp.Interfaces.Help
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ManagementApp.Interfaces.Navigation
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ManagementApp.Interfaces.Properties
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ManagementApp.Interfaces.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ManagementApp.Interfaces.TrackingPoints
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ManagementApp.Interfaces.Views
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ManagementApp.Projects
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Material.Global.Materials.Catalog.Gateway.Controllers.Models
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MaterialManagement.BO
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MaterialManagement.BusinessBase
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MaterialManagement.BusinessInterfaces.Defaults
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MaterialManagement.BusinessModel.Enumerations
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MaterialManagement.BusinessModel.Estimators
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MaterialManagement.BusinessModel.Finders
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MaterialManagement.BusinessModel.Helpers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MaterialManagement.BusinessModel.MaterialChange
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MaterialManagement.BusinessModel.MaterialChange.OrderChange
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MaterialManagement.BusinessModel.Order
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MaterialManagement.BusinessModel.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MaterialManagement.BusinessModel.SupplierCatalog.Models
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.Common.ExtensionMethods
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.Common.Types
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.Displays
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.Displays.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.Displays.MaterialEntry
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.ManagerBC.ExportImport
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.ModelAccess.BusinessEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.ModelAccess.Connection
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.ModelAccess.Costing
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.ModelAccess.Enum
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.ModelAccess.StockLengths
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.ModelAccess.Views
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.Settings.Model
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.View.CalculationChargeLogic
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.View.Entries
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.View.Helpers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.View.Message
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.View.Models
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.View.Utility
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.View.ViewModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.View.ViewModel.Collections
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.View.ViewModel.Dialogs
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.View.ViewModel.Validation
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.View.ViewModel.Validation.Formulas
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.ViewModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Members.BusinessEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Messaging
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MessengerService.Client.BusIntegration.Messaging.Admin
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MessengerService.Client.BusIntegration.Request
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ModelApp.BusinessEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ModelApp.Interfaces.BusinessValidation
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ModelApp.Interfaces.BusinessValidation.ValidationItem
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ModelApp.Interfaces.Catalog
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ModelApp.Interfaces.EngineeringJobs
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ModelApp.Interfaces.Infrastructure
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ModelApp.Interfaces.Jobs
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ModelApp.Interfaces.Layout
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ModelApp.Interfaces.TrackingPoints
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MosChemicals.BusinessLogic
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MosChemicals.BusinessLogic.Managers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MosChemicals.BusinessModel.ActiveRecords.Supply
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MosChemicals.BusinessModel.Entities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Plugin.Services.SortEngine
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Print.Resources
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProgramConfigurationDefaults
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Addition.Connector
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Annotations
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Base
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.BoxStructure
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.BoxStructure.Stagings
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.BrokenTransaction
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.BuildingDefinition
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Catalog
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Comments
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Comparer
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.CostingItemDefinitions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Costs
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.CustomerUnits
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Design
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.DesignToolProxy
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Drawings
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Estimating
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.EstimatingTakeOff
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ExportVariables
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Exports
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Facilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Financial
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Financials
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Groups.Mibedor
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ITSEntities.Enums
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.PackageWindows
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.JobSiteInfo
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Jobs
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Materials
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Mibedor
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Mibedor.Enums
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ModelFileManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ModelInfo
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Networking
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Optimizer
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Packing
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Parts
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Pricing
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Common.Construction
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Constants
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Design
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.StructuralInformation
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Unit
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ProductionConfiguration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ProductionScheduling.TransactionControl
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Products
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Publishing
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.QuoteAndOrganization.QuoteContacts
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.QuoteAndOrganization.QuoteSiteAddresses
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.QuotesAndOrders.InquiriesQuotesOrders
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Quoting
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Resources.Enum
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.SchedulingBase
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Shipping
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.SiteInformation
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Structures.TimberFrame
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.TrackingAndTrace
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.TrackingPoint
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Triggers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Triggers.Events
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Util
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.WorkOrdering
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Workflow.TimberFrame
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessLogic.Enums
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessLogic.ProductionPack
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.AccessPermissions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Base
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.BillOfMaterials
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.BillOfMaterials.Shared.Models
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.BomFilters
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Catalog
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Connectors
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.DesignSettings
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Estimating
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Financial
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Financial.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Financials.Estimating
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.Models
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Import.ImportAPI
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Import.ImportAPI.DataTransferObjects
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.ImportSync
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Integration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.ItemManagers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.JobSiteInfo
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Jobs
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Materials
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Migration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Optimizer
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Optimizer.OptimizerAPI
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Packaging
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Packing
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Packing.LoadMetrics
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Pricing
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.ComponentDetailCalculators
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.ImportSyncClasses
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.PricingEngineClasses
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.Structure
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.StructureComponentsAssociations
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.StructureComponentsAssociations.Associater
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.StructureComponentsAssociations.Associater.Attachment
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.StructureComponentsAssociations.Associater.AutoJoin
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.StructureComponentsAssociations.Associater.AutoJoin.Configuration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.Support
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.Tracking
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.ProductServices
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.ProductionBoard
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.ProductionConfiguration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.ProductionManualTracking
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Products
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.ProjectMgmtOrderMaterial
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Publishing
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Scheduling.SchedulingViewService
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.SchedulingBase
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Shipping
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.TrackingPoints.NameResolvers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Tract.Shared
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Triggers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Validators
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Valuations
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessRules.ProductItemStructures
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.Common.Loaders
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.Common.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.Common.UI.ViewModels.Settings
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.ResourceAPI
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.Resources.Fields
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.Resources.Mibedor
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.UI.Controllers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.UI.Controls.AddMaterialsControl
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.UI.Controls.AddedMaterialsControl
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.UI.Dialogs.MaterialComponents
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.UI.Helpers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.UI.Helpers.ProductionConfiguration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.UI.Projects.Dialogs
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.UI.Shared.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.UI.Views.Home
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.BusinessLogic.SecurityLogic
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.Data.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.Manager
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.Representation.Logic
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.BulkMove
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.BusinessManagers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Commands
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Comments
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.DesignEntry.Structures
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Dialogs.AddMaterials.Modules
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Dialogs.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Dialogs.EditDisplayString
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Dialogs.Generic
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Dialogs.Inventory.ReleaseConfirmation
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Dialogs.Inventory.ReleaseOwnership
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Dialogs.JobCreator.JobCreatorTabs
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Dialogs.MultiFamily.SetUpTemplateEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Dialogs.PartCode
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Dialogs.ProjectProperties
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Dialogs.Resources
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Dialogs.SelectSiteSpecificOptions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Dialogs.VerifyCUSIPDeliveryDates
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.DisplayModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Enums
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Events.Integration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Events.ProductItemStructures
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Events.ProjectSelection
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Extensions.ProductItemStructures
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Features.Importing
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Formatters
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.GroupByAttributes
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Import
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Inventory.ConfirmationTab
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Items.CommonInput
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Items.CommonInput.Area
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Items.CommonInput.Linear
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Items.CommonInput.Volume
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Items.DimensionFeatures
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Labels
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Messages
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Models
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Models.Overhangs
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.PackWindow
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Presenters.BusinessIntegration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Projects.DealerLineItems
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Projects.Options.SaveOptions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.ProjectsWorkBench
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.ProjectsWorkBench.OverviewWorkItem
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.ProjectsWorkBench.PricingEngine
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Quotes
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.SelectionLists
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Services.Components
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Services.Delivery
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Services.DialogServices
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Services.Enums
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Services.ErrorDisplay
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Services.ImportSync.Files.Readers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Services.ImportSync.GroupCreator
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Services.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Services.JobWalk
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Services.ServiceCoordinator
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Services.ServiceCoordinator.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Services.Settings
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Services.SyncService
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.SettingsFile
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.Advisements
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.Advisements.ViewModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.AggregationRules
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.ApprovalSubmittal
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.Attachments.Components
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.BillOfMaterials
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.Comments
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.Comments.ViewModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.Comments.Views
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.Comments.Views.TimberFrame
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.Comments._Shared
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.Details
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.FabricationGrid
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.FileUtilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.ItemList.ViewModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.ItemServices
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.JobSiteInformation
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.JobSiteInformation.DataModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.JobWalk
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.ModelAccess
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.ObjectExplorer
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.ObjectExplorer.ViewModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.ObjectExplorer._Shared
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.Options
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.Options.Structure
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.PoolCutting
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.ScheduledExportViewModels.ViewModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.ScheduledExportViewModels.Views
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.Settings
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.Summary
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.Tree
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.ViewModels.Library
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.DocumentTabHost
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Editors
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Editors.EditorContainers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.GridViews
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Logic
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Logic.ReportModelConnection.Allteq
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Logic.ReportModelConnection.ProductionFeedback
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Logic.ReportModelConnection.ProductionScripts
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Logic.ReportModelConnection.WorkFlow
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Logic.ReportModelConnection.mReport
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Logic.Vaia
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Logic.Validation
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Properties
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.ReferenceLine
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Ribbon.ProjectConfigurationRibbon
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Ribbon.ProjectRibbon
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Ribbons.ContextRibbonGroups.InvoiceContextRibbonGroup
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Ribbons.ContextRibbonGroups.MultiFamilyLevel
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Ribbons.ContextRibbonGroups.MultiFamilyPhase
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Ribbons.ContextRibbonGroups.PackageContextRibbonGroup
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Ribbons.ContextRibbonGroups.ProductionPackContextRibbonGroup
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Ribbons.ContextRibbonGroups.SearchResultsRibbonGroup
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Ribbons.ContextRibbonGroups.SelectionGroup
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Ribbons.ContextRibbonGroups.SupplierBillGroup
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Ribbons.ContextRibbonGroups.SupplierGroup
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Ribbons.ContextRibbonGroups.SystemInformationGroup
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Ribbons.ContextRibbonGroups.TractRibbonGroup
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Ribbons.Tabs.DesignContextTab
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Ribbons.Tabs.ProjectHomeTab
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Ribbons.Tabs.SearchHomeTab
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Ribbons.Tabs.ToolsTab
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Tabs
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Tabs.Tract
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.TrackingPoints
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.TreeView.Base
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.TreeView.DragDrop
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.TreeView.Logic
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.View
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.ViewModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.ViewModel.StartPage
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Workspace.Page.TabControls.Project
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Workspace.Page.TabControls.Project.Panel.Controls.Base
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Workspace.Page.TabControls.Transaction
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.StandardItems
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Structures.GridViewModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Taskbar
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.TrackingPoints
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.UserControls.Dialogs
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.UserControls.StandardItems
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.UserDefinedColumns
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.UserSettingsChangeHandlers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Validation
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.ValueConverters
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.View.Projects
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.ViewModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.ViewModels.DesignCheck
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.ViewModels.EditorProperties
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.ViewModels.ImportSync
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.ViewModels.ImportSync.Mapping
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.ViewModels.ImportTrussViewModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.ViewModels.Shared
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Views
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Views.Products
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.WallCheck
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.WallTemplateDetail
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Workspaces.ProjectsWorkspace
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Workspaces.ProjectsWorkspace.Tab_Selections
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectsBC.BusinessLogic.Services.TractReviewBuilder
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.ReportEngine.Context
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.ReportEngine.ReportManagers.CategoryFilters
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.UI.BusinessLogic
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.UI.CommonReporting
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.UI.Helper
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.UI.ReportHost
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.UI.ReportTabHost
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.UI.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.SortEngine.Bundling.Contracts
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.TrussHelper.ModelGenerationHelpers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.TrussHelper.Models
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.TrussTemplates.BusinessEntities.Keysize
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.UnitSystem.Engine.Measure.Core
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Utilities.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Prism.Services.Dialogs
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.AuditTracking
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.SecurityLogic
{
    internal static class NamespaceMarker
    {
    }
}

namespace ProjectManagementUI.MessageHandlers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Main
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Security
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Settings
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.SortEngine
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Controls.Structures
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Financials
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.IO
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.Core
{
    internal static class NamespaceMarker
    {
    }
}

// Namespaces that 182's files import and whose holders hide no name its files use.
namespace LormeNix.Projects.BusinessEntities.ProductItemStructures
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Daldaren.BusinessEntities.Validation
{
    internal static class NamespaceMarker
    {
    }
}
