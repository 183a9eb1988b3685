// LormeNix.Infrastructure.UI.Excel, which no part holds: part 238 imports the namespace and calls
// none of its types; this class only lets the namespace exist.
namespace LormeNix.Infrastructure.UI.Excel
{
    public static class ExcelNamespace
    {
    }
}
