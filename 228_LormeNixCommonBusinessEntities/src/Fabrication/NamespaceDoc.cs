namespace LormeNix.Common.BusinessEntities.Fabrication
{
    /// <summary>
    /// The common UI's dialog service (part 233) import this namespace and call none of its types. This holder only makes the
    /// namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
