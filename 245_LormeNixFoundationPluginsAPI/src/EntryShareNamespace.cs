// The entity type manager (part 240) imports this namespace and calls none of its types; this
// class only lets the namespace exist.
namespace LormeNix.Foundation.PluginsAPI.EntryShare
{
    public static class EntryShareNamespace
    {
    }
}
