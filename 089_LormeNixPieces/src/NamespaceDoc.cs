namespace LormeNix.Pieces.Interfaces
{
    /// <summary>
    /// The truss model (part 273) imports this namespace and uses none of its types; this holder
    /// only makes the namespace exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
