namespace LormeNix.Parts.Utilities
{
    /// <summary>
    /// The job settings (part 167) import this namespace and use none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
