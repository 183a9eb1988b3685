namespace LormeNix.EntityType.BusinessObjects
{
    /// <summary>
    /// The connection objects (part 130) import this namespace and call none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
