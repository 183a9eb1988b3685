// Namespaces that this part's files import and of which they use no type; each holds one empty
// class so that the namespace exists.
namespace LormeNix.Integration.Nimbus.Manager.Properties
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Integration.Nimbus.Settings
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Modeless
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.DBManagement.Oui
{
    internal static class NamespaceMarker
    {
    }
}
