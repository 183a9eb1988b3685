// The part imports these Daldaren namespaces, which no part holds, and calls none of their types;
// each holds one empty class so that the using directives compile.

namespace Daldaren.Drawing.Types
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Drawing.Types.Drawables
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Drawing.Displayers
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Localization
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ProjectProperties
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.GenericMasks
{
    internal static class NamespaceMarker
    {
    }
}
