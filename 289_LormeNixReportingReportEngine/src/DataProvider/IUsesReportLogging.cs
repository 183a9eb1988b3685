/*
 * Lets a data provider be handed an IReportLoggingService to log through.
 */
namespace LormeNix.Reporting.ReportEngine.DataProvider {
    public interface IUsesReportLogging {
        void AcquireReportLoggingService (IReportLoggingService reportLoggingService);
    }
}
