// Namespaces that the report windows (part 100) import and of which they use no type; one empty
// holder each makes the namespace exist in this assembly.

namespace LormeNix.Reporting.ReportEngine.CommandLine
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.ReportEngine.Enums
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.ReportEngine.FrameImage
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.ReportEngine.PageEngine
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.ReportEngine.UndoRedo
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.ReportEngine.ViewModels
{
    public static class NamespaceDoc { }
}
