namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    /// <summary>
    /// Provides a mechanism for the DataProvider to get services associated with the IReportEnvironmentService
    /// interface.  These services and settings available from that interface are provides to the DataProvider.
    /// </summary>
    public interface IUsesReportEnvironment {
        /// <summary>
        /// Call this function almost immediately after DataProvider construction to provide the MTPSE/DataProvider interface to the DataProvider.
        /// </summary>
        /// <param name="reportEnvironmentService">The MT reporting engine supplied interface needed to gain access of certain MTPSE services/settings.</param>
        void AcquireReportEnvironment(IReportEnvironmentService reportEnvironmentService);
    }
}
