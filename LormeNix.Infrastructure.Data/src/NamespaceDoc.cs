namespace LormeNix.Infrastructure.Data
{
    /// <summary>
    /// The reporting business logic (part 052) imports this namespace and calls none of its
    /// types. This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
