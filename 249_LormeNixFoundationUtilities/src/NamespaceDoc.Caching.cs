namespace LormeNix.Foundation.Utilities.Caching
{
    /// <summary>
    /// The configuration block component (part 229) imports this namespace and calls none of its
    /// types. This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
