// The part imports these Daldaren namespaces, which no part holds, and calls none of their types;
// each holds one empty class so that the using directives compile.

namespace Daldaren.Generation
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Solver
{
    internal static class NamespaceMarker
    {
    }
}
