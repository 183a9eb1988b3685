// Files of this part import these namespaces, which no part holds, and call none of their types;
// each holds one empty class so that the using directives compile.

namespace DbManager
{
    internal static class NamespaceMarker
    {
    }
}

namespace Geometry.Entities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Geometry.ServiceInterfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Security.Licensing
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Components.Wall.Properties
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Enums.Wood.Walls
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.LabelingServices
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Components.Wall
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Constants
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Mathematics
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.DisplayProperties.CommonStud
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.EntityWoodWallUtilities
{
    internal static class NamespaceMarker
    {
    }
}
