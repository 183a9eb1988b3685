namespace LormeNix.Objects.Defaults.Objects
{
    /// <summary>
    /// Part 168's joint design data imports this namespace and uses none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Objects.Defaults.Objects.Interfaces
{
    /// <summary>
    /// Part 168's joint design data imports this namespace and uses none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
