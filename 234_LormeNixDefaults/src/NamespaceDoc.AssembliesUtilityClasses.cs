namespace LormeNix.Defaults.Assemblies
{
    /// <summary>
    /// Part 168's truss imports this namespace and uses none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Defaults.UtilityClasses
{
    /// <summary>
    /// Part 168's load modifications import this namespace and use none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
