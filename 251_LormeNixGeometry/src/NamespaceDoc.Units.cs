namespace LormeNix.Geometry.Units
{
    /// <summary>
    /// The connection design engine (part 106) imports this namespace and calls none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
