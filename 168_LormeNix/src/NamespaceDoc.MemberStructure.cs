namespace LormeNix.Objects.Truss.MemberStructure
{
    /// <summary>
    /// Part 166's engineering application settings import this namespace and use none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
