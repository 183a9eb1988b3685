namespace LormeNix.Utilities.DeserializeMaterials
{
    /// <summary>
    /// The truss analog (part 274) imports this namespace and uses none of its types (its material
    /// lookups are in LormeNix.Utilities); this holder only makes the namespace exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
