// LormeNix.Domain.*, which no part holds: the Data Manager (part 002) imports these namespaces and
// calls none of their types; these classes only let the namespaces exist.
namespace LormeNix.Domain.ValueObjects.Clients
{
    public static class ClientsNamespace
    {
    }
}

namespace LormeNix.Domain.LocalDataAccess.Interfaces
{
    public static class LocalDataAccessInterfacesNamespace
    {
    }
}
