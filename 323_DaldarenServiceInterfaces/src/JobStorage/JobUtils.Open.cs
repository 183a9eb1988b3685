using LormeNix.Settings;

// The job storage helpers part 020's open of a job calls (written from its callers; no part
// declares them).
namespace Daldaren.ServiceInterfaces.JobStorage
{
    public static partial class JobUtils
    {
        /// <summary>
        /// How a program installed without the truss integration opens a job file: in the style the
        /// file was saved as (GetJobStyle; Undefined for a file that is not there, which the open
        /// then reports), with no integration job kept (there is none to keep it with) and with no
        /// unsaved change. True: the open goes on.
        /// </summary>
        public static bool OpenJobWithNonIntegrationInstall(string fileName, ref bool? hasUnsavedChanges, ref bool? retainTrussIntegrationJob, ref JobApplicationStyle? jobStyle)
        {
            jobStyle = GetJobStyle(fileName);
            retainTrussIntegrationJob = false;
            hasUnsavedChanges = false;
            return true;
        }

        /// <summary>
        /// Tells the job's change tracking that what is open differs from the file last saved at
        /// its path (a job recovered from a crash or an autosave copy): the job counts as changed,
        /// to be saved.
        /// </summary>
        public static void NotifyJobTrackingManagerOnJobChanged(IJobPortalEx jobPortal)
        {
            jobPortal?.Job?.SetJobChanged();
        }
    }
}
