namespace LormeNix.BuildingCode.NorthAmerica.DeadLoads
{
    /// <summary>
    /// The load case (part 278) imports this namespace and uses none of its types; this holder only
    /// makes the namespace exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.BuildingCode.NorthAmerica.LiveLoads
{
    /// <summary>
    /// The same for this namespace, imported by the load case (part 278).
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.BuildingCode.NorthAmerica.Wind
{
    /// <summary>
    /// The same for this namespace, imported by the load case (part 278).
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
