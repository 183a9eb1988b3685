namespace LormeNix.Infrastructure.Resources.Security
{
    /// <summary>
    /// The facility material and constant value business controllers (part 137) import this
    /// namespace and use none of its types. This holder only makes the namespace exist so the
    /// using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
