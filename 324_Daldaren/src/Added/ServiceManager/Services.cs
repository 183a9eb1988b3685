using System;
using System.IO;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;

namespace Daldaren.ServiceManager
{
    /// <summary>
    /// The service manager's services to a program: its window services, where a job's autosave
    /// copy lies, and the opening of a job file. Only these members are written so far; the job
    /// reader and the portals it makes come from the program (openJob, closeJob).
    /// </summary>
    public class Services : IServices, IJobServices
    {
        private readonly string autoSaveFolder;
        private readonly Func<string, string, OpenJobOptions, IViewRouter> openJob;
        private readonly Action<string, string, CloseJobOptions> closeJob;

        public Services(IUIServices uiServices, string autoSaveFolder, Func<string, string, OpenJobOptions, IViewRouter> openJob,
            Action<string, string, CloseJobOptions> closeJob = null)
        {
            UIServices = uiServices;
            this.autoSaveFolder = autoSaveFolder;
            this.openJob = openJob;
            this.closeJob = closeJob;
            // The services of the process, as the plug-ins take them (ServicesFactory.Services).
            Daldaren.ServicesFactory.Current = this;
        }

        public IUIServices UIServices { get; }

        /// <summary>
        /// The autosave copy of a job file: the file's name with ".sav" added, in the autosave folder
        /// (part 020 opens a ".sav" file as an autosaved job).
        /// </summary>
        public string GetAutoSaveJobPath(string jobName)
        {
            return Path.Combine(autoSaveFolder, Path.GetFileName(jobName) + ".sav");
        }

        /// <summary>
        /// Opens a job file for the program of appID, giving the first view on the job.
        /// </summary>
        public IViewRouter OpenJob(string appID, string fileName, OpenJobOptions options)
        {
            return openJob(appID, fileName, options);
        }

        /// <summary>
        /// Closes a job file that the program of appID opened; the program's job closer does it
        /// (none given: the program keeps no open jobs to close).
        /// </summary>
        public void CloseJob(string appID, string fileName, CloseJobOptions options)
        {
            if (closeJob != null)
            {
                closeJob(appID, fileName, options);
            }
        }
    }
}
