namespace LormeNix.ProjectManagement.BusinessEntities.Seals
{
    /// <summary>
    /// The management Transfer Center wrapper (part 150) imports this namespace and uses none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
