namespace QualaRio.Lateral
{
    /// <summary>
    /// The report generator (part 023) imports this namespace and calls none of its types.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace QualaRio.Load
{
    /// <summary>
    /// The report generator (part 023) imports this namespace and calls none of its types.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
