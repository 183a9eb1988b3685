namespace LormeNix.EntityType.BusinessManagers.Tools
{
    /// <summary>
    /// The material business model (part 105) imports this namespace and calls none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
