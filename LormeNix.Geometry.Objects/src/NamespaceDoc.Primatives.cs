namespace LormeNix.Geometry.Objects.Primatives
{
    /// <summary>
    /// Part 168's mechanical zone imports this namespace and uses none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
