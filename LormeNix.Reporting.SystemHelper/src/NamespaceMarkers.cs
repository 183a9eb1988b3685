// The frame image renderer (part 090) imports these namespaces and calls none of their types; each holds one empty class so that the using directives compile.

namespace LormeNix.Reporting.SystemHelper.Collections
{
    internal static class CollectionsNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.SystemHelper.Diagnostics
{
    internal static class DiagnosticsNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.SystemHelper.Interfaces
{
    internal static class InterfacesNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.SystemHelper.Logger
{
    internal static class LoggerNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.SystemHelper.Logging
{
    internal static class LoggingNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.SystemHelper.StorageService
{
    internal static class StorageServiceNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.SystemHelper.Wpf
{
    internal static class WpfNamespaceMarker
    {
    }
}
