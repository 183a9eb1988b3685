// Files of this part (LormeNix.ConnectionDesign.Daltato.dll) import these namespaces, which no part
// that is built holds, and use none of their types; each holds one empty class so that the using
// directives compile.
namespace Daldaren.Foundation.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Structure.ConnectionDesign.ThirdParty
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Utility.Data
{
    internal static class NamespaceMarker
    {
    }
}
