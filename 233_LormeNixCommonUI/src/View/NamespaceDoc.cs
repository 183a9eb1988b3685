namespace LormeNix.Common.UI.View
{
    /// <summary>
    /// The postal address view model of this part import this namespace and call none of its types. This holder only makes the
    /// namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
