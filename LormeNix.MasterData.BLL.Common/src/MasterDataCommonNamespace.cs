// LormeNix.MasterData.BLL.Common, which no part holds: the Data Manager (part 002) imports the namespace and calls none of
// its types; this class only lets the namespace exist.
namespace LormeNix.MasterData.BLL.Common
{
    public static class MasterDataCommonNamespace
    {
    }
}
