// GenericBeamMultifamilyLabelSettings.cs imports this namespace, which no part holds, and uses none
// of its types: an empty class lets the using directive compile.

namespace LormeNix.BuildingCode.DisplayProperties
{
    internal static class NamespaceMarker
    {
    }
}
