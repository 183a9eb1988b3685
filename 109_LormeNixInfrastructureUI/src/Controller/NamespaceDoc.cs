namespace LormeNix.Infrastructure.UI.Controller
{
    /// <summary>
    /// The common UI's grid customizations and converters (part 233) import this namespace and
    /// call none of its types. This holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
