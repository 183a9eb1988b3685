namespace LormeNix.TrussBase.Objects
{
    /// <summary>
    /// Parts 275, 167, 168 and 189 import this assembly's own name and use no type of the namespace (its
    /// classes are in LormeNix.TrussBase). This holder only makes the namespace exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
