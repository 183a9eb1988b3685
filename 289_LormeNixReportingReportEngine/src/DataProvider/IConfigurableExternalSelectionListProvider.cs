/*
 * Selection list provider with an added parameterless ConfigureLists method returning bool.
 */
namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    public interface IConfigurableExternalSelectionListProvider : IExternalSelectionListProvider
    {
        bool ConfigureLists();
    }
}
