// Files of this part import these namespaces, which no built part holds, and (as far as the build
// shows) call none of their types; each holds one empty class so that the using directive compiles.
// A type of one of them that the files do use goes where its namespace belongs.

namespace Common.CommonSupport
{
    internal static class NamespaceMarker
    {
    }
}

namespace DaldaRen.UI.WPF.Nimbus
{
    internal static class NamespaceMarker
    {
    }
}

namespace DaldaRen.UI.WPF.Nimbus.Panels
{
    internal static class NamespaceMarker
    {
    }
}

namespace DaldaRen.UI.WPF.Nimbus.Panels.Structures
{
    internal static class NamespaceMarker
    {
    }
}

namespace DaldaRen.UI.WPF.Nimbus.Structures
{
    internal static class NamespaceMarker
    {
    }
}

namespace DaldaRen.UI.WPF.Nimbus.UI
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ApplicationHub.Extentions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.BCSoftware.Security.LogOn.InfrastructureAPI
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.BCSoftware.SuperGrid.Panels
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.BusinessObjects.Data
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Chull
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Common.Materials
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Common.Structure.ToolKit
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Communication
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Contracts
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Data.DynamicCommands
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Debug
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.DeviceInterface.NonPersistDrawingEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Engine.PlottingControl
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Engineering.FileManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Extensibility.Interface
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Feature
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.FileImporters.UFP.Global
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Forms
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Forms.Helpers
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Foundation.Shared.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Geometry.Definitions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Globals.Data
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Globals.NavigationWindow
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Globals.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.GraphClasses
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Infrastructure.API.BusinessLogic.Jobs
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Infrastructure.UI
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Integration.Nimbus
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Integration.Nimbus.UI
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Interfaces.CADPath
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Interfaces.ConfigFile
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Interfaces.Elements
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Interfaces.NetCommands
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Interfaces.PanelInterface
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Interfaces.Resources
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Interfaces.ShowInfo
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Interfaces.Structures
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Interfaces.WallInterface
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Interop
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.LicenseSecurity
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Localization.Entities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.LocalizedStrings.Helpers
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ManagementApp.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Modelling.RigidObjects
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Primitives
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.PropertyGridWindow
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.RegData.Types
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.RegData.Types.Shared
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.RegData.Types.Templates
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.RenreRio
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Reporting.BC.Connect
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Reporting.BusinessEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Reporting.UI
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Reporting.Utilities.ReportComponents
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ReportingService.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Router
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Security.IncidentReport
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.ActivationKeyAccess
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.ApplicationVersioning
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.BCC
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.DraftMode
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.DrawingID
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.Menu
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.Model
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.ShoppingCart
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.ThumbnailView
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceManager.ApplicationServices.AccessConfig
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceManager.Common.Property
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceManager.Common.PropertyTypes
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceManager.LocalServices.AccessConfig
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceManager.LocalServices.Validation
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Services.AnimationService
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Services.SectionViewService
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Services.StereoViewService
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Settings.Units
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.BrowserCache
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Constructs
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Controllers
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Controls
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Controls.Matrix
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.CreationInfo
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Cutting
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Databases
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Detailing
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.DisplayProperties.BillOfMaterials
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.DisplayProperties.DelegateEvents
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.DisplayProperties.ViewProperties
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.DrawingPrimitives.Interface
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.DrawingPrimitives.Materials
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.DrawingPrimitives.Structures
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Extrusions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Gadget
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Graphics3D.Texturing
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.IO.Guideline
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Infrastructure
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Internal.MathUtility
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Logic.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Manufacturing
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Objects
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Primitives
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Print
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.PropertyBag
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.ServiceLogic.Services.Files
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Services.Contracts
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Structure
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Structure.Events
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Structure.Visitors
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Support
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.UI.Forms
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.UI.Forms.ListControl
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.UI.QuickInputForm
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.UI.StateAndAction.Process
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.UI.ViewGrips
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.UserSecurity.Data
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.UserSecurity.Types
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Structure.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Structure.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.SuiteApplicationsComponents
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.SuiteApplicationsComponents.DataPersistence
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.SuiteApplicationsComponents.MainContainerComponents
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.SuiteApplicationsComponents.PanelDisplay
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.SuiteDataDLL
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.SuiteHelpers.SettingsDialogs
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.SuiteHelpers.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.SuiteHelpers.XmlSerialization
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Support
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Theme
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.BackstageArchive
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.BasicControls
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.BusinessLogic
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.BusinessLogic.UndoRedo
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.CommonUI
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.Controls.Reporting
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.DesignTrussPresenter
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.DockForms
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.ElementModeling
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.Forms
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.Forms.CloudPort
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.Forms.Connect.SeriesMembers
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.Forms.SelectCombos
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.Forms.TemplateDesigner
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.HandlerComponent
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.Inspectors
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.LegacyApplicationCore
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.LocalCommandHandlers.Dynamic
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.Primitives
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.Printing
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.SettingsModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.SpecialDataTypes
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.SpecialDataTypes.DaldarenEvents
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.UserControls.TrussTemplateViewer
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.ViewModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.Views.ProductionView
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.Views.ReportView
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.Views.ShareView.CloudExchange
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.Views.StructureView
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UI.Windows
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UserSettings
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Utilities.TimeLogging
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.VisibilitySwitches.SwitchTree
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.WebAPIAccess
{
    internal static class NamespaceMarker
    {
    }
}

namespace DaldarenControls.BasicControls
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.BCCExternalControls
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.BCCExternalControls.View
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Command
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.Productivity
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.EntityManager
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.Geometry
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.BusinessLogic
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.Forms
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.MaterialList
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.Ordering
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Components.ConnectNative
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Daldaren.DXFObject.CloudPort
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.DevEx.Structure.Accordion.Enums
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.DevEx.Structure.Views
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.DisplayProperties.BusinessEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.DisplayProperties.Helpers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Forte.Services.WideviewIntegration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.Encoding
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

namespace LormeNix.Graphics
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Common.Data
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.DAC.InputComparisonReport
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Entity.BusinessEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Entity.BusinessEntities.Device
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Helpers.Finishing
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.InfrastructureConstants
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Integration.ApiResponses
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Integration.ApiResponses.Job
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Integration.ApiResponses.Model
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Integration.BusinessLogic
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Integration.BusinessLogic.ProductsAccess
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Integration.Common.Directory
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.ManagerBC.Structure
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Persistence.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.UI.DXUI
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.UI.Forms
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.UI.TileView
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Integration.Nimbus.DTO.BusinessLogic
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Integration.Nimbus.Habitat
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Integration.Nimbus.UI.BusinessLogic
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Integration.Nimbus.UI.Projects
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ManagementApp.Interfaces.Structures
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.Common.Data
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.Common.LoadData
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.Common.UI
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ModelApp.Integration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ModelApp.Interfaces.Nimbus
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ModelApp.Interfaces.Nimbus.Projects.Structure
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ModelApp.Special
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ModelApp.UI
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Modeler.DesignIntegration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Modeler.DesignIntegration.Documents
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Modeler.ModelerIntegration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.NailReports
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Nails
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Osaw
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Portal.ManagerBC
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Portal.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Portal.ViewModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ReportAccess
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.BusinessEntities.Printing
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.Models
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.ReportEngine.DataTypes
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.SeriesMembers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Shared.DisplayProperties
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Shared.UI.PropertyGrid
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.StructuralApp.Calculations
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Structure.Design
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Structure.Integration.LumberTakeOffs
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Structure.Integration.Presenter
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Structure.UI
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Truss.DataAccess.BCAlgorithm.Scissor
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Types.Objects
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.UI.Application
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.UI.Application.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.UI.Application.Views
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.UI.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.UI.MainWindow
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Utilities.Threading
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.WebAPIAccess.JobDownload
{
    internal static class NamespaceMarker
    {
    }
}

namespace OfsOutputDataProvider
{
    internal static class NamespaceMarker
    {
    }
}

namespace OfsOutputDataProvider.Data
{
    internal static class NamespaceMarker
    {
    }
}

// Classes that files of this part import with "using static" and of which they call no member; each
// is held empty, like the namespaces above.

namespace Daldaren.ManagerBC.Interfaces
{
    internal interface IResourceManager
    {
    }
}

namespace Daldaren.SuiteApplicationsComponents.DataPersistence
{
    internal static class BaseDataPersistence
    {
    }

    internal static class JobDataPersistence
    {
        internal static class ModelDataQueryParameters
        {
        }
    }
}

namespace Daldaren.SuiteApplicationsComponents.MainContainerComponents
{
    internal static class MainFrame
    {
    }
}

namespace Daldaren.SuiteApplicationsComponents.PanelDisplay
{
    internal static class FormattedPageSetupViewModel
    {
    }
}

namespace LormeNix.Foundation.Utilities.LormenixLogging
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Interfaces
{
    /// <summary>
    /// An object that keeps its state in the job's XML. The 3D view's file names it through an
    /// alias and calls none of its members; it stands here, not in Shared.dll, where a
    /// Daldaren.Shared.Interfaces namespace would hide Daldaren.Interfaces from the files that
    /// write Interfaces.IPersist.
    /// </summary>
    internal interface IPersistXML
    {
    }
}
