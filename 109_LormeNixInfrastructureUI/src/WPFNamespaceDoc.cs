namespace LormeNix.Infrastructure.UI.WPF
{
    /// <summary>
    /// The logon window's view model (part 146) imports this namespace and calls none of its types. This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Infrastructure.UI.ViewModel
{
    /// <summary>
    /// The same for this namespace, imported by the same part.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
