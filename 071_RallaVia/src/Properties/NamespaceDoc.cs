namespace RallaVia.Properties
{
    /// <summary>
    /// The member design engine's contract note and result views (part 071) import this namespace and call none of its types.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
