// The report windows (part 100) import this namespace and call none of its types; it holds
// one empty class so that the using directives compile.

namespace LormeNix.Foundation.Entity.Validation
{
    public static class NamespaceDoc { }
}
