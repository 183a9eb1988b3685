// Files of this part (ManagerEngineeringProcess.dll) import these namespaces, which no part holds,
// and use none of their types; each holds one empty class so that the using directives compile.
namespace Daldaren.Entities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.EntityFloorContainer
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.EntityPlane
{
    internal static class NamespaceMarker
    {
    }
}

namespace EntityRoofSolid
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Integration.Utilities
{
    internal static class NamespaceMarker
    {
    }
}
