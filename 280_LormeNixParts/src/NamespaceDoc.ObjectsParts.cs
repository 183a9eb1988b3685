namespace LormeNix.Objects.Parts
{
    /// <summary>
    /// Parts 167, 168, 189 and 278 import this namespace (this assembly's name) and use none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Objects.Parts.Interfaces
{
    /// <summary>
    /// Part 168's joint design data imports this namespace and uses none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
