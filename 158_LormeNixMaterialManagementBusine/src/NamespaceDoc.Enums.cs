namespace LormeNix.MaterialManagement.BusinessEntities.Enums
{
    /// <summary>
    /// The data mover's template utilities (part 138) import this namespace and call none of its
    /// types. This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
