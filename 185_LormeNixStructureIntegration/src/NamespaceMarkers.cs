// Files of this part import these namespaces, which no built part holds (or hold only markers of
// their own), and call none of their types; each holds one empty class so that the using directive
// compiles.

namespace Daldaren.Aggregates.Job
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Aggregates.PlanView
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ArchitecturalDetail.BusinessEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Authorization
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.BaseTypes.Extensions.Plane
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Bevel
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.BusinessObjects
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.BusinessObjects.UniversalTrussGrouping
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Component.CFSDesign
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ContentServer.Control
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ContentServer.DataExtraction
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Defaults.Structure
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Dispatcher
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.EngineeringUtils
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.AddinAccessoryContainer
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.BasicFloorTruss
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.BasicRoofTrussBase
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.CBFS
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.Common.Wall
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.Common.Wall.Members
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.EdgeProfile
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.Floor.Joists
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.FloorTruss
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.Highway
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.Keel
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.Loads
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.MemberProblemResolve
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.Openings
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.Pieces
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.RoofJoist
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.RoofTruss
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.Stacking
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.Truss
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.Truss.Addins
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.Truss.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.Truss.Members
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.Wall
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.Wall.Members
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.WoodWall
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.WoodWall.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Extensions.Engineering
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.FabricatedItems.Plating
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Fbo
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Flux
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.FramingModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Geo_Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.HelpersAndExtensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Information
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Infrastructure.InfrastructureAPI
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Infrastructure.Integration
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Integration
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Integration.Utilities.Converters
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Materials.Common.BusinessEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Materials.Common.Constants
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Materials.Common.Data
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Materials.Common.ModelAccess
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Materials.ModelAccess.JobMetrics
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Materials.Services
{
    internal static class NamespaceMarker
    {
    }
}


namespace Daldaren.Member.Curved
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ModelItems
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ModelPersistence.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ModeledWall
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Modeling
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.NailingAnalysis
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Optimizers.Engine.Interfaces.Entities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Optiview.Interface
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Plan
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Plate
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Printing
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Processes.ManagerEngineeringProcess
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Product.Structure
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Properties.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Properties.Containers
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.PropertiesCommonWall
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Repositories
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Rules
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.Actions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.Connection
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.ConsoleProcessorHelper
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.PlateTypeAttachable
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.StudFraming
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceManager.Tract
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceManager.UniversalTrussGrouping
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.ContentManagement.ProjectDefaults
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.DisplayProperties.HighLevel
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.DisplayProperties.StackedColor
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Entity
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Entity.SheetZones
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Modeling
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Models
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Panelization
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Roof
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Rules
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.SharedDisplayProperties
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Structure.Wood.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Suite.SuiteAPIs.Members
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Suite.SuiteAPIs.TrussSets
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Suite.UIDesign
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.TrussBase
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Utilities.CloudStorage
{
    internal static class NamespaceMarker
    {
    }
}

namespace DesignInterface
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.BuildingCodes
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

namespace LormeNix.ConnectionDesign.Interfaces.Forensic
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ConnectionDesignData.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Defaults.Internal
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Engineering.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Engineering.Environment
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Entity.BusinessEntities.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.Geometry
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.FramingModel.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Exceptions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Integration.FramingModel.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ModelApp.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ModelApp.IfsInitializer
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ModelPersistence.Support
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.PropertiesWoodWall
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Structure.Helper
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Structure.Integration.Core
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Structure.Integration.MemberPieces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Structure.Integration.ModelCreators
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Structure.Integration.ModelPersistence
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Structure.Integration.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Structure.Integration.TrussBaseExtensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Structure.ModelPersistence
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Structure.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.StructureModelPersistenceProvider
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.StructureModelPersistenceProvider.Persistence.Mapping
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.StructureModelPersistenceProvider.Persistence.Storage
{
    internal static class NamespaceMarker
    {
    }
}

namespace StudioSuite.DesignConstraintSolver
{
    internal static class NamespaceMarker
    {
    }
}
