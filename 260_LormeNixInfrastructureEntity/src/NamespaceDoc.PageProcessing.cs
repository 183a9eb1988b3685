// Namespaces that the page processing service's files (part 039) import and of which they use no type; one
// empty holder each makes the namespace exist in this assembly.
namespace LormeNix.Infrastructure.Entity.Documents
{
    public static class NamespaceDoc { }
}
