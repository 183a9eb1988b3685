// Part of LormeNix.ProductionShared.DriverControlInterfaces: the BTL writer (part 174) imports these
// namespaces and calls none of their types; each class only lets its namespace exist.
namespace LormeNix.ProductionShared.DriverControlInterfaces.DataStore
{
    public static class DataStoreNamespace
    {
    }
}

namespace LormeNix.ProductionShared.DriverControlInterfaces.Utils
{
    public static class UtilsNamespace
    {
    }
}

namespace LormeNix.ProductionShared.DriverControlInterfaces.Extension
{
    public static class ExtensionNamespace
    {
    }
}
