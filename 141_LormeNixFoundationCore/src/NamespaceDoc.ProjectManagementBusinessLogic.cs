// Namespaces that the project management business controllers (part 180) import and of which they
// use no type. These holders only make the namespaces exist so the usings compile.
namespace LormeNix.Foundation.Core.Resources
{
    public static class NamespaceDoc
    {
    }
}
