/*
 * Declares a read-only string array property, CompositeDataProviders, for item data providers.
 */
namespace LormeNix.Reporting.ReportEngine.DataProvider {
    public interface ICompositeItemDataProvider {
        string[] CompositeDataProviders { get; }
    }
}
