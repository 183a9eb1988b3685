// Namespaces of this part that its files import and of which they use no type; one empty holder
// each makes the namespace exist so the using directives compile.
namespace LormeNix.ProjectManagement.BusinessEntities.ConstructionEntities
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.FramingModel
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.IntegrationManagement.JobManagement.JdtInfo
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ItemCostingPricing
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Logging
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Orders
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ProcessingManagement
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ProductComponentStructures
{
    public static class NamespaceDoc
    {
    }
}

// Imported and not used by the project models' contexts (part 017).
namespace LormeNix.ProjectManagement.BusinessEntities.Enums
{
    public static class NamespaceDoc
    {
    }
}
