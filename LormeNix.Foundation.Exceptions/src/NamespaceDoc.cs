namespace LormeNix.Foundation.Exceptions
{
    /// <summary>
    /// The common business controllers (part 122) import this namespace and call none of its
    /// types. This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
