namespace LormeNix.MaterialManagement.BusinessManagers.Logic
{
    /// <summary>
    /// The materials API (part 159) imports this namespace and calls none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
