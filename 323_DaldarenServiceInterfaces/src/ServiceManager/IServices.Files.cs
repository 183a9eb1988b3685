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

namespace Daldaren.ServiceInterfaces
{
    using Daldaren.Interfaces;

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

        /// <summary>
        /// Writes the job's backup copy (the autosave); false when it could not (or the portal is no
        /// program portal).
        /// </summary>
        public static bool SaveJobBackup(this IServices services, IJobPortal jobPortal)
        {
            IJobPortalEx jobPortalEx = jobPortal as IJobPortalEx;
            return jobPortalEx != null && services.SaveJobBackup(jobPortalEx);
        }

        /// <summary>
        /// Reads the file dropped on the main window into the job of the portal; false when it could
        /// not (or the portal is no program portal).
        /// </summary>
        public static bool ImportFile(this IServices services, string fileName, IJobPortal jobPortal)
        {
            IJobPortalEx jobPortalEx = jobPortal as IJobPortalEx;
            return jobPortalEx != null && services.ImportFile(fileName, jobPortalEx);
        }
    }
}

namespace Daldaren.Interfaces
{
    public partial interface IServices
    {
        /// <summary>
        /// The template selector of a new job of the facility of the id (part 020's new-job
        /// command): displayOnly false shows the choice of that facility's job templates in the
        /// step's grid, displayOnly true makes the one the user chose there the one new jobs take.
        /// </summary>
        void TemplateSelectorPropertyGrid(Daldaren.Shared.CommandStep step, bool displayOnly, System.Guid facilityID);
    }

    /// <summary>
    /// The template selector as part 020's new-job command asks for it, for the current facility.
    /// </summary>
    public static class ServicesTemplateSelectorDisplay
    {
        public static void TemplateSelectorPropertyGrid(this IServices services, Daldaren.Shared.CommandStep step, bool displayOnly)
        {
            services.TemplateSelectorPropertyGrid(step, displayOnly, services.CurrentFacilityID);
        }
    }
}
