// Namespaces that the report windows (part 100) import and of which they use no type; one empty
// holder each makes the namespace exist in this assembly.

namespace LormeNix.Reporting.Helper.Compilation
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.Helper.Types
{
    public static class NamespaceDoc { }
}
