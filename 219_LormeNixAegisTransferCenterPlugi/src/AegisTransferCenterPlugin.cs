using LormeNix.Aegis.TransferCenterPlugin.Helpers;
using LormeNix.Aegis.TransferCenterPlugin.Properties;
using LormeNix.Aegis.TransferCenterPlugin.Schema;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.MetaData;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace LormeNix.Aegis.TransferCenterPlugin
{
    /// <summary>
    /// The Aegis plug-in that the Transfer Center loads (TransferCenterPlugin.Aegis.xml): the form
    /// of the scheme's submittal type, with the files the host offers to attach, and the package
    /// that sends the job summary built from it.
    /// </summary>
    public sealed class AegisTransferCenterPlugin : BaseTransferCenterPlugin
    {
        /// <summary>
        /// The grid of files offered with the job; the Seals form requires a selected one when a
        /// layout is provided.
        /// </summary>
        internal const int OtherFileGridId = 1152;

        internal const string JobSummaryFileName = "JobSummary.xml";

        internal const string AttachedFilesFolder = "Files";

        public override CreateJobInformationResponse CreateJobInformation(CreateJobInformationRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            PropertyManager propertyManager = PropertyManager.Create(GetSubmittalType(request.Scheme));
            var properties = propertyManager.CreateProperties(request.Scheme, request.SchemeFactors);
            properties.Add(new GridProperty(OtherFileGridId)
            {
                Name = Resources.TransferCenter_OtherFileGrid,
                Rows = GridRowCollection.Create((request.SchemeFactors?.FileNames ?? Enumerable.Empty<string>()).Select(fileName => new ResourceInfo(fileName)))
            });

            var jobInfo = new JobInfo(new PropertyCollection(properties));
            propertyManager.UpdateProperties(jobInfo, request.Scheme, request.SchemeFactors, true);
            return new CreateJobInformationResponse { JobInfo = jobInfo };
        }

        protected override JobInfo UpdateAndValidateJobInformation(UpdateJobInformationRequest request)
        {
            PropertyManager.Create(GetSubmittalType(request.Scheme)).UpdateProperties(request.JobInfo, request.Scheme, request.SchemeFactors, false);
            return request.JobInfo;
        }

        /// <summary>
        /// A zip holding the job summary and the selected files, in a temporary file that the
        /// package deletes.
        /// </summary>
        protected override SubmittalPackageResponse CreateSubmittalPackage(SubmittalPackageRequest request)
        {
            JobPackage jobPackage = JobPackage.Create(request);
            var jobSummary = new JobSummary
            {
                PluginInfo = new PluginInfo
                {
                    Name = typeof(AegisTransferCenterPlugin).Assembly.GetName().Name,
                    Version = typeof(AegisTransferCenterPlugin).Assembly.GetName().Version.ToString()
                }
            };
            jobPackage.UpdateJobSummary(jobSummary);

            var isSelected = GridRow<ResourceInfo>.GetAccessor(resource => resource.IsSelected);
            var otherFiles = request.JobInfo.Properties.Find(OtherFileGridId) as GridProperty;
            var fileNames = otherFiles == null
                ? Enumerable.Empty<string>()
                : otherFiles.Rows.Where(row => isSelected.Get(row)).Select(row => row.ToObject<ResourceInfo>().FileName);

            string packagePath = Path.GetTempFileName();
            using (ZipArchive zipArchive = ZipFile.Open(packagePath, ZipArchiveMode.Update))
            {
                ZipArchiveHelper.AddStringAsFileToZip(zipArchive, SerializationHelper.ObjectToString(jobSummary), JobSummaryFileName);
                foreach (string fileName in fileNames)
                {
                    ZipArchiveHelper.AddFileToZip(zipArchive, fileName, AttachedFilesFolder);
                }

                jobPackage.AttachFiles(zipArchive);
            }

            return SubmittalPackageResponse.Success(new SubmittalPackage(packagePath, true));
        }

        private static AegisJobSubmittalType GetSubmittalType(Scheme scheme)
        {
            return (AegisJobSubmittalType)int.Parse(scheme.SubmittalTypeId);
        }
    }
}
