namespace LormeNix.Persistence.Utilities.Primitives
{
    /// <summary>
    /// The materials of the Daldaren base (part 328) import this namespace and call none of its
    /// types. This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
