// RuntimeSettingsFrameImageCri.cs imports these namespaces, which no built part holds, and (as far
// as the build shows) calls none of their types; each holds one empty class so that the using
// directive compiles. A type of one of them that the files do use goes where its namespace belongs.

namespace ActiproSoftware.BarCode.Pdf417
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.ReportEngine.ExportFormat
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.ViewModel.Interaction
{
    internal static class NamespaceMarker
    {
    }
}
