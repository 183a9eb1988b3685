namespace LormeNix.BuildingCode.NorthAmerica.NAEngineering.Geometry
{
    /// <summary>
    /// The bearings (part 072) import this namespace and use none of its types; this holder only makes
    /// the namespace exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
