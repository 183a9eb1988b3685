// A namespace of this part that three category providers import and of which they use no type;
// the holder only makes the namespace exist so the using compiles.
namespace LormeNix.Materials.ModelProvider.Sql { internal static class NamespaceDoc { } }
