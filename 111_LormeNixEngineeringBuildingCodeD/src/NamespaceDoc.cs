namespace LormeNix.Engineering.BuildingCode.Resources
{
    /// <summary>
    /// The building code properties (part 225) import this namespace and use none of its types;
    /// this holder only makes the namespace exist.
    /// </summary>
    public static class NamespaceDoc { }
}
