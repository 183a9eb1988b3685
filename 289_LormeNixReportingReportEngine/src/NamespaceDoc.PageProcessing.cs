// Namespaces that the page processing service's files (part 039) import and of which they use no type; one
// empty holder each makes the namespace exist in this assembly.
namespace LormeNix.Reporting.ReportEngine.Instructions.BusinessRules
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.ReportEngine.Constants.ReportElements
{
    public static class NamespaceDoc { }
}
