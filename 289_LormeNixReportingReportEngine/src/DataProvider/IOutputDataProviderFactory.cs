namespace LormeNix.Reporting.ReportEngine.DataProvider {
    /// <summary>
    /// Factory class for obtaining instances of IContextManager and IOutputDataProvider whose properties have already been assigned.
    /// </summary>
    public interface IOutputDataProviderFactory {
        /// <summary>
        /// Both methods take the same connection string, so a provider and its context manager can
        /// be obtained for one source.
        /// </summary>
        IOutputDataProvider GetDataProvider(string connectionString);
        IContextManager GetContextManager(string connectionString);
    }
}
