// LormeNix.Plugins, which no part holds: the entity type manager (part 240) imports these namespaces and calls none of their types; these classes only let them exist.
namespace LormeNix.Plugins
{
    public static class PluginsNamespace
    {
    }
}

namespace LormeNix.Plugins.Interfaces
{
    public static class PluginsInterfacesNamespace
    {
    }
}
