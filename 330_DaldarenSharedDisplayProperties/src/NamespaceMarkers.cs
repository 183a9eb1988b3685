// Files of this part import these namespaces, which no part holds, and call none of their types;
// each holds one empty class so that the using directives compile.

namespace Daldaren.ModelProperties.PropertyControls
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Forms2
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.OpeningsComponents
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.SuiteHelpers.Persistence
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.DisplayProperties.PropertyControls
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.WindowsControls
{
    internal static class NamespaceMarker
    {
    }
}
