namespace LormeNix.Foundation.Utilities.Arrays
{
    /// <summary>
    /// The truss fixity of the materials common part (160) imports this namespace and calls none
    /// of its types. This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
