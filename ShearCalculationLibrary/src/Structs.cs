// Part of ShearCalculationLibrary: part 330 imports this namespace and uses none of its types.
namespace ShearCalculationLibrary.ProgramData.Structs
{
    internal static class NamespaceMarker
    {
    }
}
