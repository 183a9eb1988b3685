/*
 * UDX provider override choices: none, OLEDB or ODBC.
 */
namespace LormeNix.Reporting.ReportEngine.DataProvider {
    public enum UdxProviderOverride {
        None,
        OLEDB,
        ODBC
    }
}
