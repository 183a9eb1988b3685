// Namespaces of the single member analysis and design that the single member design engine
// (part 184) imports and of which it uses no type. These holders only make the namespaces exist so
// the usings compile.
namespace LormeNix.Structure.SingleMemberDesign
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.SingleMemberAnalysis.NorthAmerica
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.SingleMemberAnalysisEngine.NorthAmerica
{
    public static class NamespaceDoc
    {
    }
}
