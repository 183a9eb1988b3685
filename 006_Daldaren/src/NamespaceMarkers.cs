// Files of part 006 (EntityFloorContainer.dll) import these namespaces, which no part below it holds;
// each holds one empty class so that the using directives compile.

namespace Daldaren.Attributes
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Bearings.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Behavior
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Collections
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Collections.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ContentExport.Entity
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Design.MemberProblem
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Design.MemberProblem.BusinessEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Design.MemberProblem.BusinessManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Design.Utility
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Design.Utility.EngineeringDetails
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.DesignEntity
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.DesignUtility
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Engineering.BusinessEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Engineering.BusinessManager
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.DesignSplit
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.Expanding
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.Helpers
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.Options
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.EntityChange
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.EntityComponent.BusinessEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.EntityComponent.BusinessManager
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.EntityIds
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.EntityType.BusinessEntities.EntitySearch
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.EntityType.BusinessEntities.EstimationView
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.EntityType.BusinessManagers
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.EntityType.BusinessManagers.WoodPlating
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.EntityTypeSupport
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Estimation
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Exporting.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.FabricatedItems.BusinessEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.FabricatedItems.BusinessManager
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.FabricatedItems.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.FloorContainer.Options
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Geometry.Objects
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Logger
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Main
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.MaterialManagement.BusinessEntities.Plating
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.MaterialManagement.BusinessEntities.Plating.PlyConfigurations.SizeHoleConfiguration
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Materials.BusinessEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Materials.Definitions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Materials.Managers
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ModelGroups
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ModeledTruss.Details
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ModeledTruss.Structural
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ModeledTrussInterfaces.Estimation
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.NestedGui.BusinessEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.NestedGui.BusinessManager
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Persistence.Utilities.DesignComponents
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Platform.AppAccess
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Reporting.Periscope.DpiScaler
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.RuleKeys
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.BearingUpdate
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.Components
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.DWG
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.Engineering
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.Estimation
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.Estimation.LinearEntity
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.Interop
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.Zone
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.BearingsManager
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.DirectX
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.DisplayProperties.Cassette
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.DisplayProperties.Components
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.DisplayProperties.Definitions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Frameworks
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Governor
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.IFC
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.SteelDesign.BusinessEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Storage
{
    internal static class NamespaceMarker
    {
    }
}


namespace Daldaren.Utilities.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Utilities.PersistencePackage
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Utilities.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Utilities.Utilities.XmlUtilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Variable
{
    internal static class NamespaceMarker
    {
    }
}

namespace EntityFloorContainer.EngineeringTrace
{
    internal static class NamespaceMarker
    {
    }
}

namespace Geometry
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.DisplayProperties.FramingModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.DisplayProperties.MemberPropertiesProfile
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.DisplayProperties.Operations
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.DisplayProperties.Operations.CarbonStorage
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.DisplayProperties.Operations.CassetteRepresentation
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.EntityType.Abstractions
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

namespace LormeNix.Geometry.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Geometry.Formulas
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Ignition.Editor
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MCAD
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MaterialManagement.Modeling
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Member
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MemberProblem
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ModeledTruss.Structural
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.PluginSupport
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.PluginSupport.MXFExport
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.PluginSupport.MaterialsAccess
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.PluginSupport.ModelDataSupport.SearchAndView
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.PluginSupport.OutsidersAccess
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.PluginSupport.OutsidersAccess.Estimation
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.PluginSupport.OutsidersAccess.Estimation.LinearEntity
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Settings.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Truss.Helper.Properties
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.VersionControl.Settings
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.VersionControl.Support
{
    internal static class NamespaceMarker
    {
    }
}

namespace OptiAddin.FloorJoistFramingObjects
{
    internal static class NamespaceMarker
    {
    }
}

namespace UtilsLib.Extensions
{
    internal static class NamespaceMarker
    {
    }
}
