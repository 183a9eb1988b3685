// LormeNix.Foundation.UI.Core, which no part holds: the Data Manager (part 002) imports the namespace and calls none of
// its types; this class only lets the namespace exist.
namespace LormeNix.Foundation.UI.Core
{
    public static class FoundationUICoreNamespace
    {
    }
}
