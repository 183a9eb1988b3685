// Namespaces that the reporting business managers (part 129) import and of which they use no type; one
// empty holder each makes the namespace exist in this assembly.
namespace LormeNix.Utilities.Configuration.Providers.DataMover
{
    public static class NamespaceDoc { }
}
