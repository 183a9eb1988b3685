// Namespaces that the reporting business managers (part 129) import and of which they use no type; one
// empty holder each makes the namespace exist in this assembly.
namespace LormeNix.Reporting.BusinessEntities.Validation
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessEntities.Targets
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessEntities.Queries
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessEntities.Integration
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessEntities.EnterpriseNodes
{
    public static class NamespaceDoc { }
}
