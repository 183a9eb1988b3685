namespace LormeNix.Common.UI.Enums
{
    /// <summary>
    /// The Material Consolidator's start (part 214) imports this namespace and calls none of its
    /// types. This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Common.UI.ViewModels
{
    /// <summary>
    /// The same for this namespace, imported by the same file of part 214 (and by part 100).
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
