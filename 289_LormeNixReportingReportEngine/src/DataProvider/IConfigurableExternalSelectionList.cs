/*
 * Selection list whose Configure takes a configuration string and outputs the updated one.
 */
namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    public interface IConfigurableExternalSelectionList : IExternalSelectionList
    {
        bool Configure(string currentConfiguration, out string updatedConfiguration);
    }
}
