// Namespaces that the reporting business managers (part 129) import and of which they use no type; one
// empty holder each makes the namespace exist in this assembly.
namespace LormeNix.Reporting.ReportEngine.ReportGrid
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.ReportEngine.Parameters
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.ReportEngine.Interface
{
    public static class NamespaceDoc { }
}
