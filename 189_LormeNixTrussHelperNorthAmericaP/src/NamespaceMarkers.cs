// Files of this part (LormeNix.TrussHelper.NorthAmericaPlugin.dll) import these namespaces, which no part
// that is built holds; each holds one empty class so that the using directives compile.

namespace LormeNix.Analogs.Analog
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Analogs.Analysis.Objects
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Analogs.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Analogs.Model
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Analogs.Objects
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Bearings.Objects.Identifier
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Bearings.Objects.WallEndCutInfo
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.BuildingCode.EntityType
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.BuildingCode.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.BuildingCode.SCA
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.CommonObjects
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.JobManSettings
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Defaults.Display
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.DeserializeMaterials.Objects
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Diagnostics
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.DragDrop.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.EngineeringApp.BusinessEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.EngineeringApp.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.EngineeringApplication
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.EntityTypes.Data
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.EntityTypes.Managers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Exceptions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.FabOpti
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.Enums
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Geometry.Calculations
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Geometry.Testing
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Geometry.Utilities.ExtensionMethods
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Helpers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.JobToCut
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Loading.Basis
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Loading.ExtensionMethods
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Loading.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Loading.Objects
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Loading.UniformDistributedLoad
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Material.MaterialsAPI.Entity
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Material.MaterialsAPI.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MaterialManagement.BusinessEntities.AlmedexMaterials
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MaterialManagement.DATModel.NorthAmerica
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MaterialManagement.DeserializeMaterials.Entities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MaterialManagement.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.MaterialManagementCommon
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ModeledTrussHelpers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Objects.Bearings
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Objects.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Objects.EntityType
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Objects.Settings
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.OptimalConversion
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Overrides
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Overrides.OverrideTypeUtility
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Pieces.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reinforcements
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Settings.Interface
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Trigonometry
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Truss.Annotations
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Truss.Base.Plugin.Interface
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Truss.Helper.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Truss.Helper.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Truss.Helpers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Truss.Helpers.BirdsMouthServices
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Truss.Helpers.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Truss.Helpers.Libraries
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Truss.Helpers.Wizards.Managers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Truss.Interfaces.TrussHelper
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Truss.PluginInterfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.TrussBase.Analysis
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.TrussBase.Helpers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.TrussBase.Helpers.DeflectionResults
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.TrussHelper.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.TrussHelper.ExtensionMethods
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.TrussHelper.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.TrussHelpers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.TrussHelpers.Interface.ROB
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.TrussHelpers.Logging
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.TrussUtils
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Utilities.Deserialize
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnitClass
{
    internal static class NamespaceMarker
    {
    }
}
