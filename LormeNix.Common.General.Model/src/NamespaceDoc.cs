namespace LormeNix.Common.General.Model.Formula
{
    /// <summary>
    /// The formulas' dynamic values (part 228) import this namespace and call none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Common.General.Model.UI.Properties
{
    /// <summary>
    /// The same for this namespace, imported by the same file.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
