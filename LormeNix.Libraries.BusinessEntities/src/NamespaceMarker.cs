namespace LormeNix.Libraries.BusinessEntities.Entities
{
    /// <summary>
    /// The truss library's metadata (part 095) imports this namespace and calls none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
