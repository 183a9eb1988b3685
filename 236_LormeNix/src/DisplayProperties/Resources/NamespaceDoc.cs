namespace LormeNix.DisplayProperties.Resources
{
    /// <summary>
    /// Part 236's composite display properties import this namespace and call none of its types. This holder only makes
    /// the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
