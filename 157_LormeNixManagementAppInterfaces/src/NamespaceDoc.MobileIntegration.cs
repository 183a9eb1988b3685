// Namespaces that the mobile app's attachment handlers (part 128) import and of which they use no
// type. These holders only make the namespaces exist so the usings compile.
namespace LormeNix.ManagementApp.Interfaces.ObjectManagers
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ManagementApp.Interfaces.SearchObjects
{
    public static class NamespaceDoc
    {
    }
}
