namespace ReportingUtils
{
    /// <summary>
    /// ContextHelper imports this namespace, which no part holds, and uses none of its types.
    /// This holder only makes the namespace exist so the using compiles.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
