namespace LormeNix.Administration.Resources.BusinessEntities
{
    /// <summary>
    /// The rate group effective date business controller (part 137) imports this namespace and
    /// uses none of its types. This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
