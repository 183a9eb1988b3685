/*
 * Supplies the report engine with the management data provider and a context manager; both methods
 * ignore the connection string.
 */
namespace LormeNix.Reporting.OutputDataProvider
{
    using LormeNix.Management.Reporting.ManagementOutputDataProvider;
    using LormeNix.Reporting.ReportEngine.DataProvider;

    /// <summary>
    /// Creates the management output data provider and context manager.
    /// </summary>
    public class OutputDataProviderFactory : IOutputDataProviderFactory
    {
        #region Public Methods

        /// <inheritdoc/>
        public IOutputDataProvider GetDataProvider(string connectionString)
        {
            // Every call returns the same shared provider instance.
            return ManagementOutputDataProvider.Instance;
        }

        /// <inheritdoc/>
        public IContextManager GetContextManager(string connectionString)
        {
            // A new context manager is created on each call.
            return new ManagementContextManager();
        }

        #endregion
    }
}
