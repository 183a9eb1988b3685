// Files of this part import these namespaces, which no part holds, and call none of their types;
// each holds one empty class so that the using directives compile.

namespace Daldaren.Workspace.Core
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Utilities.PropertyFramework
{
    internal static class NamespaceMarker
    {
    }
}
