namespace LormeNix.Infrastructure.BaseClasses.Globalization
{
    /// <summary>
    /// The transaction manager (part 263) imports this namespace and calls none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
