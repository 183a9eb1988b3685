namespace LormeNix.Administration.Resources.Errors
{
    /// <summary>
    /// The administration DACs (part 083) imports this namespace and uses none of its types. This holder only makes the
    /// namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
