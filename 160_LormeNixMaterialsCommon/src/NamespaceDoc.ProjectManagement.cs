// Namespaces that the project management entities (part 179) import and of which they use no
// type. These holders only make the namespaces exist so the usings compile.
namespace LormeNix.Materials.Common.Interfaces
{
    public static class NamespaceDoc
    {
    }
}
