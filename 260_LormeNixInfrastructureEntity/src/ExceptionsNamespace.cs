namespace LormeNix.Infrastructure.Entity.Exceptions
{
    /// <summary>
    /// The material providers (part 163) import this namespace and call none of its types. This
    /// holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
