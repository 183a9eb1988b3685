// Namespaces that the reporting UI helper's files (part 057) import and of which they use no type;
// one empty holder each makes the namespace exist in this assembly.
namespace LormeNix.Foundation.Utilities.ENSFilter
{
    public static class NamespaceDoc { }
}
