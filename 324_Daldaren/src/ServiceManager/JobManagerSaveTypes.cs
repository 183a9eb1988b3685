using Daldaren.ServiceInterfaces;

namespace Daldaren.ServiceManager
{
    /// <summary>
    /// The service manager's job helpers (part 332's file size check; written from its caller).
    /// </summary>
    public static partial class JobManager
    {
        /// <summary>
        /// The parts of the job that a save of the kind writes: a job's file holds what its save
        /// kind holds, whatever the job.
        /// </summary>
        public static JobSaveType GetJobSavedTypes(IJobPortalEx portal, JobSaveType saveType)
        {
            return saveType;
        }
    }
}
