namespace LormeNix.ManagementApp.Interfaces.Common
{
    /// <summary>
    /// The project management entities (part 179) import this namespace and use none of its
    /// types. This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
