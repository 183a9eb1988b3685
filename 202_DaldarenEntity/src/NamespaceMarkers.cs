// Files of this part (EntityTruss.dll) import these namespaces, which no part holds, and use
// none of their types; each holds one empty class so that the using directives compile.

namespace Daldaren.AutoDimension.BusinessLogic
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.AutoDimension.ServiceInterfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.BusinessEntityBase
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.BusinessEntityBase.DependencyTracking
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.BusinessInterfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.CRA.ServiceInterfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ESTransferObjects
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Engineering.RoofBracing
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Engineering.TrussProfiles
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.Colors
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.TrussDetails.AutoAnnotations
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.VerticalBlocking
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Framework.Stream
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Framework.Stream.Building
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Global_Functions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Helper.Display
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Helper.Display.Building
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Layers
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.MemberProblemEvaluation
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ModelEntity
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Properties
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.RoofCommon.MemberProblems
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.Accessory.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.AutoDimension.CastToInterfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.EntityImportDefaults
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.OrthogonalSystem
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.Values
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.DisplayProperties.Building
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.DisplayProperties.DisplaySettings
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.DisplayProperties.DisplaySettings.MaterialPerspective
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.LabelUtilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.TrussMembers
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ToolWindows.BaseInterfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ToolWindows.BaseInterfaces.BaseClasses
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Tools.Mitreing
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.TruCAD.ModelDataProvider.Entity
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Utilities.Logging
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Utilities.StrongTypes
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Widgets
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.Convertor
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.EntityType.BusinessEntities.Daldaren.EntityType.BusinessEntities.ActiveManager
{
    internal static class NamespaceMarker
    {
    }
}
