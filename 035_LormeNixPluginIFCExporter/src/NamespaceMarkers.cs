// Files of this part (IFCExporter.dll) import these namespaces, which no part that is built holds,
// and use none of their types; each holds one empty class so that the using directives compile.
namespace LormeNix.Plugin.IFCExporter.Attributes
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.OPIReservedFields.FieldDefinitions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.PropertyEditorController
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Xml
{
    internal static class NamespaceMarker
    {
    }
}
