namespace LormeNix.Infrastructure.Common.SystemEn
{
    /// <summary>
    /// The delivery service's processor (part 097) imports this namespace and uses none of its
    /// types. This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
