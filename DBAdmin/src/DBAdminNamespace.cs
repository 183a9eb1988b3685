// DBAdmin, which no part holds: the Data Manager (part 002) imports the namespace and calls none of
// its types; this class only lets the namespace exist.
namespace DBAdmin
{
    public static class DBAdminNamespace
    {
    }
}
