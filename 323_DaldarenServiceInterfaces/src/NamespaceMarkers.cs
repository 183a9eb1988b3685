// Files of this part (ServiceInterfaces.dll) import these namespaces, which no part that is built
// holds, and use none of their types; each holds one empty class so that the using directives
// compile.
namespace Daldaren.BcdManager
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.BuildingCode
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Computations.Shared
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.DisplayProperties
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.DisplayableElements
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Drawing
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.EditPoints
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Logging
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Material
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ModeledTruss.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Persistence.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.TrussModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Truss.Helper.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.TrussModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Defaults
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.BillOfMaterials
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Materials.ModelAccess
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.UniversalTrussGrouping
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.EntityManager
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Geometry.Polygon
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ModeledTruss.Enums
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
