using System;
using System.Collections.Generic;
using System.IO;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.JobStorage;
using LormeNix.Settings;

namespace Daldaren.EntityManager.References
{
    /// <summary>
    /// Reaches the job that a job reference names (the reports' proxy counts and multi-family units,
    /// parts 186 and 329). The referenced file is opened through the program's services as the report
    /// provider opens its jobs (lock file ignored, with the file's job style) and closed again; the
    /// portal it gave stays usable, and the callers cache it.
    /// </summary>
    public static class ReferencesManager
    {
        private const string AppID = "Daldaren.EntityManager.References";

        /// <summary>
        /// The referenced job's portal; false (and null) when the reference names no file, the file
        /// is not a job a reference may name (a framed or truss job: its header gives no job style),
        /// or there are no services to open it with.
        /// </summary>
        public static bool GetReferenceJobPortal(IJobPortalEx portal, JobReferenceEntity jobReference, out IJobPortalEx jobPortal)
        {
            jobPortal = null;
            string fileName = GetReferenceJobFile(portal, jobReference);
            if (fileName == null)
            {
                return false;
            }
            JobApplicationStyle jobStyle = JobUtils.GetJobStyle(fileName);
            IServices services = ServicesFactory.Services(null);
            if (jobStyle == JobApplicationStyle.Undefined || services == null)
            {
                return false;
            }
            OpenJobOptions openOptions = new OpenJobOptions { IsLockFileIgnored = true, JobStyle = jobStyle };
            IViewRouter viewRouter = services.OpenJob(AppID, fileName, openOptions);
            if (viewRouter != null)
            {
                jobPortal = viewRouter.JobPortalEx();
                services.CloseJob(AppID, fileName, new CloseJobOptions { IsLockFileIgnored = true, SuppressEngineNotifications = true });
            }
            return jobPortal != null;
        }

        /// <summary>
        /// The referenced job, as GetReferenceJobPortal opens it.
        /// </summary>
        public static bool TryGetReferenceJob(IJobPortalEx portal, JobReferenceEntity jobReference, out IJob referencedJob)
        {
            IJobPortalEx jobPortal;
            referencedJob = GetReferenceJobPortal(portal, jobReference, out jobPortal) ? jobPortal.Job : null;
            return referencedJob != null;
        }

        /// <summary>
        /// The referenced job into the caller's variable (null when it can't be had). The options of
        /// the level references' proxies (blacklistedOptionIDs) are handed in for the job's options;
        /// the job is opened whole, since no open option switches options off.
        /// </summary>
        public static bool TryGetReferenceJob(IJobPortalEx portal, JobReferenceEntity jobReference, ref IJob referencedJob, HashSet<Guid> blacklistedOptionIDs)
        {
            return TryGetReferenceJob(portal, jobReference, out referencedJob);
        }

        /// <summary>
        /// The full path of the referenced file, a relative one taken from the referencing job's
        /// folder; null when the reference names none or the file is not there.
        /// </summary>
        private static string GetReferenceJobFile(IJobPortalEx portal, JobReferenceEntity jobReference)
        {
            if (jobReference == null || string.IsNullOrEmpty(jobReference.FilePath))
            {
                return null;
            }
            string fileName = jobReference.FilePath;
            string jobPath = portal?.Job?.FullPath;
            if (!Path.IsPathRooted(fileName) && !string.IsNullOrEmpty(jobPath))
            {
                fileName = Path.Combine(Path.GetDirectoryName(jobPath), fileName);
            }
            return File.Exists(fileName) ? fileName : null;
        }
    }
}
