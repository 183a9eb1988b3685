namespace LormeNix.Foundation.Utilities.Extension
{
    /// <summary>
    /// The administration enumerations (part 136) import this namespace and use none of its
    /// types. This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Foundation.Utilities.Globalization
{
    /// <summary>
    /// The administration enumerations (part 136) import this namespace and use none of its
    /// types. This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
