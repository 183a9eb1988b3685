namespace LormeNix.Administration.BusinessEntities.ManufacturingConfiguration
{
    /// <summary>
    /// The management report data items (part 119) import this namespace and use none of its
    /// types. This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
