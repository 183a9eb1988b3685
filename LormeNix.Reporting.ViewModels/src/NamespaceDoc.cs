// The report windows (part 100) import these namespaces and call none of their types; each holds
// one empty class so that the using directives compile.

namespace LormeNix.Reporting.ViewModels
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.ViewModels.FrameImage
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.ViewModels.Viewer
{
    public static class NamespaceDoc { }
}
