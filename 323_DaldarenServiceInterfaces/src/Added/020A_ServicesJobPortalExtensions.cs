using Daldaren.Interfaces;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The save of a job given by its plain portal (part 020's main frame saves the portal a view's
    /// router gives, JobPortal()): the program's portals are IJobPortalEx, which writes the job.
    /// </summary>
    public static class ServicesJobPortalExtensions
    {
        /// <summary>
        /// Writes the job to its file; false when it could not, or when the portal cannot write it.
        /// </summary>
        public static bool SaveJob(this IServices services, IJobPortal jobPortal)
        {
            IJobPortalEx portal = jobPortal as IJobPortalEx;
            return portal != null && portal.SaveJob();
        }
    }
}
