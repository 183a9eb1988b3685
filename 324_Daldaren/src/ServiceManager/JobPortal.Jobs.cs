using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.JobStorage;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Common.BusinessEntities;
using LormeNix.ModelPersistence.Structure;
using Strings = Daldaren.LocalizedStrings.Strings;

namespace Daldaren.ServiceManager
{
    /// <summary>
    /// The job reader, maker and closer that the process's services use (ServicesFactory hands
    /// them to Services): each open or new job gets a portal of the program that asked, and its
    /// first view router.
    /// </summary>
    public partial class JobPortal
    {
        private static readonly List<JobPortal> openPortals = new List<JobPortal>();

        /// <summary>
        /// Reads the job file (part 296's ModelReaderWriter) and gives the first view on it in a new
        /// portal of the program of appID; null when the file holds no job (the failure is told to
        /// the user unless the options turn that off). A truss model file (.tmdl) opened for its trusses
        /// only holds no job, whatever job style the Job entry copied from its job has: a truss-only
        /// job gets its trusses, unpacked as the file's importer unpacks them.
        /// </summary>
        internal static IViewRouter OpenJob(string appID, string fileName, OpenJobOptions options)
        {
            options = options ?? new OpenJobOptions();
            JobBase job;
            JobPortal portal = null;
            try
            {
                if (options.OpenTrussesOnly && string.Equals(Path.GetExtension(fileName).TrimStart('.'), Strings.Text(Strings.ID.IDS_TEXT_FLATFILE_EXTENSION), StringComparison.OrdinalIgnoreCase))
                {
                    job = new Job(Path.GetFileName(fileName), LormeNix.Settings.JobApplicationStyle.TrussOnly) { IsOpenedAsTrussOnlyJob = true };
                    portal = new JobPortal(appID, job);
                    Daldaren.ServicesFactory.InteropServices.FileImporters.FindImporterForFile(fileName).ImportFile(fileName, portal, null);
                }
                else
                    job = (new ModelReaderWriter().Read(fileName, ModelDataTypes.Job) as IStructureJobLoadContent)?.Job as JobBase;
            }
            catch (Exception e) when (!(e is OutOfMemoryException))
            {
                portal?.Close();
                if (options.IsFailureDialogEnabled)
                {
                    string message = string.Format(Strings.Text(Strings.ID.ERR_MESSAGE_FAILED_OPENING), fileName, "Job") + "\n\n" + e.Message;
                    DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.Error, message, Strings.Text(Strings.ID.ERR_TITLE),
                        CommandStep.MessageSettings.MessageButtons.OK, Strings.ID.ERR_MESSAGE_FAILED_OPENING.ToString());
                }
                return null;
            }
            if (job == null)
                return null;
            job.FullPath = Path.GetFullPath(fileName);
            if (options.StructureId.HasValue)
                job.StructureId = options.StructureId;
            if (options.EngineeringJobFile != null)
                job.EngineeringJobFile = options.EngineeringJobFile;
            portal = Open(appID, job, portal);
            foreach (EntityManagerBase manager in portal.Managers.OfType<EntityManagerBase>())
                manager.CleanUpAfterJobLoad();
            portal.HasUnsavedChanges = options.HasUnsavedChanges ?? false;
            return portal.NewViewRouter();
        }

        /// <summary>
        /// An empty job of the style asked (its file is the options' file name, not yet written),
        /// and the first view on it in a new portal.
        /// </summary>
        internal static IViewRouter NewJob(NewJobOptions options)
        {
            string fileName = options.FileName ?? string.Empty;
            var job = new Job(Path.GetFileName(fileName), options.JobStyle)
            {
                FullPath = Path.IsPathRooted(fileName) ? fileName : null,
                StructureId = options.StructureId,
                FacilityID = options.FacilityId,
                EngineeringJobFile = options.EngineeringJobFile
            };
            if (options.ModelID.HasValue)
                job.ID = options.ModelID.Value;
            JobPortal portal = Open(options.AppID, job);
            foreach (EntityManagerBase manager in portal.Managers.OfType<EntityManagerBase>())
                manager.CleanUpAfterNewJob();
            return portal.NewViewRouter();
        }

        /// <summary>
        /// Ends the portals of the program of appID on the job of the file (all programs' when no
        /// appID is given).
        /// </summary>
        internal static void CloseJob(string appID, string fileName, CloseJobOptions options)
        {
            List<JobPortal> closing;
            lock (openPortals)
            {
                closing = openPortals.Where(portal => (appID == null || portal.AppID == appID) && SameFile(portal.FullName, fileName)).ToList();
                openPortals.RemoveAll(closing.Contains);
            }
            foreach (JobPortal portal in closing)
                portal.Close();
        }

        private static JobPortal Open(string appID, JobBase job, JobPortal portal = null)
        {
            portal = portal ?? new JobPortal(appID, job);
            lock (openPortals)
                openPortals.Add(portal);
            return portal;
        }

        private static bool SameFile(string path, string other)
        {
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(other))
                return string.Equals(path ?? string.Empty, other ?? string.Empty);
            return string.Equals(Path.GetFullPath(path), Path.GetFullPath(other), StringComparison.OrdinalIgnoreCase);
        }
    }
}
