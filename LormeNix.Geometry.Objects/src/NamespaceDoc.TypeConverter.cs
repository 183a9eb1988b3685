namespace LormeNix.Geometry.Objects.TypeConverter
{
    /// <summary>
    /// The analysis model (part 275) imports this namespace and uses none of its types. This holder only makes the namespace exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
