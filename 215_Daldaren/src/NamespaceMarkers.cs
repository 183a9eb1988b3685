// Files of this part import these Daldaren namespaces, which no part holds, and call none of their
// types; each holds one empty class so that the using directives compile.

namespace Daldaren.Factory
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Lumber
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Tools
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

namespace LormeNix.Engineering.Materials
{
    internal static class NamespaceMarker
    {
    }
}
