// Namespaces that the administration business controllers (part 137) import and of which they use
// no type. These holders only make the namespaces exist so the usings compile.
namespace LormeNix.Common.BusinessEntities.InstanceFactories
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Common.BusinessEntities.ManufactureConfiguration.Process
{
    public static class NamespaceDoc
    {
    }
}
