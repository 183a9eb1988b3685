// What part 020's open of a job asks of the job and its truss design manager when the program runs
// for a reviewing engineer (written from their callers; no part declares them).
namespace Daldaren.ServiceInterfaces
{
    public partial interface IJob
    {
        /// <summary>
        /// Whether the seals' extra information file (the PNumbers of the job's sealed trusses) lies
        /// beside the job's file; its path when it does, else null.
        /// </summary>
        bool SealsExtraInfoFileExists(out string sealsExtraInfoFile);
    }
}

namespace Daldaren.ServiceInterfaces.Truss
{
    public partial interface ITrussDesignManager
    {
        /// <summary>
        /// Brings the job's designed trusses up to what the reviewing engineer sees: their PNumbers
        /// and seals from the given PNumber file.
        /// </summary>
        void UpdatesForReviewingEngineer(IJobPortalEx jobPortal, string pnumberFile);
    }
}
