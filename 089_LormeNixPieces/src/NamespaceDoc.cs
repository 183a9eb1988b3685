namespace LormeNix.Pieces.Interfaces
{
    /// <summary>
    /// The truss model (part 273) and the hanger design engine (part 106) import this namespace and
    /// use none of its types; this holder
    /// only makes the namespace exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
