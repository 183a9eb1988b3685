// Namespaces that the reporting UI's files (part 050) import and of which they use no type; one
// empty holder each makes the namespace exist in this assembly.
namespace LormeNix.Reporting.BusinessEntities.Names
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessEntities.QueryMappings
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessEntities.StringLookups
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessEntities.Reports
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessEntities.Common
{
    public static class NamespaceDoc { }
}
