// Holder of a namespace the PDF trace commands import and of which they use no type (part 212).
namespace Daldaren.ErrorProvider.SDK
{
    internal static class PDFTraceNamespaceMarker
    {
    }
}
