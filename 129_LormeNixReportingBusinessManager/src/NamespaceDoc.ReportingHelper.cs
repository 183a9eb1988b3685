// Namespaces that the reporting UI helper's files (part 057) import and of which they use no type;
// one empty holder each makes the namespace exist in this assembly.
namespace LormeNix.Reporting.BusinessManagers.Printing
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessManagers.Services
{
    public static class NamespaceDoc { }
}
