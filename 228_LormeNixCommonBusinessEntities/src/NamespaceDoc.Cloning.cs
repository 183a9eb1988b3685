namespace LormeNix.Common.BusinessEntities.Cloning
{
    /// <summary>
    /// The material business entities (part 158) import this namespace and call none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
