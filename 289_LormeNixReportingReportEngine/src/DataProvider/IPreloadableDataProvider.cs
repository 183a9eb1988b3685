/*
 * An output data provider that also exposes an assembly name.
 */
namespace LormeNix.Reporting.ReportEngine.DataProvider {
    public interface IPreloadableDataProvider : IOutputDataProvider {
        string AssemblyName { get; }
    }
}
