// Namespaces that this part's files import and of which they use no type; each holds one empty
// class so that the namespace exists.
namespace LormeNix.Integration.Nimbus.Export.Catalogues
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Integration.Nimbus.Plugin
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.FramingModel.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.FramingModel.Interfaces.DesignProperty
{
    internal static class NamespaceMarker
    {
    }
}

namespace Utilities.Logger.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace BelvoDex.Gateways.Designer.Client.Items
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.DisplayProperties.ExportConversions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Defaults
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Defaults.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Defaults.Interfaces.DisplayProperties
{
    internal static class NamespaceMarker
    {
    }
}
