/*
 * Builds data connectors for report jobs and scheme jobs. Each path loads the package's XML from
 * Azure storage using the job's source target and package id, parses it, and wraps the parsed
 * package together with the job in a connector. The outcome comes back through the out
 * OperationResult: ok when parsing succeeds, or failed with the parser's error message otherwise.
 * On failure the returned connector is null, so callers should check result before using it.
 */
using LormeNix.Reporting.ReportEngine.AzureHelper;
using LormeNix.Reporting.ReportEngine.PackageConnector;
using LormeNix.Reporting.ReportEngine.Packaging;
using LormeNix.Reporting.ReportEngine.Schemes;

namespace LormeNix.Reporting.ReportEngine.DataConnector
{
    public class DataConnectorFactory : IDataConnectorFactory
    {
        #region Public Methods

        public IDataConnector GetDataConnector(PackagedReportJob reportJob, out OperationResult result)
        {
            PackagedReportDefinition packagedReportDefinition;
            string error;
            // Loading and parsing happen in one expression, and the connector is built only when
            // TryLoadDefinitionFromXmlString returns true.
            return PackageReader.TryLoadDefinitionFromXmlString(StorageHelper.LoadReportDefinitionXmlFromAzure(reportJob.AzureSourceTarget, reportJob.PackageId), out packagedReportDefinition, out error)
                ? SetDataConnector(reportJob, packagedReportDefinition, out result)
                : SetDataConnectorFail(out result, error);
                    
        }

        public IDataConnector GetSchemeDataConnector(PackagedSchemeJob schemeJob, out OperationResult result)
        {
            PackagedScheme packagedScheme;
            string error;
            // Same flow as GetDataConnector, but it uses the scheme loader and parser and yields a
            // SchemePackageDataConnector.
            return PackageReader.TryLoadSchemeFromXmlString(StorageHelper.LoadSchemeDefinitionXmlFromAzure(schemeJob.AzureSourceTarget, schemeJob.PackageId), out packagedScheme, out error)
                ? SetSchemeDataConnector(schemeJob, packagedScheme, out result)
                : SetDataConnectorFail(out result, error);
        }
        
        #endregion

        #region Private Methods

        private static PackageDataConnector SetDataConnector(PackagedReportJob reportJob, PackagedReportDefinition packagedReportDefinition, out OperationResult result)
        {
            result = OperationResult.CreateOkResult();
            return new PackageDataConnector(reportJob, packagedReportDefinition);
        }

        private static SchemePackageDataConnector SetSchemeDataConnector(PackagedSchemeJob schemeJob, PackagedScheme packagedScheme, out OperationResult result)
        {
            result = OperationResult.CreateOkResult();
            return new SchemePackageDataConnector(schemeJob, packagedScheme);
        }

        /// <summary>
        /// Shared by both paths; the caller sees the failure only through result, because the
        /// connector is null.
        /// </summary>
        private static IDataConnector SetDataConnectorFail(out OperationResult result, string error)
        {
            result = OperationResult.CreateFailedResult(error);
            return null;
        }
        #endregion
    }
}
