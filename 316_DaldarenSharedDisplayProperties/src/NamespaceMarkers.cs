// A file of this part imports this namespace, which no part holds, and calls none of its types;
// it holds one empty class so that the using directive compiles.

namespace Daldaren.Shared.PanelStacking.Objects
{
    internal static class NamespaceMarker
    {
    }
}
