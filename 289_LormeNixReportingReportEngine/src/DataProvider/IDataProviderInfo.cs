/*
 * Supplies a data provider's display name and description through methods, not properties.
 */
namespace LormeNix.Reporting.ReportEngine.DataProvider {
    public interface IDataProviderInfo {
        string DisplayName();
        string Description();
    }
}
