namespace LormeNix.Pieces.Interfaces
{
    /// <summary>
    /// The truss model (part 273), the hanger design engine (part 106) and the project management
    /// entities (part 179) import this namespace and use none of its types; this holder only makes
    /// the namespace exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
