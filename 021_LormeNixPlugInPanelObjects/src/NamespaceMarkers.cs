// Namespaces that the part's files import and whose types they do not use; no part holds them.
namespace Daldaren.PlugInServices.SettingsService { internal static class NamespaceMarker { } }
namespace Daldaren.Plugin { internal static class NamespaceMarker { } }
namespace Daldaren.Util { internal static class NamespaceMarker { } }
