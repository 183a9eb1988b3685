// Files of this part (Shared.dll) import these namespaces, which no part holds (or, for
// Daldaren.ServiceInterfaces.AddIn_Interfaces, only ServiceInterfaces.dll above this one), and call
// none of their types; each holds one empty class so that the using directives compile.

namespace Daldaren.Common.Units
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Computation
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Hangers
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.IconLibrary
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.IconsLibrary
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ImageLibrary
{
    internal static class NamespaceMarker
    {
    }
}

namespace DaldaRen.ImageLibrary
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.MaterialManagement.BusinessEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Plugins
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.AddIn_Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceManager.Support
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.DrawingPrimitives.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.General
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Persistence
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.SchemesTemplates
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.TrussDimensionLinesSupport
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Unity
{
    internal static class NamespaceMarker
    {
    }
}

// The same for these namespaces of other LormeNix products' parts.

namespace LormeNix.BuilderProducts.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.IO
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Basic.Attributes.PropertyDefaultValues
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Utilities.Serialization
{
    internal static class NamespaceMarker
    {
    }
}
