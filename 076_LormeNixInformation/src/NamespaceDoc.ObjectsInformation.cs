namespace LormeNix.Objects.Information
{
    /// <summary>
    /// Parts 167 and 168 import this namespace (this assembly's name) and use none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Objects.Information.Analysis
{
    /// <summary>
    /// Part 168's splice failure kinds import this namespace and use none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
