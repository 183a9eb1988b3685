// Namespaces of this part that its files import and of which they use no type; one empty holder
// each makes the namespace exist so the using directives compile.
namespace LormeNix.Management.Projects.EntityFramework.Models.Mapping
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Management.Projects.EntityFramework.Models.ViewModels.Items
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Management.Projects.EntityFramework.Models.ViewModels.Sets
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Management.Projects.EntityFramework.Models.ViewModels.Groups
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Management.Projects.EntityFramework.Models.Configurations
{
    public static class NamespaceDoc
    {
    }
}
