// Namespaces that the spanning member design (part 184) imports and of which it uses no type; no
// part holds them. These holders only make the namespaces exist so the usings compile.
namespace LormeNix.CSharpWrapper
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.CombinedSectionFactorLoading
{
    public static class NamespaceDoc
    {
    }
}
