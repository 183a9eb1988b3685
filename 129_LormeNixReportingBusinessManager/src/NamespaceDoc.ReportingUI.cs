// Namespaces that the reporting UI's files (part 050) import and of which they use no type; one
// empty holder each makes the namespace exist in this assembly.
namespace LormeNix.Reporting.BusinessManagers.Names
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessManagers.StringLookups
{
    public static class NamespaceDoc { }
}
