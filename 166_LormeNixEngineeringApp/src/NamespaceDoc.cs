namespace LormeNix.Objects.EngineeringApp
{
    /// <summary>
    /// Part 086's Mi limits import this assembly's name as a namespace and use none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Exceptions
{
    /// <summary>
    /// Part 166's settings (and part 189) import this namespace (no part holds it) and use none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Defaults.Common
{
    /// <summary>
    /// Part 166's settings import this namespace (no part holds it) and use none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.MiDes.Common
{
    /// <summary>
    /// Part 166's application settings import this namespace (no part holds it) and use none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
