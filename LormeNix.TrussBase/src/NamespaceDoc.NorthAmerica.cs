namespace LormeNix.TrussBase.Interfaces.Material
{
    /// <summary>
    /// The North American building codes (part 226) import this namespace and use none of its types;
    /// this holder only makes the namespace exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
