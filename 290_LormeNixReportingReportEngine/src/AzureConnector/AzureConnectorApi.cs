/*
 * Stores, loads and runs packaged report and scheme jobs held in Azure blob storage. It saves
 * packages and job XML through StorageHelper, parses them back with PackageReader, and lists,
 * downloads, copies and deletes blobs. Most public methods hand back an OperationResult through an
 * out parameter and return a bool that matches it. To run a job, it loads the job XML, fixes the
 * source and delivery targets, and loads a connector. TryRunReport or TryRunScheme then works
 * against Connector.Current, so they are only reached after a connector load succeeds. Report
 * output goes to a single blob through OneBlobStreamGen, while scheme output goes through
 * PackagedDeliveryProcessor with an AzureFileHandler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Linq;

using LormeNix.Reporting.ReportEngine.AzureHelper;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Core.Render;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataConnector;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.ReportEngine.Packaging;
using LormeNix.Reporting.ReportEngine.PackageConnector;
using LormeNix.Reporting.ReportEngine.Schemes;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.AzureConnector {
    public static class AzureConnectorApi {
        /// <summary>
        /// Compared against the simple Name of the requested assembly in
        /// ResolveAssemblyEventHandler; only a request with exactly this name is answered.
        /// </summary>
        private const string _azureHelperAssemblyName = "LormeNix.Reporting.ReportEngine.AzureHelper";
        /// <summary>
        /// Relative path handed to PathHelper.ResolveAssemblyPath both by
        /// CheckAzureHelperAvailability and by the resolve handler, so the availability check and
        /// the actual load look in the same place.
        /// </summary>
        private const string _azureHelperAssemblyFile = @"Azure\LormeNix.Reporting.ReportEngine.AzureHelper.dll";

        /// <summary>
        /// Writes the definition XML and the UI XML in one StorageHelper call. Any exception
        /// becomes a failed result holding the full exception text, so true means the call returned
        /// without throwing.
        /// </summary>
        public static bool TrySaveReportPackageToAzure(AzureTargetConfiguration azureTarget, Guid itemId, string itemName, string xmlString, string xmlUiString, out OperationResult result) {
            try {
                StorageHelper.SaveReportPackageToAzure(azureTarget, itemId, itemName, xmlString, xmlUiString);
                result = OperationResult.CreateOkResult();
            } catch (Exception ex) {
                result = OperationResult.CreateFailedResult("Error saving report package to Azure storage:", ex.ToString());
            }
            return result.OK;
        }

        /// <summary>
        /// The job XML is built before storage is touched. If TryCreateJobXml fails, its result is
        /// passed out unchanged and false is returned. On success, whatever result it produced is
        /// left as the out value and true is returned.
        /// </summary>
        public static bool TryCreateReportJobBlob(AzureTargetConfiguration azureTarget, PackagedReportJob reportJob, out OperationResult result) {
            if (reportJob.TryCreateJobXml(out var jobXml, out result)) {
                try {
                    StorageHelper.SaveReportJobXmlToAzure(azureTarget, reportJob.JobId, reportJob.Name, jobXml);
                    return true;
                } catch (Exception ex) {
                    // When the XML step left no result, a new failed one is made. Otherwise the
                    // storage error is added through InsertMessages and the existing result is
                    // marked failed, so messages from the XML step are kept.
                    if (result == null) {
                        result = OperationResult.CreateFailedResult("Error saving job to Azure storage:", ex.ToString());
                    } else {
                        result.InsertMessages("Error saving job to Azure storage:", ex.ToString());
                        result.SetFailed();
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Exceptions thrown while reading the blob are not caught here and reach the caller. Only
        /// a parse failure from PackageReader becomes a failed result, carrying the reader's
        /// message.
        /// </summary>
        public static bool TryLoadReportJobFromBlob(AzureTargetConfiguration azureTarget, Guid jobId, out PackagedReportJob reportJob, out OperationResult result) {
            if (PackageReader.TryLoadReportJobFromXmlString(StorageHelper.LoadReportJobXmlFromAzure(azureTarget, jobId), out reportJob, out string message)) {
                result = OperationResult.CreateOkResult();
            } else {
                result = OperationResult.CreateFailedResult(message);
            }
            return result.OK;
        }

        /// <summary>
        /// UI requirements are found by the job's PackageId, not its JobId, and are then overlaid
        /// with the values saved in the job.
        /// </summary>
        public static bool TryLoadUiRequirementsFromJob(AzureTargetConfiguration azureTarget, PackagedReportJob reportJob, out PackagedReportUiRequirements uiRequirements, out OperationResult result) {
            if (PackageReader.TryLoadUiRequirementsFromXmlString(StorageHelper.LoadUiRequirementsXmlFromAzure(azureTarget, reportJob.PackageId), out uiRequirements, out string message)) {
                // Parameters and settings fall back to defaults independently. A job whose
                // parameters cannot be copied still keeps its own settings, and the reverse.
                if (!reportJob.TryCopyParametersToUiRequirements(uiRequirements)) {
                    uiRequirements.InitialiseParametersFromDefaults();
                }

                if (!reportJob.TryCopySettingsToUiRequirements(uiRequirements)) {
                    uiRequirements.InitialiseSettingsFromDefaults();
                }

                result = OperationResult.CreateOkResult();
            } else {
                result = OperationResult.CreateFailedResult("Error loading UI requirements package:", message);
            }
            return result.OK;
        }

        /// <summary>
        /// No job is involved here, so both parameters and settings are always initialised from the
        /// package defaults.
        /// </summary>
        public static bool TryLoadUiRequirements(AzureTargetConfiguration azureTarget, Guid reportId, out PackagedReportUiRequirements uiRequirements, out OperationResult result) {
            if (PackageReader.TryLoadUiRequirementsFromXmlString(StorageHelper.LoadUiRequirementsXmlFromAzure(azureTarget, reportId), out uiRequirements, out string message)) {
                uiRequirements.InitialiseParametersFromDefaults();
                uiRequirements.InitialiseSettingsFromDefaults();
                result = OperationResult.CreateOkResult();
            } else {
                result = OperationResult.CreateFailedResult("Error loading UI requirements package:", message);
            }
            return result.OK;
        }

        /// <summary>
        /// The whole flow sits inside one try block. Storage, parsing, connector and rendering
        /// exceptions all end as a failed result holding only the exception text.
        /// </summary>
        public static bool TryProcessJob(AzureTargetConfiguration azureTarget, Guid jobId, out OperationResult result) {
            try {
                if (PackageReader.TryLoadReportJobFromXmlString(StorageHelper.LoadReportJobXmlFromAzure(azureTarget, jobId), out PackagedReportJob reportJob, out string message)) {
                    // The source target is always set to the storage the job was just read from,
                    // whatever the job XML said.
                    reportJob.AzureSourceTarget = azureTarget;

                    // A delivery target named in the job XML is kept. Without one, output is
                    // written back to the same storage the job came from.
                    if (reportJob.AzureDeliveryTarget == null) {
                        reportJob.AzureDeliveryTarget = azureTarget;
                    }

                    // TryRunReport reads Connector.Current, so it is only called once this load
                    // has succeeded.
                    if (Connector.LoadAzureConnector(reportJob, out result)) {
                        return TryRunReport(reportJob, out result);
                    }

                    // The failed result produced by the connector load is kept and gets an extra
                    // heading message before false is returned.
                    result.InsertMessage("Failed to load connector from package:");
                } else {
                    result = OperationResult.CreateFailedResult(message);
                }
            } catch (Exception ex) {
                result = OperationResult.CreateFailedResult(ex.ToString());
            }
            return false;
        }

        public static bool ProcessJobViaFunctionApp(AzureTargetConfiguration azureTarget, string functionAppAddress, Guid jobId, out OperationResult result) {
            // Delegates entirely to FunctionAppHelper with the address and job id; this method
            // adds no handling of its own.
            return FunctionAppHelper.TryProcessHttpRequest(azureTarget, functionAppAddress, jobId, out result);
        }

        /// <summary>
        /// Scheme counterpart of TrySaveReportPackageToAzure, with the same catch-and-convert
        /// pattern around one StorageHelper call.
        /// </summary>
        public static bool TrySaveSchemePackageToAzure(AzureTargetConfiguration azureTarget, Guid itemId, string itemName, string xmlString, string xmlUiString, out OperationResult result) {
            try {
                StorageHelper.SaveSchemePackageToAzure(azureTarget, itemId, itemName, xmlString, xmlUiString);
                result = OperationResult.CreateOkResult();
            } catch (Exception ex) {
                result = OperationResult.CreateFailedResult("Error saving report package to Azure storage:", ex.ToString());
            }
            return result.OK;
        }

        /// <summary>
        /// Scheme counterpart of TryCreateReportJobBlob. An XML build failure returns its own
        /// result; a storage failure either creates a result or extends the existing one and marks
        /// it failed.
        /// </summary>
        public static bool TryCreateSchemeJobBlob(AzureTargetConfiguration azureTarget, PackagedSchemeJob schemeJob, out OperationResult result) {
            if (schemeJob.TryCreateJobXml(out var jobXml, out result)) {
                try {
                    StorageHelper.SaveSchemeJobXmlToAzure(azureTarget, schemeJob.JobId, schemeJob.Name, jobXml);
                    return true;
                } catch (Exception ex) {
                    if (result == null) {
                        result = OperationResult.CreateFailedResult("Error saving scheme job to Azure storage:", ex.ToString());
                    } else {
                        result.InsertMessages("Error saving scheme job to Azure storage:", ex.ToString());
                        result.SetFailed();
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// As with report jobs, storage exceptions are not caught here; only a parse failure turns
        /// into a failed result.
        /// </summary>
        public static bool TryLoadSchemeJobFromBlob(AzureTargetConfiguration azureTarget, Guid jobId, out PackagedSchemeJob schemeJob, out OperationResult result) {
            if (PackageReader.TryLoadSchemeJobFromXmlString(StorageHelper.LoadSchemeJobXmlFromAzure(azureTarget, jobId), out schemeJob, out string message)) {
                result = OperationResult.CreateOkResult();
            } else {
                result = OperationResult.CreateFailedResult(message);
            }
            return result.OK;
        }

        /// <summary>
        /// Looks up the scheme's UI requirements by the job's PackageId. Parameters and settings
        /// are each copied from the job, or fall back to defaults on their own.
        /// </summary>
        public static bool TryLoadSchemeUiRequirementsFromJob(AzureTargetConfiguration azureTarget, PackagedSchemeJob schemeJob, out PackagedSchemeUiRequirements uiRequirements, out OperationResult result) {
            if (PackageReader.TryLoadSchemeUiRequirementsFromXmlString(StorageHelper.LoadSchemeUiRequirementsXmlFromAzure(azureTarget, schemeJob.PackageId), out uiRequirements, out string message)) {
                if (!schemeJob.TryCopyParametersToUiRequirements(uiRequirements)) {
                    uiRequirements.InitialiseParametersFromDefaults();
                }

                if (!schemeJob.TryCopySettingsToUiRequirements(uiRequirements)) {
                    uiRequirements.InitialiseSettingsFromDefaults();
                }

                result = OperationResult.CreateOkResult();
            } else {
                result = OperationResult.CreateFailedResult("Error loading Scheme UI requirements package:", message);
            }
            return result.OK;
        }

        /// <summary>
        /// Without a job, both parameters and settings come from the scheme package defaults.
        /// </summary>
        public static bool TryLoadSchemeUiRequirements(AzureTargetConfiguration azureTarget, Guid schemeId, out PackagedSchemeUiRequirements uiRequirements, out OperationResult result) {
            if (PackageReader.TryLoadSchemeUiRequirementsFromXmlString(StorageHelper.LoadSchemeUiRequirementsXmlFromAzure(azureTarget, schemeId), out uiRequirements, out string message)) {
                uiRequirements.InitialiseParametersFromDefaults();
                uiRequirements.InitialiseSettingsFromDefaults();
                result = OperationResult.CreateOkResult();
            } else {
                result = OperationResult.CreateFailedResult("Error loading Scheme UI requirements package:", message);
            }
            return result.OK;
        }

        /// <summary>
        /// Same flow as TryProcessJob for reports. TryRunScheme then needs Connector.Current to be
        /// a SchemePackageDataConnector, or it fails.
        /// </summary>
        public static bool TryProcessSchemeJob(AzureTargetConfiguration azureTarget, Guid jobId, out OperationResult result) {
            try {
                if (PackageReader.TryLoadSchemeJobFromXmlString(StorageHelper.LoadSchemeJobXmlFromAzure(azureTarget, jobId), out PackagedSchemeJob schemeJob, out string message)) {
                    // The source target always becomes the storage the job was read from. The
                    // delivery target defaults to it only when the job XML left it null.
                    schemeJob.AzureSourceTarget = azureTarget;

                    if (schemeJob.AzureDeliveryTarget == null) {
                        schemeJob.AzureDeliveryTarget = azureTarget;
                    }

                    if (Connector.LoadAzureConnector(schemeJob, out result)) {
                        return TryRunScheme(schemeJob, out result);
                    }

                    result.InsertMessage("Failed to load connector from package:");
                } else {
                    result = OperationResult.CreateFailedResult(message);
                }
            } catch (Exception ex) {
                result = OperationResult.CreateFailedResult(ex.ToString());
            }
            return false;
        }

        /// <summary>
        /// Parses each UI-requirements XML string storage returns. Strings that fail to parse are
        /// skipped and their messages dropped, so the list can hold fewer items than there are
        /// blobs. Unlike TryLoadUiRequirements, no defaults are applied to the parsed items.
        /// </summary>
        public static List<PackagedReportUiRequirements> LoadAllUiRequirements(AzureTargetConfiguration azureTarget) {
            var list = StorageHelper.LoadAllUiRequirementsXml(azureTarget);
            var results = new List<PackagedReportUiRequirements>();
            PackagedReportUiRequirements uiRequirements;
            string message;
            foreach (string xml in list) {
                if (PackageReader.TryLoadUiRequirementsFromXmlString(xml, out uiRequirements, out message)) {
                    results.Add(uiRequirements);
                }
            }
            return results;
        }

        public static bool TryLoadUiRequirementsDescriptor(AzureTargetConfiguration azureTarget, Guid reportId, out AzureBlobDescriptor blobDescriptor, out OperationResult result) {
            // This and the descriptor, download and delete methods that follow delegate straight
            // to StorageHelper, which builds the result itself.
            return StorageHelper.TryLoadUiRequirementsDescriptor(azureTarget, reportId, out blobDescriptor, out result);
        }

        public static bool TryDownloadUiRequirementsBlobToFile(AzureTargetConfiguration azureTarget, Guid reportId, string targetFile, out OperationResult result) {
            return StorageHelper.TryDownloadUiRequirementsBlobToFile(azureTarget, reportId, targetFile, out result);
        }

        public static bool TryLoadReportDefinitionDescriptor(AzureTargetConfiguration azureTarget, Guid reportId, out AzureBlobDescriptor blobDescriptor, out OperationResult result) {
            return StorageHelper.TryLoadReportDefinitionDescriptor(azureTarget, reportId, out blobDescriptor, out result);
        }

        public static bool TryDownloadReportDefinitionBlobToFile(AzureTargetConfiguration azureTarget, Guid reportId, string targetFile, out OperationResult result) {
            return StorageHelper.TryDownloadReportDefinitionBlobToFile(azureTarget, reportId, targetFile, out result);
        }

        /// <summary>
        /// Keeps two kinds of failure apart. A storage exception gives a failed result with a
        /// heading and the full exception text. A parse failure gives only the reader's message.
        /// </summary>
        public static bool TryDownloadReportDefinitionBlob(AzureTargetConfiguration azureTarget, Guid reportId, out PackagedReportDefinition reportDefinition, out OperationResult result) {
            string xmlString;
            try {
                xmlString = StorageHelper.LoadReportDefinitionXmlFromAzure(azureTarget, reportId);
            } catch (Exception ex) {
                // The out parameter must be assigned before the early return, so the definition is
                // set to null when the download throws.
                reportDefinition = null;
                result = OperationResult.CreateFailedResult("Error downloading report definition from Azure storage:", ex.ToString());
                return false;
            }

            if (PackageReader.TryLoadDefinitionFromXmlString(xmlString, out reportDefinition, out string message)) {
                result = OperationResult.CreateOkResult();
            } else {
                result = OperationResult.CreateFailedResult(message);
            }
            return result.OK;
        }

        public static bool TryDeleteReportDefinition(AzureTargetConfiguration azureTarget, Guid reportId, out OperationResult result) {
            return StorageHelper.TryDeleteReportDefinition(azureTarget, reportId, out result);
        }

        /// <summary>
        /// Scheme counterpart of LoadAllUiRequirements: blobs that fail to parse are silently left
        /// out, and no defaults are applied.
        /// </summary>
        public static List<PackagedSchemeUiRequirements> LoadAllSchemeUiRequirements(AzureTargetConfiguration azureTarget) {
            var list = StorageHelper.LoadAllSchemeUiRequirementsXml(azureTarget);
            var results = new List<PackagedSchemeUiRequirements>();
            PackagedSchemeUiRequirements uiRequirements;
            string message;
            foreach (string xml in list) {
                if (PackageReader.TryLoadSchemeUiRequirementsFromXmlString(xml, out uiRequirements, out message)) {
                    results.Add(uiRequirements);
                }
            }
            return results;
        }

        public static bool TryLoadSchemeUiRequirementsDescriptor(AzureTargetConfiguration azureTarget, Guid schemeId, out AzureBlobDescriptor blobDescriptor, out OperationResult result) {
            return StorageHelper.TryLoadSchemeUiRequirementsDescriptor(azureTarget, schemeId, out blobDescriptor, out result);
        }

        public static bool TryDownloadSchemeUiRequirementsBlobToFile(AzureTargetConfiguration azureTarget, Guid schemeId, string targetFile, out OperationResult result) {
            return StorageHelper.TryDownloadSchemeUiRequirementsBlobToFile(azureTarget, schemeId, targetFile, out result);
        }

        public static bool TryLoadSchemeDefinitionDescriptor(AzureTargetConfiguration azureTarget, Guid schemeId, out AzureBlobDescriptor blobDescriptor, out OperationResult result) {
            return StorageHelper.TryLoadSchemeDefinitionDescriptor(azureTarget, schemeId, out blobDescriptor, out result);
        }

        public static bool TryDownloadSchemeDefinitionBlobToFile(AzureTargetConfiguration azureTarget, Guid schemeId, string targetFile, out OperationResult result) {
            return StorageHelper.TryDownloadSchemeDefinitionBlobToFile(azureTarget, schemeId, targetFile, out result);
        }

        /// <summary>
        /// Same two-stage handling as TryDownloadReportDefinitionBlob. A download exception gives a
        /// null scheme and the full exception text; a parse failure gives the reader's message.
        /// </summary>
        public static bool TryDownloadSchemeDefinitionBlob(AzureTargetConfiguration azureTarget, Guid schemeId, out PackagedScheme scheme, out OperationResult result) {
            string xmlString;
            try {
                xmlString = StorageHelper.LoadSchemeDefinitionXmlFromAzure(azureTarget, schemeId);
            } catch (Exception ex) {
                scheme = null;
                result = OperationResult.CreateFailedResult("Error downloading scheme definition from Azure storage:", ex.ToString());
                return false;
            }

            if (PackageReader.TryLoadSchemeFromXmlString(xmlString, out scheme, out string message)) {
                result = OperationResult.CreateOkResult();
            } else {
                result = OperationResult.CreateFailedResult(message);
            }
            return result.OK;
        }

        public static bool TryDeleteSchemeDefinition(AzureTargetConfiguration azureTarget, Guid schemeId, out OperationResult result) {
            return StorageHelper.TryDeleteSchemeDefinition(azureTarget, schemeId, out result);
        }

        /// <summary>
        /// Output and job blob listings come straight from StorageHelper with no exception handling
        /// added here.
        /// </summary>
        public static List<AzureBlobDescriptor> LoadAllOutputBlobDescriptors(AzureTargetConfiguration azureTarget) {
            return StorageHelper.LoadAllOutputBlobDescriptors(azureTarget);
        }

        public static bool TryDownloadOutputBlobToFile(AzureTargetConfiguration azureTarget, string blobName, string targetFile, out OperationResult result) {
            return StorageHelper.TryDownloadOutputBlobToFile(azureTarget, blobName, targetFile, out result);
        }

        public static bool TryDeleteOutputBlob(AzureTargetConfiguration azureTarget, string blobName, out OperationResult result) {
            return StorageHelper.TryDeleteOutputBlob(azureTarget, blobName, out result);
        }

        public static List<AzureBlobDescriptor> LoadAllJobBlobDescriptors(AzureTargetConfiguration azureTarget) {
            return StorageHelper.LoadAllJobBlobDescriptors(azureTarget);
        }

        public static bool TryDownloadJobBlobToFile(AzureTargetConfiguration azureTarget, string blobName, string targetFile, out OperationResult result) {
            return StorageHelper.TryDownloadJobBlobToFile(azureTarget, blobName, targetFile, out result);
        }

        public static bool TryDeleteJobBlob(AzureTargetConfiguration azureTarget, string blobName, out OperationResult result) {
            return StorageHelper.TryDeleteJobBlob(azureTarget, blobName, out result);
        }

        /// <summary>
        /// Overload for a job already in memory. It loads the connector with LoadPackageConnector
        /// and does not touch the Azure source or delivery targets. Output is still written to
        /// reportJob.AzureDeliveryTarget, so the caller must set that beforehand. Exceptions are
        /// not caught here.
        /// </summary>
        public static bool TryProcessJob(PackagedReportJob reportJob, out OperationResult result) {
            if (Connector.LoadPackageConnector(reportJob, out result)) {
                return TryRunReport(reportJob, out result);
            }

            result.InsertMessage("Failed to load connector from package:");
            return false;
        }

        public static List<AzureBlobDescriptor> LoadAllSchemeJobBlobDescriptors(AzureTargetConfiguration azureTarget) {
            return StorageHelper.LoadAllSchemeJobBlobDescriptors(azureTarget);
        }

        public static bool TryDownloadSchemeJobBlobToFile(AzureTargetConfiguration azureTarget, string blobName, string targetFile, out OperationResult result) {
            return StorageHelper.TryDownloadSchemeJobBlobToFile(azureTarget, blobName, targetFile, out result);
        }

        public static bool TryDeleteSchemeJobBlob(AzureTargetConfiguration azureTarget, string blobName, out OperationResult result) {
            return StorageHelper.TryDeleteSchemeJobBlob(azureTarget, blobName, out result);
        }

        /// <summary>
        /// In-memory scheme job overload. It loads the connector with LoadAzureConnector and leaves
        /// the job's targets as the caller set them; exceptions propagate.
        /// </summary>
        public static bool TryProcessSchemeJob(PackagedSchemeJob schemeJob, out OperationResult result) {
            if (Connector.LoadAzureConnector(schemeJob, out result)) {
                return TryRunScheme(schemeJob, out result);
            }

            result.InsertMessage("Failed to load connector from package:");
            return false;
        }

        /// <summary>
        /// Only checks that the helper file exists at the resolved path; nothing is loaded.
        /// </summary>
        public static bool CheckAzureHelperAvailability() {
            return File.Exists(PathHelper.ResolveAssemblyPath(_azureHelperAssemblyFile));
        }

        // Handle an AppDomain resolveassembly event.  Although overkill for one, the structure and 
        // simple class is to allow for easier expansion later.
        public static Assembly ResolveAssemblyEventHandler(object sender, ResolveEventArgs args) {
            // args.Name is a full display name that may include version, culture and key. Parsing
            // it into AssemblyName lets the comparison below use only the simple name, so any
            // requested version matches.
            AssemblyName requestedAssemblyName = new AssemblyName(args.Name);

            // Every resolve request is logged to the console, including ones this handler will
            // decline.
            Console.WriteLine("Resolving " + requestedAssemblyName.Name + "...");

            Assembly result;
            // Any other assembly gets null, which tells the runtime this handler cannot supply it.
            if (requestedAssemblyName.Name == _azureHelperAssemblyName) {
                try {
                    // Load errors such as a missing or invalid file are swallowed and turned into
                    // null, so the original load request fails in the runtime's usual way.
                    result = Assembly.LoadFrom(PathHelper.ResolveAssemblyPath(_azureHelperAssemblyFile));
                } catch {
                    result = null;
                }
            } else {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// A false return means either that the blob is absent or that the check threw. Callers
        /// must look at result.OK to tell these apart.
        /// </summary>
        public static bool CheckBlobExists(AzureTargetConfiguration azureTarget, string blobName, out OperationResult result) {
            bool exists;
            try {
                exists = StorageHelper.CheckBlobExists(azureTarget, blobName);
                result = OperationResult.CreateOkResult();
            } catch (Exception ex) {
                exists = false;
                result = OperationResult.CreateFailedResult("Error checking blob existence:", ex.ToString());
            }
            return exists;
        }

        /// <summary>
        /// The outcome is reported both as the bool and in the result, and exceptions are turned
        /// into a failed result with the full exception text.
        /// </summary>
        public static bool DeleteBlob(AzureTargetConfiguration azureTarget, string blobName, out OperationResult result) {
            try {
                StorageHelper.DeleteBlob(azureTarget, blobName);
                result = OperationResult.CreateOkResult();
                return true;
            } catch (Exception ex) {
                result = OperationResult.CreateFailedResult("Error deleting blob:", ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Returns null on failure. On success the reader is handed to the caller undisposed, so
        /// the caller must dispose it.
        /// </summary>
        public static StreamReader CreateBlobStreamReader(AzureTargetConfiguration azureTarget, string blobName, out OperationResult result) {
            StreamReader streamReader;
            try {
                streamReader = StorageHelper.CreateBlobStreamReader(azureTarget, blobName);
                result = OperationResult.CreateOkResult();
            } catch (Exception ex) {
                streamReader = null;
                result = OperationResult.CreateFailedResult("Error creating blob stream reader:", ex.ToString());
            }
            return streamReader;
        }

        /// <summary>
        /// Source and target blob names are both resolved against the same azureTarget.
        /// </summary>
        public static bool CopyBlobContents(AzureTargetConfiguration azureTarget, string sourceBlobName, string targetBlobName, out OperationResult result) {
            try {
                StorageHelper.CopyBlobContents(azureTarget, sourceBlobName, targetBlobName);
                result = OperationResult.CreateOkResult();
                return true;
            } catch (Exception ex) {
                result = OperationResult.CreateFailedResult("Error copying blob contents:", ex.ToString());
                return false;
            }
        }

        private static bool TryRunReport(PackagedReportJob reportJob, out OperationResult result) {
            // The template is found by the job's PackageId in the currently loaded connector. A
            // miss ends in the failed result at the bottom.
            if (Connector.Current.TryGetReportTemplateById(reportJob.PackageId, out string rdlText, out string name, out string description)) {
                Report report = new RDLParser(rdlText, reportJob.PackageId).Parse(false);

                // The name and description from the package are written onto both the report and
                // its ReportDefinition, and the definition id is set to the package id.
                report.Name = name;
                report.Description = description;
                report.ReportDefinition.ReportDefinitionId = reportJob.PackageId;
                report.ReportDefinition.Name = name;
                report.ReportDefinition.Description = description;

                // The units set and output language come from the job; the units set is loaded
                // through the current connector.
                report.OutputUnitsSet = Connector.Current.LoadUnitsSet(reportJob.UnitsSetId);
                report.SetOutputLanguage(reportJob.LanguageId);

                // No submitting user is recorded (Guid.Empty); only the job's seat id is kept.
                report.SubmittedByUserId = Guid.Empty;
                report.SubmittedBySeatId = reportJob.SeatId;

                PackagedDeliveryOptions deliveryOptions = reportJob.DeliveryOptions;

                // The delivery target type is always File here. Only the subtype comes from the
                // delivery options.
                report.DeliveryTargetType = TargetType.File.ToString();
                report.DeliverySubType = deliveryOptions.DeliverySubType;

                // The report's start page is replaced only when the delivery options give an
                // initial page number.
                if (deliveryOptions.InitialPageNumber.HasValue) {
                    report.StartPageNumber = deliveryOptions.InitialPageNumber.Value;
                }

                report.SuppressEmptyPages = deliveryOptions.SuppressEmptyPages;

                // When the job carries data context parts, the same list is wrapped twice, once as
                // the active contexts and once as the original user context. Without them, both
                // report properties are left as they were.
                if (reportJob.DataContext != null) {
                    report.DataContexts = new ReadOnlyCollection<DataContextPart>(reportJob.DataContext);
                }

                if (reportJob.DataContext != null) {
                    report.OriginalUserDataContext = new ReadOnlyCollection<DataContextPart>(reportJob.DataContext);
                }

                report.SetRuntimeIdentity(null, Guid.Empty);

                // Assign the application settings.
                report.SetupCriSettings(reportJob.CriSettings);
                report.SetupReportSettings(reportJob.ReportSettings);

                // Data is fetched with the job's parameter values before the final layout pass.
                // Both happen before any page building or rendering in the Run*Report helpers.
                report.RunGetData(
                    reportJob.ParameterValues,
                    Guid.Empty,
                    null);

                report.LayoutFinalPass();

                string fileName;
                // Uses the job's BaseFileName, or the package report name when that is empty.
                string baseFileName = string.IsNullOrEmpty(reportJob.BaseFileName) ? report.Name : reportJob.BaseFileName;

                // With OverwriteOutput, the blob name is fixed so repeated runs replace the same
                // blob. Otherwise a GUID suffix makes each run unique, e.g. "Sales" becomes
                // "Sales-<guid>" before the extension is applied.
                if (reportJob.OverwriteOutput) {
                    fileName = baseFileName;
                } else {
                    fileName = string.Format("{0}-{1}", baseFileName, Guid.NewGuid().ToString());
                }

                // The extension is resolved by the delivery options, which receive the
                // definition's DefaultXmlFileExtension.
                string extension = reportJob.DeliveryOptions.ResolveFileExtension(report.ReportDefinition.DefaultXmlFileExtension);

                // Path.ChangeExtension replaces anything after the last dot. With OverwriteOutput,
                // a base name such as "Q1.Summary" with extension "pdf" becomes "Q1.pdf".
                fileName = Path.ChangeExtension(fileName, extension);

                // Both branches catch their own write errors and return a result instead of
                // throwing.
                if (reportJob.IsPagedOutput) {
                    result = RunPagedReport(reportJob, report, fileName);
                } else {
                    result = RunNonPagedReport(reportJob, report, fileName);
                }
            } else {
                result = OperationResult.CreateFailedResult("Package did not contain the requested report.");
            }
            return result.OK;
        }

        /// <summary>
        /// Builds the pages in memory, renumbers them if needed, and writes them as ETP or PDF to
        /// the delivery blob. Exceptions from BuildPages happen before the try block and propagate.
        /// </summary>
        private static OperationResult RunPagedReport(PackagedReportJob reportJob, Report report, string blobName) {
            OperationResult result;

            // No initial page number means numbering starts at 1.
            int initialPageNumber = reportJob.DeliveryOptions.InitialPageNumber.GetValueOrDefault(1);
            if (initialPageNumber > 1) {
                // Any start above 1 sets ExcludedPageNumItem before pages are built.
                report.ExcludedPageNumItem = true;
            }

            List<Pages> pageSets = new List<Pages>();
            pageSets.Add(report.BuildPages());
            // A null or empty page set returns an OK result with a message, and no blob is
            // created.
            if ((pageSets[0]?.Count ?? 0) < 1) {
                return OperationResult.CreateOkResult("Report produced no output.");
            }

            try {
                if (initialPageNumber > 1) {
                    // Final page = initial - 1 + count. For example, starting at 5 with 3 pages
                    // gives 7, so pages are renumbered 5 to 7.
                    int finalPageNumber = initialPageNumber - 1 + pageSets[0].Count;
                    Pages.FixupPageNumbers(pageSets, initialPageNumber, finalPageNumber, false);
                }

                // Only ETP takes its own path; every other presentation type is rendered as PDF.
                if (reportJob.DeliveryOptions.PresentationType == OutputPresentationType.ETP) {
                    GenerateOutputEtp(reportJob, report, blobName, pageSets);
                } else {
                    GenerateOutputPdf(reportJob, report, blobName, pageSets);
                }

                // The result carries the report's error items and just the file-name part of the
                // blob name.
                result = OperationResult.CreateOkResult(report.ErrorItems);
                result.OutputFileName = Path.GetFileName(blobName);
            } catch (Exception ex) {
                // Only ex.Message is kept here, not the full exception text used by the public
                // methods.
                result = OperationResult.CreateFailedResult(string.Format("Error writing {0} file: ", reportJob.DeliveryOptions.PresentationType) + Environment.NewLine + ex.Message);
            }

            return result;
        }

        private static OperationResult RunNonPagedReport(PackagedReportJob reportJob, Report report, string blobName) {
            OperationResult result;
            // Excel is refused before any blob is opened, so nothing is written for it.
            if (reportJob.DeliveryOptions.PresentationType == OutputPresentationType.Excel) {
                result = OperationResult.CreateFailedResult("Excel output is not currently supported by Azure Packaged Reporting.");
            } else {
                try {
                    // The stream generator overwrites the named blob in the job's delivery target
                    // and is disposed when the using block exits, on success or on exception.
                    using (var streamGen = new OneBlobStreamGen(reportJob.AzureDeliveryTarget, blobName, true, null)) {
                        var presentationParameters = reportJob.DeliveryOptions.PopulatePresentationParameters();

                        report.RunRender(streamGen, presentationParameters);

                        result = OperationResult.CreateOkResult(report.ErrorItems);
                        result.OutputFileName = Path.GetFileName(blobName);
                    }
                } catch (Exception ex) {
                    result = OperationResult.CreateFailedResult(string.Format("Error writing {0} file: ", reportJob.DeliveryOptions.PresentationType) + Environment.NewLine + ex.Message);
                }
            }
            return result;
        }

        private static void GenerateOutputPdf(PackagedReportJob reportJob, Report report, string blobName, List<Pages> pageSets) {
            // These four rendering options are fixed values passed straight through to
            // RunRenderPdfPages; none of them comes from the job.
            int imageQuality = 0;
            int embeddedRasterImageDefaultDpi = 0;
            int maxFontEmbedding = 99;
            bool suppressEmptyPcl = false;

            string documentAuthor;
            // The PDF author falls back to the job's UserFullName and the creator to its
            // ProductName when the delivery options leave them empty.
            if (string.IsNullOrEmpty(reportJob.DeliveryOptions.PdfDocumentAuthor)) {
                documentAuthor = reportJob.UserFullName;
            } else {
                documentAuthor = reportJob.DeliveryOptions.PdfDocumentAuthor;
            }

            string documentCreator;
            if (string.IsNullOrEmpty(reportJob.DeliveryOptions.PdfDocumentCreator)) {
                documentCreator = reportJob.ProductName;
            } else {
                documentCreator = reportJob.DeliveryOptions.PdfDocumentCreator;
            }

            string watermark;
            // A null or empty watermark is passed on as string.Empty.
            if (string.IsNullOrEmpty(reportJob.DeliveryOptions.Watermark)) {
                watermark = string.Empty;
            } else {
                watermark = reportJob.DeliveryOptions.Watermark;
            }

            // Called before the blob stream is opened and the pages are rendered.
            AzureFontResolver.Apply();

            using (var streamGen = new OneBlobStreamGen(reportJob.AzureDeliveryTarget, blobName, true, null)) {
                report.RunRenderPdfPages(
                    streamGen,
                    pageSets,
                    imageQuality,
                    embeddedRasterImageDefaultDpi,
                    maxFontEmbedding,
                    documentAuthor,
                    documentCreator,
                    watermark,
                    suppressEmptyPcl);
            }
        }

        private static void GenerateOutputEtp(PackagedReportJob reportJob, Report report, string blobName, List<Pages> pageSets) {
            // Uses the same presentation parameters from the delivery options as the non-paged
            // render path.
            var presentationParameters = reportJob.DeliveryOptions.PopulatePresentationParameters();
            using (var streamGen = new OneBlobStreamGen(reportJob.AzureDeliveryTarget, blobName, true, null)) {
                report.RunRenderEtpPages(streamGen, pageSets, presentationParameters);
            }
        }

        private static bool TryRunScheme(PackagedSchemeJob schemeJob, out OperationResult result) {
            // Schemes can only run against a SchemePackageDataConnector; any other current
            // connector fails at the bottom.
            SchemePackageDataConnector connector = Connector.Current as SchemePackageDataConnector;
            if (connector != null) {
                AzureFontResolver.Apply();

                DataContextPart primaryContext = null;
                List<DataContextPart> secondaryDataContexts = null;
                // The first context part becomes primary and the rest secondary. For example, [A,
                // B, C] gives primary A and secondary [B, C]. The copy leaves the job's own list
                // unchanged, and a null or empty list leaves both null.
                if (!CollectionHelper.IsNullOrEmpty(schemeJob.DataContext)) {
                    primaryContext = schemeJob.DataContext[0];
                    secondaryDataContexts = new List<DataContextPart>(schemeJob.DataContext);
                    secondaryDataContexts.RemoveAt(0);
                }

                var selector = new EngineContextSelector(connector.Scheme, primaryContext, secondaryDataContexts);
                // If requirement gathering fails, its result is replaced by the generic "Context
                // selection failed." message.
                if (selector.TryGatherSchemeRequirements(out result)) {
                    // The data context is built from the selector's resolved primary and secondary
                    // contexts, not from the raw parts above.
                    var dataContext = DataContextDefinition.BuildDataContext(selector.PrimaryContext, selector.SecondaryContext);

                    // The processor shares the selector's context manager and runs with no command
                    // settings and no runtime input values.
                    var processor = new EngineCollationProcessor();
                    processor.ContextManager = selector.ContextManager;
                    processor.ProcessCommandSettings = null;
                    processor.RunTimeInputValues = null;
                    var dataFlow = processor.DoCollationForScheme(selector.Scheme, selector.CollationFlow, dataContext, null, selector.OriginalContext, false, false, null);

                    // A null or empty instruction list fails without creating the delivery
                    // processor.
                    if (!CollectionHelper.IsNullOrEmpty(dataFlow)) {
                        try {
                            var deliveryProcessor = new PackagedDeliveryProcessor(
                                selector.Scheme,
                                schemeJob,
                                selector,
                                new List<BaseInstruction>(dataFlow),
                                new AzureFileHandler(schemeJob.AzureDeliveryTarget));

                            // The order matters. Delivery begins, the instructions are processed
                            // and grouped into output streams, file names are allocated for all
                            // groups, output is delivered, and only then does EndDelivery run,
                            // since it depends on all files having been built.
                            result = deliveryProcessor.BeginDelivery();
                            if (result.OK) {
                                var streamGroups = PageNumbering<PackagedOutputStream, PackagedOutputStreamGroup, PackagedDeliveryTarget>.GroupOutputStreams(deliveryProcessor.ProcessInstructions(), false, false);

                                deliveryProcessor.AllocateFileNames(streamGroups);
                                deliveryProcessor.DeliverOutput(streamGroups);

                                // Finish off stuff that depends upon the build of all output report files.
                                result.CombineResults(deliveryProcessor.EndDelivery());
                            }

                            // Output file names and accumulated errors are added even when
                            // BeginDelivery did not succeed.
                            result.AddOutputFileNames(deliveryProcessor.OutputFileNames.ToArray());

                            if (deliveryProcessor.AccumulatedErrors.Count > 0) {
                                result.AppendMessages(deliveryProcessor.AccumulatedErrors.ToArray());
                            }
                        } catch (Exception ex) {
                            // An exception replaces the whole result with one holding only
                            // ex.Message, so file names gathered so far are lost.
                            result = OperationResult.CreateFailedResult(string.Format("Delivery failed: {0}", ex.Message));
                        }
                    } else {
                        result = OperationResult.CreateFailedResult("Delivery failed: No instructions generated.");
                    }
                } else {
                    result = OperationResult.CreateFailedResult("Context selection failed.");
                }
            } else {
                result = OperationResult.CreateFailedResult("TryRunScheme failed, expected scheme connector.");
            }
            return result.OK;
        }

        /// <summary>
        /// Returns the same OneBlobStreamGen twice: as IDisposable so a caller can put it in a
        /// using block, and as the IStreamGen out value used for rendering.
        /// </summary>
        private static IDisposable GetStreamGenerator(PackagedSchemeJob schemeJob, string name, bool overwrite, IPageItemRasterizer pageRenderer, out IStreamGen streamGen) {
            var oneBlobStreamGen = new OneBlobStreamGen(schemeJob.AzureDeliveryTarget, name, overwrite, pageRenderer);
            streamGen = oneBlobStreamGen;
            return oneBlobStreamGen;
        }
    }
}
