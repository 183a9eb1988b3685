// Files of this part import these namespaces of its own and call none of their types; each holds one empty class so that the using directives compile.

namespace LormeNix.Reporting.FrameImageRenderer.BarcodeGeneration
{
    internal static class BarcodeGenerationNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageRenderer.Caching
{
    internal static class CachingNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageRenderer.Caching.Interfaces
{
    internal static class InterfacesNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageRenderer.Common.Output
{
    internal static class OutputNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageRenderer.Configuration
{
    internal static class ConfigurationNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageRenderer.DataAccess.Interfaces
{
    internal static class InterfacesNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageRenderer.Delegate
{
    internal static class DelegateNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageRenderer.FrameParser.FrameShape.Fixing
{
    internal static class FixingNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageRenderer.FrameParser.FrameShape.Labels
{
    internal static class LabelsNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageRenderer.FrameParser.FrameShape.Wood
{
    internal static class WoodNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageRenderer.Helpers
{
    internal static class HelpersNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageRenderer.Interfaces
{
    internal static class InterfacesNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageRenderer.Legends
{
    internal static class LegendsNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageRenderer.Properties
{
    internal static class PropertiesNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageRenderer.Services
{
    internal static class ServicesNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.FrameImageRenderer.Styles
{
    internal static class StylesNamespaceMarker
    {
    }
}
