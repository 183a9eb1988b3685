namespace LormeNix.Utilities.Interfaces
{
    /// <summary>
    /// The materials of the Daldaren base (part 328) import this namespace and call none of its
    /// types. This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Utilities.Messages
{
    /// <summary>
    /// The same for this namespace, imported by part 328.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Utilities.Reporting
{
    /// <summary>
    /// The same for this namespace, imported by part 328.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Utilities.Reporting.Fonts
{
    /// <summary>
    /// The same for this namespace, imported by part 328.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
