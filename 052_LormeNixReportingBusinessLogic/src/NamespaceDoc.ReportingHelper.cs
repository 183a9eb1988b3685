// Namespaces that the reporting UI helper's files (part 057) import and of which they use no type;
// one empty holder each makes the namespace exist in this assembly.
namespace LormeNix.Reporting.BusinessLogic.Printing
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessLogic.Hosts
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessLogic.Helpers
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessLogic.SecurityFramework
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessLogic.Printing.LormeNixLabelPrinter
{
    public static class NamespaceDoc { }
}
