namespace LormeNix.Calc.Woodruntime
{
    /// <summary>
    /// The member design engine (part 071) imports this namespace and calls none of its types.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Calc.Woodruntime.ProxyObjects
{
    /// <summary>
    /// The member design engine (part 071) imports this namespace and calls none of its types.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Calc.Woodruntime.DataObjects
{
    /// <summary>
    /// The member design engine (part 071) imports this namespace and calls none of its types.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
