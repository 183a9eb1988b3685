namespace LormeNix.Reporting.BusinessExceptions
{
    /// <summary>
    /// Files of the reporting business logic (part 052) import this namespace and call none of
    /// its types; this holder only makes it exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
