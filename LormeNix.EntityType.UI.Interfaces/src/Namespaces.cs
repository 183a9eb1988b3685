// LormeNix.EntityType.UI.Interfaces, which no part holds: the entity type manager (part 240) imports the namespace and calls none of its types; this class only lets it exist.
namespace LormeNix.EntityType.UI.Interfaces
{
    public static class EntityTypeUIInterfacesNamespace
    {
    }
}
