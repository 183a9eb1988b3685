// Namespaces that the report windows (part 100) import and of which they use no type; one empty
// holder each makes the namespace exist in this assembly.

namespace LormeNix.Foundation.Core.Helpers
{
    public static class NamespaceDoc { }
}
