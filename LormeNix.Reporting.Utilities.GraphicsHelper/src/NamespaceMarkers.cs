// The frame image renderer (part 090) imports these namespaces and calls none of their types; each holds one empty class so that the using directives compile.

namespace LormeNix.Reporting.Utilities.GraphicsHelper.ColorClasses
{
    internal static class ColorClassesNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.Utilities.GraphicsHelper.GraphicsHelperAbstraction
{
    internal static class GraphicsHelperAbstractionNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.Utilities.GraphicsHelper.WPF
{
    internal static class WPFNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.Utilities.GraphicsHelper.Legacy
{
    internal static class LegacyNamespaceMarker
    {
    }
}
