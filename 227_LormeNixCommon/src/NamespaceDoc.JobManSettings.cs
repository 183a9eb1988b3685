namespace LormeNix.Common.Logging
{
    /// <summary>
    /// The job settings (part 167) import this namespace and use none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Common.Objects
{
    /// <summary>
    /// The same for this namespace, imported by the job settings (part 167).
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
