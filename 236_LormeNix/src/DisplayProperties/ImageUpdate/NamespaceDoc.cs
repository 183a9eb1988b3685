namespace LormeNix.DisplayProperties.ImageUpdate
{
    /// <summary>
    /// Part 236's property delegates import this namespace and call none of its types. This holder only makes
    /// the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
