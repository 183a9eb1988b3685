// Namespaces that the reporting UI helper's files (part 057) import and of which they use no type;
// one empty holder each makes the namespace exist in this assembly.
namespace LormeNix.Reporting.ReportEngine.Filtering
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.ReportEngine.BusinessEntities
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.ReportEngine.Core.DataPlugins
{
    public static class NamespaceDoc { }
}
