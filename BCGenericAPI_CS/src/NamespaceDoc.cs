namespace BCGenericAPI_CS
{
    /// <summary>
    /// The report's wall product list (part 023) imports this namespace and calls none of its types.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace BCGenericAPI_CS.CalcInterface.Wall.ResultProcessor
{
    /// <summary>
    /// The report's wall cautions table (part 023) imports this namespace and calls none of its types.
    /// This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
