namespace LormeNix.Infrastructure.ManagerBC.Exceptions
{
    /// <summary>
    /// The security manager controllers of the logon component (part 146) import this namespace and call none of its types. This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
