using LormeNix.Reporting.ReportEngine.Packaging;
using LormeNix.Reporting.ReportEngine.Schemes;

namespace LormeNix.Reporting.ReportEngine.DataConnector
{
    /// <summary>
    /// Describes the external API of implementations able to supply required IDataConnector implementations
    /// </summary>
    public interface IDataConnectorFactory
    {
        /// <summary>
        /// result reports the outcome of getting a connector, for report jobs and scheme jobs
        /// alike, so check it before using the connector.
        /// </summary>
        IDataConnector GetDataConnector(PackagedReportJob reportJob, out OperationResult result);
        IDataConnector GetSchemeDataConnector(PackagedSchemeJob schemeJob, out OperationResult result);
    }

}
