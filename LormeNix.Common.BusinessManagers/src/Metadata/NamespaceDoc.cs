namespace LormeNix.Common.BusinessManagers.Metadata
{
    /// <summary>
    /// The common UI's query model rule (part 233) and others import this namespace and call none of its types. This holder only makes the
    /// namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
