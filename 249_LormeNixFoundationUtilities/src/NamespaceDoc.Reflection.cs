namespace LormeNix.Foundation.Utilities.Reflection
{
    /// <summary>
    /// The sync manager (part 232) imports this namespace and calls none of its types. This holder
    /// only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
