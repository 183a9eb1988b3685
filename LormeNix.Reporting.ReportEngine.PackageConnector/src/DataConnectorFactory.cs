using System.IO;
using LormeNix.Reporting.ReportEngine.PackageConnector;
using LormeNix.Reporting.ReportEngine.Packaging;
using LormeNix.Reporting.ReportEngine.Schemes;

namespace LormeNix.Reporting.ReportEngine.DataConnector
{
    /// <summary>
    /// Gives the engine (Connector.LoadPackageConnector) the connector of a packaged job whose
    /// package lies as a file in the job's package store folder.
    /// </summary>
    public class DataConnectorFactory : IDataConnectorFactory
    {
        public IDataConnector GetDataConnector(PackagedReportJob reportJob, out OperationResult result)
        {
            string file = Path.Combine(reportJob.PackageStore ?? string.Empty, PackageWriter.CreateDefinitionPackageFileName(reportJob.PackageId, reportJob.PackageItemName));
            if (PackageReader.TryLoadDefinitionFromXmlFile(file, out PackagedReportDefinition definition, out string error))
            {
                result = OperationResult.CreateOkResult();
                return new PackageDataConnector(reportJob, definition);
            }
            result = OperationResult.CreateFailedResult(error);
            return null;
        }

        public IDataConnector GetSchemeDataConnector(PackagedSchemeJob schemeJob, out OperationResult result)
        {
            string file = Path.Combine(schemeJob.PackageStore ?? string.Empty, PackageWriter.CreateSchemeDefinitionPackageFileName(schemeJob.PackageId, schemeJob.PackageItemName));
            if (PackageReader.TryLoadSchemeFromXmlFile(file, out PackagedScheme scheme, out string error))
            {
                result = OperationResult.CreateOkResult();
                return new SchemePackageDataConnector(schemeJob, scheme);
            }
            result = OperationResult.CreateFailedResult(error);
            return null;
        }
    }
}
