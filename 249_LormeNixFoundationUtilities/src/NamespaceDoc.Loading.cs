namespace LormeNix.Foundation.Utilities.LormeNixException
{
    /// <summary>
    /// The load case (part 278) imports this namespace and calls none of its types. This holder
    /// only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
