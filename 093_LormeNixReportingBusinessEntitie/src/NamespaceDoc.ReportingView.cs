// Namespaces that the report windows (part 100) import and of which they use no type; one empty
// holder each makes the namespace exist in this assembly.

namespace LormeNix.Reporting.BusinessEntities.ChartCreationUtility
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessEntities.Charts
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessEntities.Composition
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessEntities.Definition
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessEntities.Entry
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessEntities.Extensions
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessEntities.Facade
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessEntities.Plugin
{
    public static class NamespaceDoc { }
}
