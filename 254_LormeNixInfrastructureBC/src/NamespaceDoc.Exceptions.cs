namespace LormeNix.Infrastructure.BC.Exceptions
{
    /// <summary>
    /// The query controller (part 122) imports this namespace and calls none of its types. This
    /// holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
