// Namespaces that the project management business controllers (part 180) import and of which they
// use no type. These holders only make the namespaces exist so the usings compile.
namespace LormeNix.Common.BusinessEntities.DocumentManagement
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Common.BusinessEntities.GeneralCostingPricingConfiguration
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Common.BusinessEntities.LotsMasterSchedule
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Common.BusinessEntities.Planning
{
    public static class NamespaceDoc
    {
    }
}
