namespace LormeNix.Foundation.Core.Collections
{
    /// <summary>
    /// The data mover's command-line utilities (part 138) import this namespace and call none of
    /// its types. This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Foundation.Core.Faults
{
    /// <summary>
    /// The same for this namespace, imported by the same file of part 138.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
