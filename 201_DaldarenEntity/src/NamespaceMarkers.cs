// The enum's file imports this LormeNix namespace, which no part holds, and calls none of its
// types; one empty class lets the using directive compile.

namespace LormeNix.Shared
{
    internal static class NamespaceMarker
    {
    }
}
