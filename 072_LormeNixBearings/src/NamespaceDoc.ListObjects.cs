namespace LormeNix.Bearings.ListObjects
{
    /// <summary>
    /// Part 168's piggyback reference lines import this namespace and use none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
