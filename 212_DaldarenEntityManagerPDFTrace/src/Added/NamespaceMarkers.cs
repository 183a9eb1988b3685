// Holders of namespaces the PDF trace commands import and of which they use no type (part 212).
namespace Daldaren.ErrorProvider.SDK
{
    internal static class PDFTraceNamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.CAD
{
    internal static class PDFTraceNamespaceMarker
    {
    }
}

namespace Daldaren.Interfaces.Crop
{
    internal static class PDFTraceNamespaceMarker
    {
    }
}
