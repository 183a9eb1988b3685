// Namespaces that the reporting business managers (part 129) import and of which they use no type; one
// empty holder each makes the namespace exist in this assembly.
namespace LormeNix.Infrastructure.Entity.EntityConverting
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Infrastructure.Entity.Instances.Converters
{
    public static class NamespaceDoc { }
}
