// LormeNix.Services.Interfaces, which no part holds: the entity type manager (part 240) imports the namespace and calls none of its types; this class only lets it exist.
namespace LormeNix.Services.Interfaces
{
    public static class ServicesInterfacesNamespace
    {
    }
}
