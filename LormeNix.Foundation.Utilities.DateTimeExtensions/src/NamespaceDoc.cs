namespace LormeNix.Foundation.Utilities.DateTimeExtensions
{
    /// <summary>
    /// The infrastructure controllers (part 254) import this namespace and call none of its types.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
