// Namespaces that the reporting business managers (part 129) import and of which they use no type; one
// empty holder each makes the namespace exist in this assembly.
namespace LormeNix.Reporting.BusinessManagers.Utilities
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessManagers.Targets
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessManagers.ReportDesigns
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessManagers.Projects
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessManagers.EnterpriseDataSources
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessManagers.DataModels
{
    public static class NamespaceDoc { }
}
