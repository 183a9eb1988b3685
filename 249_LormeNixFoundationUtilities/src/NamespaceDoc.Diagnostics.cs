namespace LormeNix.Foundation.Utilities.Diagnostics
{
    /// <summary>
    /// The common business entities (part 228) import this namespace and call none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Foundation.Utilities.SecurityManagement
{
    /// <summary>
    /// The same for this namespace, imported by the same part.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
