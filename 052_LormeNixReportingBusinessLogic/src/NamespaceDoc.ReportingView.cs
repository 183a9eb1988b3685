// Namespaces that the report windows (part 100) import and of which they use no type; one empty
// holder each makes the namespace exist in this assembly.

namespace LormeNix.Reporting.BusinessLogic.Commands
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessLogic.ConfigurationManagement
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessLogic.Plugin
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessLogic.PrintManagement
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessLogic.Queries
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessLogic.Utilities
{
    public static class NamespaceDoc { }
}
