namespace LormeNix.Infrastructure.Common.Constants
{
    /// <summary>
    /// The synchronization hooks of the manager controllers (part 263) import this namespace and
    /// call none of its types. This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Infrastructure.Common.Resources.Strings
{
    /// <summary>
    /// The same for this namespace, imported by the same file of part 263.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
