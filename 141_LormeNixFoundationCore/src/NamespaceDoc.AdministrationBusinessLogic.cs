// A namespace that the administration business controllers (part 137) import through the alias
// Error and of which they use no type. This holder only makes the namespace exist so the usings
// compile.
namespace LormeNix.Foundation.Core.ErrorManager
{
    public static class NamespaceDoc
    {
    }
}
