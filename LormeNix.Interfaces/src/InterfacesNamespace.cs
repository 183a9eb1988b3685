// LormeNix.Interfaces, which no part holds: part 038 imports the namespace and calls none of its
// types; this class only lets the namespace exist.
namespace LormeNix.Interfaces
{
    public static class InterfacesNamespace
    {
    }
}
