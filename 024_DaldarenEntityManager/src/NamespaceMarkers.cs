// Files of this part (ManagerRoofSolid.dll) import these namespaces, which no part holds, and use
// none of their types; each holds one empty class so that the using directives compile.
namespace Daldaren.Dependency
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Errors
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.PackageDependency
{
    internal static class NamespaceMarker
    {
    }
}
