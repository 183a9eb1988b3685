namespace LormeNix.Truss.Helper.Interfaces
{
    /// <summary>
    /// TrussLibraryUIApi imports this namespace and calls none of its types. This holder only
    /// makes the namespace exist so the using compiles.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
