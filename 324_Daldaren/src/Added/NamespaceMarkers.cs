// Files of this part (ServiceManager.dll) import these namespaces, which no part that is built
// holds, and use none of their types; each holds one empty class so that the using directives
// compile.
namespace Daldaren.LicenseSecurityManager
{
    internal static class NamespaceMarker
    {
    }
}
