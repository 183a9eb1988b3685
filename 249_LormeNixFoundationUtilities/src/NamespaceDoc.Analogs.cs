namespace LormeNix.Foundation.Utilities.Windows
{
    /// <summary>
    /// The truss analog (part 274) imports this namespace and uses none of its types; this holder only
    /// makes the namespace exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
