// Namespaces that the project management entities (part 179) import and of which they use no
// type. These holders only make the namespaces exist so the usings compile.
namespace LormeNix.Common.BusinessEntities.ExchangeIntegration
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Common.BusinessEntities.FramingModel
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Common.BusinessEntities.ProductionManagement.Building
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Common.BusinessEntities.TransactionLocation
{
    public static class NamespaceDoc
    {
    }
}
