/*
 * Creates the materials reporting providers: each call returns a new MaterialsOutputDataProvider
 * or MaterialsContextManager, and neither method reads the connectionString argument.
 */
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.MaterialsDataProvider;

namespace LormeNix.Reporting.OutputDataProvider
{
    public class OutputDataProviderFactory : IOutputDataProviderFactory
    {
        #region IOutputDataProviderFactory Members

        public IOutputDataProvider GetDataProvider(string connectionString)
        {
            return new MaterialsOutputDataProvider();
        }

        public IContextManager GetContextManager(string connectionString)
        {
            return new MaterialsContextManager();
        }

        #endregion
    }
}
