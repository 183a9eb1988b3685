namespace LormeNix.TrussBase.Core
{
    /// <summary>
    /// Part 299 (AlmedexTrussHelpers) imports this namespace and uses none of its types; this holder
    /// only makes the namespace exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.TrussBase.Interface
{
    /// <summary>
    /// Part 299 (AlmedexTrussHelpers) imports this namespace and uses none of its types; this holder
    /// only makes the namespace exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
