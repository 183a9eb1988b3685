namespace LormeNix.Infrastructure.Serialization
{
    /// <summary>
    /// The material records (part 161) import this namespace and call none of its types. This
    /// holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
