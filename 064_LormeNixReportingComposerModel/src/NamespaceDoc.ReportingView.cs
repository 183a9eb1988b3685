// Namespaces that the report windows (part 100) import and of which they use no type; one empty
// holder each makes the namespace exist in this assembly.

namespace LormeNix.Reporting.ComposerModel.Core.ComposerElements
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.ComposerModel.Interfaces
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.ComposerModel.Layout
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.ComposerModel.Panels
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.ComposerModel.Panels.Controller
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.ReportEngine.Designer.Entities
{
    public static class NamespaceDoc { }
}
