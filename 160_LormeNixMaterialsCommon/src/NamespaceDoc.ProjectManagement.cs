// A namespace that the project management entities (part 179) import and of which they use no
// type (LormeNix.Materials.Common.BusinessEntities has its holder already). This holder only makes
// the namespace exist so the using compiles.
namespace LormeNix.Materials.Common.Interfaces
{
    public static class NamespaceDoc
    {
    }
}
