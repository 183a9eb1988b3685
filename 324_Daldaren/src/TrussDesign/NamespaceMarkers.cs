// The dado cut commands and handlers (src/EntityManager/DadoCut*.cs) import these namespaces, which no part
// this part uses holds, and call none of their types; each holds one empty class so that the using
// directives compile.

namespace Daldaren.Shared.UndoRedo
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.MathUtilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.MaterialManager
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.DisplayProperties.DragOn
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.PropertyNames
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.WoodAnalyze
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.TrussDesignEngine.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Trusson.ElevationController
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.EntityManager.Assistant
{
    internal static class NamespaceMarker
    {
    }
}
