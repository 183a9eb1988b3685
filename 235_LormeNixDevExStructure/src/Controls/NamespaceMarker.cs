// Part 326's OptionExclusionControl imports this namespace and calls none of its types; the class
// lets the using directive compile.
namespace LormeNix.DevEx.Structure.Controls
{
    internal static class NamespaceMarker
    {
    }
}
