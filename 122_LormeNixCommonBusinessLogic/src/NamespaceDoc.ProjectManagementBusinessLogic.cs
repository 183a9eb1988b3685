// Namespaces that the project management business controllers (part 180) import and of which they
// use no type. These holders only make the namespaces exist so the usings compile.
namespace LormeNix.Common.BusinessLogic.DocumentManagement
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Common.BusinessLogic.LotsMasterSchedule
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Common.BusinessLogic.Planning
{
    public static class NamespaceDoc
    {
    }
}
