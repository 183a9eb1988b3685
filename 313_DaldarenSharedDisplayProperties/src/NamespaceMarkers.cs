// Files of this part import these namespaces, which no part holds, and call none of their types;
// each holds one empty class so that the using directives compile.

namespace Daldaren.ErrorReporting
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Interfaces.Loading.BuildingCodeQuery
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Interfaces.Loading.Codes
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.Alerts
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Units.UnitDisplayTypes
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Forms.DisplayPropertiesForms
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
