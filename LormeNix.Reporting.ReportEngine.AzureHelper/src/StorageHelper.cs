using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Azure;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;
using LormeNix.Reporting.ReportEngine.Packaging;

namespace LormeNix.Reporting.ReportEngine.AzureHelper
{
    /// <summary>
    /// Reads and writes the blobs of an Azure target: report and scheme packages (definition and
    /// UI requirements), jobs, and report output, each under its subfolder of the target folder
    /// (the blob names the target configuration makes). The container is created when the first
    /// blob is written.
    /// </summary>
    public static class StorageHelper
    {
        private const string ItemNameMetadata = "itemname";

        static StorageHelper()
        {
            AzureDependencies.Load();
        }

        #region Containers and blobs
        /// <summary>
        /// Requests are not traced: the storage client's tracing needs a newer diagnostics
        /// library than the suite's program folder may have loaded.
        /// </summary>
        internal static BlobContainerClient GetContainer(AzureTargetConfiguration azureTarget)
        {
            BlobClientOptions options = new BlobClientOptions();
            options.Diagnostics.IsDistributedTracingEnabled = false;
            return new BlobContainerClient(azureTarget.ConnectionString, azureTarget.StorageContainer, options);
        }

        /// <summary>
        /// Blob names use '/' between folders, as the name prefixes do.
        /// </summary>
        internal static BlobClient GetBlob(AzureTargetConfiguration azureTarget, string blobName)
        {
            return GetContainer(azureTarget).GetBlobClient(blobName.Replace('\\', '/'));
        }

        private static void Upload(AzureTargetConfiguration azureTarget, string blobName, string contents, string itemName)
        {
            BlobContainerClient container = GetContainer(azureTarget);
            container.CreateIfNotExists();
            BlobClient blob = container.GetBlobClient(blobName.Replace('\\', '/'));
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(contents ?? string.Empty)))
                blob.Upload(stream, true);
            if (itemName != null)
                blob.SetMetadata(new Dictionary<string, string> { { ItemNameMetadata, Convert.ToBase64String(Encoding.UTF8.GetBytes(itemName)) } });
        }

        internal static void UploadBytes(AzureTargetConfiguration azureTarget, string blobName, byte[] contents)
        {
            BlobContainerClient container = GetContainer(azureTarget);
            container.CreateIfNotExists();
            using (MemoryStream stream = new MemoryStream(contents))
                container.GetBlobClient(blobName.Replace('\\', '/')).Upload(stream, true);
        }

        internal static byte[] DownloadBytes(AzureTargetConfiguration azureTarget, string blobName)
        {
            return GetBlob(azureTarget, blobName).DownloadContent().Value.Content.ToArray();
        }

        private static string Download(AzureTargetConfiguration azureTarget, string blobName)
        {
            return Encoding.UTF8.GetString(DownloadBytes(azureTarget, blobName)).TrimStart('\uFEFF');
        }

        private static List<AzureBlobDescriptor> List(AzureTargetConfiguration azureTarget, string prefix)
        {
            BlobContainerClient container = GetContainer(azureTarget);
            if (!container.Exists())
                return new List<AzureBlobDescriptor>();
            return container.GetBlobs(BlobTraits.None, BlobStates.None, prefix, default(System.Threading.CancellationToken))
                .Select(item => new AzureBlobDescriptor(item.Name, item.Name.Substring(item.Name.LastIndexOf('/') + 1),
                    item.Properties.CreatedOn ?? DateTimeOffset.MinValue, item.Properties.LastModified ?? DateTimeOffset.MinValue,
                    item.Properties.ContentLength ?? 0))
                .ToList();
        }

        private static bool TryDescribe(AzureTargetConfiguration azureTarget, string blobName, out AzureBlobDescriptor blobDescriptor, out OperationResult result)
        {
            try
            {
                string name = blobName.Replace('\\', '/');
                BlobProperties properties = GetBlob(azureTarget, name).GetProperties().Value;
                blobDescriptor = new AzureBlobDescriptor(name, name.Substring(name.LastIndexOf('/') + 1), properties.CreatedOn, properties.LastModified, properties.ContentLength);
                result = OperationResult.CreateOkResult();
            }
            catch (Exception ex)
            {
                blobDescriptor = null;
                result = OperationResult.CreateFailedResult("Error reading blob properties:", ex.Message);
            }
            return result.OK;
        }

        private static bool TryDownloadToFile(AzureTargetConfiguration azureTarget, string blobName, string targetFile, out OperationResult result)
        {
            try
            {
                GetBlob(azureTarget, blobName).DownloadTo(targetFile);
                result = OperationResult.CreateOkResult();
                result.OutputFileName = targetFile;
            }
            catch (Exception ex)
            {
                result = OperationResult.CreateFailedResult("Error downloading blob:", ex.Message);
            }
            return result.OK;
        }

        private static bool TryDelete(AzureTargetConfiguration azureTarget, out OperationResult result, params string[] blobNames)
        {
            try
            {
                foreach (string blobName in blobNames)
                    GetBlob(azureTarget, blobName).DeleteIfExists();
                result = OperationResult.CreateOkResult();
            }
            catch (Exception ex)
            {
                result = OperationResult.CreateFailedResult("Error deleting blob:", ex.Message);
            }
            return result.OK;
        }
        #endregion

        #region Report packages and jobs
        /// <summary>
        /// Writes the definition and, when there is one, the UI requirements of a report package.
        /// </summary>
        public static void SaveReportPackageToAzure(AzureTargetConfiguration azureTarget, Guid itemId, string itemName, string xmlString, string xmlUiString)
        {
            Upload(azureTarget, azureTarget.MakeReportDefinitionBlobName(itemId), xmlString, itemName);
            if (xmlUiString != null)
                Upload(azureTarget, azureTarget.MakeUiRequirementsBlobName(itemId), xmlUiString, itemName);
        }

        public static string LoadReportDefinitionXmlFromAzure(AzureTargetConfiguration azureTarget, Guid reportId)
        {
            return Download(azureTarget, azureTarget.MakeReportDefinitionBlobName(reportId));
        }

        public static string LoadUiRequirementsXmlFromAzure(AzureTargetConfiguration azureTarget, Guid reportId)
        {
            return Download(azureTarget, azureTarget.MakeUiRequirementsBlobName(reportId));
        }

        public static List<string> LoadAllUiRequirementsXml(AzureTargetConfiguration azureTarget)
        {
            return List(azureTarget, azureTarget.MakeUiBlobPrefix()).Select(d => Download(azureTarget, d.Path)).ToList();
        }

        public static bool TryLoadUiRequirementsDescriptor(AzureTargetConfiguration azureTarget, Guid reportId, out AzureBlobDescriptor blobDescriptor, out OperationResult result)
        {
            return TryDescribe(azureTarget, azureTarget.MakeUiRequirementsBlobName(reportId), out blobDescriptor, out result);
        }

        public static bool TryDownloadUiRequirementsBlobToFile(AzureTargetConfiguration azureTarget, Guid reportId, string targetFile, out OperationResult result)
        {
            return TryDownloadToFile(azureTarget, azureTarget.MakeUiRequirementsBlobName(reportId), targetFile, out result);
        }

        public static bool TryLoadReportDefinitionDescriptor(AzureTargetConfiguration azureTarget, Guid reportId, out AzureBlobDescriptor blobDescriptor, out OperationResult result)
        {
            return TryDescribe(azureTarget, azureTarget.MakeReportDefinitionBlobName(reportId), out blobDescriptor, out result);
        }

        public static bool TryDownloadReportDefinitionBlobToFile(AzureTargetConfiguration azureTarget, Guid reportId, string targetFile, out OperationResult result)
        {
            return TryDownloadToFile(azureTarget, azureTarget.MakeReportDefinitionBlobName(reportId), targetFile, out result);
        }

        /// <summary>
        /// Deletes a report package: its definition and its UI requirements.
        /// </summary>
        public static bool TryDeleteReportDefinition(AzureTargetConfiguration azureTarget, Guid reportId, out OperationResult result)
        {
            return TryDelete(azureTarget, out result, azureTarget.MakeReportDefinitionBlobName(reportId), azureTarget.MakeUiRequirementsBlobName(reportId));
        }

        public static void SaveReportJobXmlToAzure(AzureTargetConfiguration azureTarget, Guid jobId, string jobName, string jobXml)
        {
            Upload(azureTarget, azureTarget.MakeReportJobBlobName(jobId), jobXml, jobName);
        }

        public static string LoadReportJobXmlFromAzure(AzureTargetConfiguration azureTarget, Guid jobId)
        {
            return Download(azureTarget, azureTarget.MakeReportJobBlobName(jobId));
        }

        public static List<AzureBlobDescriptor> LoadAllJobBlobDescriptors(AzureTargetConfiguration azureTarget)
        {
            return List(azureTarget, azureTarget.MakeJobBlobPrefix());
        }

        /// <summary>
        /// The blob name is a descriptor's Path, the whole name within the container.
        /// </summary>
        public static bool TryDownloadJobBlobToFile(AzureTargetConfiguration azureTarget, string blobName, string targetFile, out OperationResult result)
        {
            return TryDownloadToFile(azureTarget, blobName, targetFile, out result);
        }

        public static bool TryDeleteJobBlob(AzureTargetConfiguration azureTarget, string blobName, out OperationResult result)
        {
            return TryDelete(azureTarget, out result, blobName);
        }
        #endregion

        #region Scheme packages and jobs
        public static void SaveSchemePackageToAzure(AzureTargetConfiguration azureTarget, Guid itemId, string itemName, string xmlString, string xmlUiString)
        {
            Upload(azureTarget, azureTarget.MakeSchemeDefinitionBlobName(itemId), xmlString, itemName);
            if (xmlUiString != null)
                Upload(azureTarget, azureTarget.MakeSchemeUiRequirementsBlobName(itemId), xmlUiString, itemName);
        }

        public static string LoadSchemeDefinitionXmlFromAzure(AzureTargetConfiguration azureTarget, Guid schemeId)
        {
            return Download(azureTarget, azureTarget.MakeSchemeDefinitionBlobName(schemeId));
        }

        public static string LoadSchemeUiRequirementsXmlFromAzure(AzureTargetConfiguration azureTarget, Guid schemeId)
        {
            return Download(azureTarget, azureTarget.MakeSchemeUiRequirementsBlobName(schemeId));
        }

        public static List<string> LoadAllSchemeUiRequirementsXml(AzureTargetConfiguration azureTarget)
        {
            return List(azureTarget, azureTarget.MakeSchemeUiBlobPrefix()).Select(d => Download(azureTarget, d.Path)).ToList();
        }

        public static bool TryLoadSchemeUiRequirementsDescriptor(AzureTargetConfiguration azureTarget, Guid schemeId, out AzureBlobDescriptor blobDescriptor, out OperationResult result)
        {
            return TryDescribe(azureTarget, azureTarget.MakeSchemeUiRequirementsBlobName(schemeId), out blobDescriptor, out result);
        }

        public static bool TryDownloadSchemeUiRequirementsBlobToFile(AzureTargetConfiguration azureTarget, Guid schemeId, string targetFile, out OperationResult result)
        {
            return TryDownloadToFile(azureTarget, azureTarget.MakeSchemeUiRequirementsBlobName(schemeId), targetFile, out result);
        }

        public static bool TryLoadSchemeDefinitionDescriptor(AzureTargetConfiguration azureTarget, Guid schemeId, out AzureBlobDescriptor blobDescriptor, out OperationResult result)
        {
            return TryDescribe(azureTarget, azureTarget.MakeSchemeDefinitionBlobName(schemeId), out blobDescriptor, out result);
        }

        public static bool TryDownloadSchemeDefinitionBlobToFile(AzureTargetConfiguration azureTarget, Guid schemeId, string targetFile, out OperationResult result)
        {
            return TryDownloadToFile(azureTarget, azureTarget.MakeSchemeDefinitionBlobName(schemeId), targetFile, out result);
        }

        public static bool TryDeleteSchemeDefinition(AzureTargetConfiguration azureTarget, Guid schemeId, out OperationResult result)
        {
            return TryDelete(azureTarget, out result, azureTarget.MakeSchemeDefinitionBlobName(schemeId), azureTarget.MakeSchemeUiRequirementsBlobName(schemeId));
        }

        public static void SaveSchemeJobXmlToAzure(AzureTargetConfiguration azureTarget, Guid jobId, string jobName, string jobXml)
        {
            Upload(azureTarget, azureTarget.MakeSchemeJobBlobName(jobId), jobXml, jobName);
        }

        public static string LoadSchemeJobXmlFromAzure(AzureTargetConfiguration azureTarget, Guid jobId)
        {
            return Download(azureTarget, azureTarget.MakeSchemeJobBlobName(jobId));
        }

        public static List<AzureBlobDescriptor> LoadAllSchemeJobBlobDescriptors(AzureTargetConfiguration azureTarget)
        {
            return List(azureTarget, azureTarget.MakeSchemeJobBlobPrefix());
        }

        public static bool TryDownloadSchemeJobBlobToFile(AzureTargetConfiguration azureTarget, string blobName, string targetFile, out OperationResult result)
        {
            return TryDownloadToFile(azureTarget, blobName, targetFile, out result);
        }

        public static bool TryDeleteSchemeJobBlob(AzureTargetConfiguration azureTarget, string blobName, out OperationResult result)
        {
            return TryDelete(azureTarget, out result, blobName);
        }
        #endregion

        #region Output
        public static List<AzureBlobDescriptor> LoadAllOutputBlobDescriptors(AzureTargetConfiguration azureTarget)
        {
            return List(azureTarget, azureTarget.MakeOutputBlobPrefix());
        }

        public static bool TryDownloadOutputBlobToFile(AzureTargetConfiguration azureTarget, string blobName, string targetFile, out OperationResult result)
        {
            return TryDownloadToFile(azureTarget, blobName, targetFile, out result);
        }

        public static bool TryDeleteOutputBlob(AzureTargetConfiguration azureTarget, string blobName, out OperationResult result)
        {
            return TryDelete(azureTarget, out result, blobName);
        }
        #endregion

        #region Single blobs by name
        public static bool CheckBlobExists(AzureTargetConfiguration azureTarget, string blobName)
        {
            return GetContainer(azureTarget).Exists() && GetBlob(azureTarget, blobName).Exists();
        }

        public static void DeleteBlob(AzureTargetConfiguration azureTarget, string blobName)
        {
            GetBlob(azureTarget, blobName).DeleteIfExists();
        }

        public static string DownloadBlobContents(AzureTargetConfiguration azureTarget, string blobName)
        {
            return Download(azureTarget, blobName);
        }

        public static void UploadTextContentToBlob(AzureTargetConfiguration azureTarget, string blobName, string contents)
        {
            Upload(azureTarget, blobName, contents, null);
        }

        /// <summary>
        /// Copies the contents of one blob of the container to another, replacing it.
        /// </summary>
        public static void CopyBlobContents(AzureTargetConfiguration azureTarget, string sourceBlobName, string targetBlobName)
        {
            UploadBytes(azureTarget, targetBlobName, DownloadBytes(azureTarget, sourceBlobName));
        }

        public static StreamReader CreateBlobStreamReader(AzureTargetConfiguration azureTarget, string blobName)
        {
            return new StreamReader(GetBlob(azureTarget, blobName).OpenRead());
        }
        #endregion
    }
}
