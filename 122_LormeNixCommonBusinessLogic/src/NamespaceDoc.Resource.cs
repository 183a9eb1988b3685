namespace LormeNix.Common.DataAccess.Resource
{
    /// <summary>
    /// The model controller imports this namespace and calls none of its types. This holder only
    /// makes the namespace exist so the using compiles. It stands here, not in the data access
    /// (part 074): there it would hide the string table that the DACs name as Resource.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
