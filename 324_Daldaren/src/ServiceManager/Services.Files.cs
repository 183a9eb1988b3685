using System;
using System.IO;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using LormeNix.Settings;

// The job services part 020's file commands call (written from their callers; see IServices).
namespace Daldaren.ServiceManager
{
    public partial class Services
    {
        /// <summary>
        /// A new job beside the description file, under its name with the program's job extension
        /// (.mmdl, so that saving the job leaves the description as it is), the description read
        /// into it by the job's importer.
        /// </summary>
        public IViewRouter CreateJob(string appID, string fileName)
        {
            string jobName = Path.ChangeExtension(fileName, ".mmdl");
            IViewRouter viewRouter = NewJob(new NewJobOptions(jobName, appID, JobApplicationStyle.Undefined));
            IJobPortalEx jobPortal = viewRouter?.JobPortalEx();
            if (jobPortal == null)
                return viewRouter;
            if (!jobPortal.ImportFile(fileName))
                throw new InvalidDataException("The job description " + fileName + " could not be read.");
            FinalizeFileImport(jobPortal);
            return viewRouter;
        }

        private Daldaren.JobNavigation.IDBEnvironment dbEnvironment;

        /// <summary>
        /// The jobs database of the suite's configuration (made on first use).
        /// </summary>
        public Daldaren.JobNavigation.IDBEnvironment DBEnvironment
        {
            get { return dbEnvironment ?? (dbEnvironment = new Daldaren.JobNavigation.JobsDBEnvironment()); }
        }

        public void FinalizeFileImport(IJobPortal jobPortal)
        {
            (jobPortal as IJobPortalEx)?.Job?.SetJobChanged();
        }

        public bool SaveJobAsInteropFormat(IJobPortal jobPortal, string fileName)
        {
            IFileExporter exporter = InteropServices?.FileExporters.FindExporterForFile(fileName);
            return exporter != null && exporter.ExportFile(fileName, jobPortal);
        }
    }
}
