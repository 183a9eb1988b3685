namespace LormeNix.Bearings.Objects
{
    /// <summary>
    /// The truss analog (part 274) imports this namespace and uses none of its types; the bearings are
    /// in LormeNix.Bearings. This holder only makes the namespace exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
