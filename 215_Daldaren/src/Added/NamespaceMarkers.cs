// Files of this part import these Daldaren namespaces, which no part holds, and call none of their
// types; each holds one empty class so that the using directives compile.

namespace Daldaren.Factory
{
    internal static class NamespaceMarker
    {
    }
}
