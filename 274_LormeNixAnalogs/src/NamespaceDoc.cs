namespace LormeNix.Analog.Objects
{
    /// <summary>
    /// The namespace named after this assembly (LormeNix.Analog.Objects.dll), which the analog imports
    /// and uses no type of: the analog's classes are in LormeNix.Analogs. This holder only makes it exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Debugging
{
    /// <summary>
    /// The analog (Analog.cs) imports this namespace and uses none of its types; this holder only
    /// makes the namespace exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
