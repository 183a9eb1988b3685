// Namespaces that the project management business controllers (part 180) import and of which they
// use no type. These holders only make the namespaces exist so the usings compile.
namespace LormeNix.Infrastructure.Attributes
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Infrastructure.Querying
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Infrastructure.Entity.Queries
{
    public static class NamespaceDoc
    {
    }
}
