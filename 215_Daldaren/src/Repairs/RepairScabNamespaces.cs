// The repair scab entity (Entity/TrussDesignRepairScab.cs) imports these namespaces, which no part
// holds, and calls none of their types; each holds one empty class so that the using directives compile.

namespace Daldaren.Analysis
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Auditing
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Bearings
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Builder
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.TrussBase.BusinessLogic.Utilities.TopologyExtensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Utilities.Comparers
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Data.Cutting
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.DataAccess
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.TrussBase.DataAccess
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.TrussBase.Database.Utility
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Foundation.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.HelperObjects.Displaying
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.History
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Log
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Interfaces.ModelData
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ModelObjects.Elements
{
    internal static class NamespaceMarker
    {
    }
}

namespace ModelObjects.Layout.Strongback
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Persistence.Utilities.ObjectSerialization
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.BuildingCode.Objects
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.BuildingCode.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.Objects
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.TrussBase.DataAccess
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Geometry.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.TrussHelper.UtilityObjects
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Utilities.VisualComponents
{
    internal static class NamespaceMarker
    {
    }
}
