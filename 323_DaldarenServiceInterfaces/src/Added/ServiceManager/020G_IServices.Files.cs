using System;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

// The service manager's job services that part 020's file commands call: a job made from a job
// description file, the close of an import, a save in an exchange format, and an open that shows
// its progress (written from their callers; no part declares them).
namespace Daldaren.Interfaces
{
    public partial interface IServices
    {
        /// <summary>
        /// Makes a new job for the program of appID from the job description file (an .xml file):
        /// the first view on it, or null when it was not made.
        /// </summary>
        IViewRouter CreateJob(string appID, string fileName);

        /// <summary>
        /// Closes an import into the job: the job counts as changed, to be saved.
        /// </summary>
        void FinalizeFileImport(IJobPortal jobPortal);

        /// <summary>
        /// Writes the job to the file in the exchange format its extension names (through the file
        /// exporter of that extension); false when no exporter writes it or the export failed.
        /// </summary>
        bool SaveJobAsInteropFormat(IJobPortal jobPortal, string fileName);
    }

    /// <summary>
    /// An open of a job that steps the given progress as it goes (part 020's file commands).
    /// </summary>
    public static class ServicesOpenJobProgress
    {
        public static IViewRouter OpenJob(this IServices services, ProgressBarIncrementor progress, string appID, string fileName, OpenJobOptions options)
        {
            progress?.Start(fileName);
            try
            {
                return services.OpenJob(appID, fileName, options);
            }
            finally
            {
                progress?.Finished();
            }
        }
    }
}

namespace Daldaren.Interfaces
{
    public partial interface IServices
    {
        /// <summary>
        /// The jobs database the job dialogs browse (part 020's open and save dialogs take it).
        /// </summary>
        Daldaren.JobNavigation.IDBEnvironment DBEnvironment { get; }
    }
}

namespace Daldaren.Interfaces
{
    /// <summary>
    /// The save of a job as part 020's file commands ask for it, with the job portal a view router
    /// gives (its program portal does the work, as ServicesJobExtensions.SaveJob).
    /// </summary>
    public static class ServicesSaveJobPortal
    {
        /// <summary>
        /// Writes the job to its file; false when it could not (or the portal is no program portal).
        /// </summary>
        public static bool SaveJob(this IServices services, IJobPortal jobPortal)
        {
            IJobPortalEx jobPortalEx = jobPortal as IJobPortalEx;
            return jobPortalEx != null && services.SaveJob(jobPortalEx);
        }
    }
}
