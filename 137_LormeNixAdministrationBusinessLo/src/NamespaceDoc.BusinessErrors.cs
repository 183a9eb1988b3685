namespace LormeNix.Administration.BusinessErrors
{
    /// <summary>
    /// The operations cost business controllers of this part import this namespace and use none of
    /// its types. This holder only makes the namespace exist so the usings compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
