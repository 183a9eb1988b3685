using System;
using System.IO;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;

namespace Daldaren.ServiceManager
{
    /// <summary>
    /// The service manager's services to a program: its window services, where a job's autosave
    /// copy lies, and the opening, making and closing of jobs. The job reader and writer, and the
    /// portals they make, come from the program (openJob, newJob, closeJob); a job's portal writes
    /// it (SaveJobAs, CreateJobByteArray); the facility's templates are the program's
    /// (setCurrentTemplate).
    /// </summary>
    public partial class Services : IServices
    {
        private readonly string autoSaveFolder;
        private readonly Func<string, string, OpenJobOptions, IViewRouter> openJob;
        private readonly Func<NewJobOptions, IViewRouter> newJob;
        private readonly Action<string, string, CloseJobOptions> closeJob;
        private readonly Func<Guid, string, bool> setCurrentTemplate;

        public Services(IUIServices uiServices, string autoSaveFolder, Func<string, string, OpenJobOptions, IViewRouter> openJob,
            Func<NewJobOptions, IViewRouter> newJob = null, Action<string, string, CloseJobOptions> closeJob = null,
            Func<Guid, string, bool> setCurrentTemplate = null)
        {
            UIServices = uiServices;
            this.autoSaveFolder = autoSaveFolder;
            this.openJob = openJob;
            this.newJob = newJob;
            this.closeJob = closeJob;
            this.setCurrentTemplate = setCurrentTemplate;
            (uiServices?.AppPortal as AppPortal)?.SetupCrashManagement(this);
            // The services of the process, as the plug-ins take them (ServicesFactory.Services).
            Daldaren.ServicesFactory.Current = this;
        }

        public IUIServices UIServices { get; }

        public InteropServices InteropServices => Daldaren.ServicesFactory.InteropServices;

        /// <summary>
        /// The autosave copy of a job file: the file's name with ".sav" added, in the autosave folder
        /// (part 020 opens a ".sav" file as an autosaved job).
        /// </summary>
        public string GetAutoSaveJobPath(string jobName)
        {
            return Path.Combine(autoSaveFolder, Path.GetFileName(jobName) + ".sav");
        }

        /// <summary>
        /// Opens a job file for the program of appID, giving the first view on the job; null when it
        /// did not open (as when the program gave no job reader).
        /// </summary>
        public IViewRouter OpenJob(string appID, string fileName, OpenJobOptions options)
        {
            IViewRouter viewRouter = openJob?.Invoke(appID, fileName, options);
            // Those waiting for the open (the main program's file commands) hear of the job's first view.
            if (viewRouter != null)
            {
                AddOpenedJob(appID, viewRouter);
                OnJobOpened(viewRouter);
            }
            return viewRouter;
        }

        /// <summary>
        /// Opens a job file for the program of appID: its first view, or null when it did not open.
        /// </summary>
        public OpenJobResults OpenJobWithResults(string appID, string fileName, OpenJobOptions options)
        {
            return new OpenJobResults { ViewRouter = OpenJob(appID, fileName, options) };
        }

        /// <summary>
        /// Makes a new job: its first view, or null when the program makes none.
        /// </summary>
        public IViewRouter NewJob(NewJobOptions options)
        {
            IViewRouter viewRouter = newJob?.Invoke(options);
            AddOpenedJob(options.AppID, viewRouter);
            return viewRouter;
        }

        public void CloseJob(string appID, string fileName, CloseJobOptions options)
        {
            closeJob?.Invoke(appID, fileName, options);
            RemoveOpenedJob(fileName);
        }

        public void SaveJobAs(IJobPortalEx jobPortal, string fileName, SaveJobOptions options = null)
        {
            jobPortal.SaveJobAs(fileName, options ?? new SaveJobOptions());
        }

        public byte[] CreateJobByteArray(IJobPortalEx jobPortal, JobSaveType savedTypes)
        {
            return jobPortal.CreateJobByteArray(savedTypes);
        }

        /// <summary>
        /// The facility whose settings and templates new jobs take.
        /// </summary>
        public Guid CurrentFacilityID { get; set; }

        /// <summary>
        /// Makes the facility's template of the name the current one; false when the program has none
        /// of the name.
        /// </summary>
        public bool SetCurrentTemplate(Guid facilityID, string templateName)
        {
            return setCurrentTemplate != null && setCurrentTemplate(facilityID, templateName);
        }

        /// <summary>
        /// Ends the services: they are no longer the process's (ServicesFactory gives none after).
        /// </summary>
        public void ShutDown()
        {
            if (Daldaren.ServicesFactory.Current == this)
                Daldaren.ServicesFactory.Current = null;
        }
    }
}
