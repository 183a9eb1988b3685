namespace LormeNix.Geometry.Primitive
{
    /// <summary>
    /// Part 276 (the truss defaults) imports this namespace and uses none of its types;
    /// this holder only makes the namespace exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
