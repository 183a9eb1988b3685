namespace LormeNix.BuildingCode.NorthAmerica.Option.PlateTrussOption
{
    /// <summary>
    /// Part 276 (the truss defaults) imports this namespace and uses none of its types;
    /// this holder only makes the namespace exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.BuildingCode.NorthAmerica.Option.Any
{
    /// <summary>
    /// The same for this namespace, imported by part 276.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
