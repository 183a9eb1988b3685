namespace Lormenix.Datatypes
{
    /// <summary>
    /// The member design engine (part 071) imports this namespace and calls none of its types.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
