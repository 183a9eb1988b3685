// LormeNix.MaterialManagement.BusinessInterfaces.Interfaces: part 238 imports the namespace and
// calls none of its types; this class only lets the namespace exist.
namespace LormeNix.MaterialManagement.BusinessInterfaces.Interfaces
{
    public static class InterfacesNamespace
    {
    }
}
