// The concrete entity imports these namespaces, which no part holds, and uses none of their types;
// each holds one empty class so that the using directives compile.
namespace Daldaren.Generic
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.DrawingPrimitives.Fonts
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.DrawingPrimitives.PDF
{
    internal static class NamespaceMarker
    {
    }
}
