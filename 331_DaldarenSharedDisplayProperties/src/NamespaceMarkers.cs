// Files of this part import these namespaces, which no part holds, and call none of their types;
// each holds one empty class so that the using directive compiles.

namespace Daldaren.Validation
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Persist
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Infrastructure.Resources
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ModeledTruss.FramingDesign.DesignCodes
{
    internal static class NamespaceMarker
    {
    }
}
