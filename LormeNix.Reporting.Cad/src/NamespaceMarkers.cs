// The frame image renderer (part 090) imports these namespaces and calls none of their types; each holds one empty class so that the using directives compile.

namespace LormeNix.Reporting.Cad
{
    internal static class CadNamespaceMarker
    {
    }
}
