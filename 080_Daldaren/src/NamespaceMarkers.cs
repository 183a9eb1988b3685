// Files of part 080 (Daldaren.Member.dll) import these namespaces, which no part holds, and call
// none of their types; each holds one empty class so that the using directives compile.

namespace Daldaren.Config
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.DesignInterface
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Functions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Input
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Loading.LoadTransferConfiguration
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Loading.PressurePlate
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Loading.TruckLoads
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.MemberConnection
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.OpenBim
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Persistence.OpenBim
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Sections
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Dimensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Source
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UIControls.Drawing
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.CommonComponents.Distribution
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Design
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Display
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.Generic.Units
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.Units.Geometry
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Geometry.IntersectionFinders
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Logging
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.UtilityLibrary
{
    internal static class NamespaceMarker
    {
    }
}
