namespace DataProtocols
{
    /// <summary>
    /// The result mining's web utilities (part 056) import this namespace and call none of its types.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
