namespace LormeNix.Foundation.UI.GridTools
{
    /// <summary>
    /// The management options window's view model (part 150) imports this namespace and uses none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
