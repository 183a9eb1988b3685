namespace LormeNix.Common.ConfigurationBlockComponent.Logic.Base
{
    /// <summary>
    /// The organization manager's interface imports this namespace and calls none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
