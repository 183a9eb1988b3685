namespace QuabeVoResources.Language
{
    /// <summary>
    /// The report's horizontal member tables (part 023) import this namespace and call none of its types.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
