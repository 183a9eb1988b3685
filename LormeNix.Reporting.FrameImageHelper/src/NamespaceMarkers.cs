// The frame image renderer (part 090) imports these namespaces and calls none of their types; each holds one empty class so that the using directives compile.

namespace LormeNix.Reporting.FrameImageHelper.Analysis.Engineered
{
    internal static class EngineeredNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageHelper.CFGBase
{
    internal static class CFGBaseNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageHelper.CFGHandler
{
    internal static class CFGHandlerNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageHelper.CFGHandler.InterfaceAbstract
{
    internal static class InterfaceAbstractNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageHelper.CFGOperation
{
    internal static class CFGOperationNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageHelper.DataFile
{
    internal static class DataFileNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageHelper.Drawing
{
    internal static class DrawingNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageHelper.Extensions
{
    internal static class ExtensionsNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageHelper.FrameDataLoader
{
    internal static class FrameDataLoaderNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageHelper.Interfaces
{
    internal static class InterfacesNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageHelper.Logging
{
    internal static class LoggingNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageHelper.Resources
{
    internal static class ResourcesNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageHelper.Settings.Fonts
{
    internal static class FontsNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageHelper.Settings.FrameImageOptions
{
    internal static class FrameImageOptionsNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageHelper.Settings.Outputs
{
    internal static class OutputsNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageHelper.Settings.TrussDesignerFormat
{
    internal static class TrussDesignerFormatNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageHelper.StyleOverrides
{
    internal static class StyleOverridesNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageHelper.SystemHelper
{
    internal static class SystemHelperNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageHelper.Trusses
{
    internal static class TrussesNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageHelper.TypeHelpers
{
    internal static class TypeHelpersNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageHelper.WpfContext
{
    internal static class WpfContextNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImage.Interactive
{
    internal static class InteractiveNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImage.Options
{
    internal static class OptionsNamespaceMarker
    {
    }
}
