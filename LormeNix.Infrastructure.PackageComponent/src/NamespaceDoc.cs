namespace LormeNix.Infrastructure.PackageComponent
{
    /// <summary>
    /// The reporting business managers (part 129) import this namespace and call none of its
    /// types. This holder only makes the namespace exist so the using directive compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
