// LormeNix.Infrastructure.ManagerAndBCInterfaces, which no part holds: part 261's start-up imports the namespace and calls
// none of its types; this class only lets the namespace exist.
namespace LormeNix.Infrastructure.ManagerAndBCInterfaces
{
    public static class ManagerAndBCInterfacesNamespace
    {
    }
}
