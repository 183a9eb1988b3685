using System;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Interfaces
{
    /// <summary>
    /// The suite's services as the service manager (ServiceManager.dll) hands them to a program.
    /// Built in part 323 (ServiceInterfaces.dll), which holds the view routers, job portals and job
    /// options its members take.
    /// </summary>
    public partial interface IServices
    {
        /// <summary>
        /// The services of the program's windows: its application portal.
        /// </summary>
        IUIServices UIServices { get; }

        /// <summary>
        /// Opens a job file for the program of appID; the first view on the job (null when it did not open).
        /// </summary>
        IViewRouter OpenJob(string appID, string fileName, OpenJobOptions options);

        /// <summary>
        /// Opens a job file for the program of appID; its first view, or why it did not open.
        /// </summary>
        OpenJobResults OpenJobWithResults(string appID, string fileName, OpenJobOptions options);

        /// <summary>
        /// Makes a new job; the first view on it (null when it was not made).
        /// </summary>
        IViewRouter NewJob(NewJobOptions options);

        /// <summary>
        /// Closes the job file the program of appID has open.
        /// </summary>
        void CloseJob(string appID, string fileName, CloseJobOptions options);

        /// <summary>
        /// Writes the job under the file name (it becomes the job's file).
        /// </summary>
        void SaveJobAs(IJobPortalEx jobPortal, string fileName, SaveJobOptions options = null);

        /// <summary>
        /// The job as its file would hold it, with the parts of the save type.
        /// </summary>
        byte[] CreateJobByteArray(IJobPortalEx jobPortal, JobSaveType savedTypes);

        /// <summary>
        /// The facility whose settings and templates new jobs take.
        /// </summary>
        Guid CurrentFacilityID { get; }

        /// <summary>
        /// Makes the facility's template of the name the one new jobs take; false when there is none.
        /// </summary>
        bool SetCurrentTemplate(Guid facilityID, string templateName);

        /// <summary>
        /// Ends the services of the process (part 013 ends an order's run so).
        /// </summary>
        void ShutDown();

        /// <summary>
        /// The file exporters and importers of the program's add-ins.
        /// </summary>
        Daldaren.ServiceManager.InteropServices InteropServices { get; }
    }
}
