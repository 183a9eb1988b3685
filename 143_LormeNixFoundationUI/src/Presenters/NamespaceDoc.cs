namespace LormeNix.Foundation.UI.Presenters
{
    /// <summary>
    /// The common UI's status bar (part 233) import this namespace and call none of its types. This holder only makes the
    /// namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
