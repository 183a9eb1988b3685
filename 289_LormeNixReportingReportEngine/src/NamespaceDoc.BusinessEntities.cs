// Namespaces that the reporting business entities (part 093) import and of which they use no
// type; one empty holder each makes the namespace exist in this assembly.
namespace LormeNix.Reporting.ReportEngine.Common.Localization
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.ReportEngine.Globalization
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.ReportEngine.BaseEntity
{
    public static class NamespaceDoc { }
}
