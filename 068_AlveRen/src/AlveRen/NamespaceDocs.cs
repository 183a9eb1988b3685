namespace AlveRen.Lumber
{
    /// <summary>
    /// The report's summary tables (part 023) import this namespace and call none of its types.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace AlveRen.WallDesign
{
    /// <summary>
    /// The report's wall openings table (part 023) imports this namespace and calls none of its types.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
