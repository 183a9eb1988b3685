using System;

namespace Daldaren.Shared
{
    /// <summary>
    /// What the main window shows of a view router's job (IViewRouter.JobInfo): the job's name as
    /// referred to in titles, the facility it belongs to and its protection status text (empty for
    /// a job that is not protected), which the window title appends.
    /// </summary>
    public class JobInfo
    {
        public JobInfo(string jobReferenceName, string jobFacilityName, string protectionStatus)
        {
            JobReferenceName = jobReferenceName ?? string.Empty;
            JobFacilityName = jobFacilityName ?? string.Empty;
            ProtectionStatus = protectionStatus ?? string.Empty;
        }

        /// <summary>The job's name as views and titles refer to it.</summary>
        public string JobReferenceName { get; private set; }

        /// <summary>The facility the job was opened for; empty when none.</summary>
        public string JobFacilityName { get; private set; }

        /// <summary>The protection status text shown after the program name; empty when none.</summary>
        public string ProtectionStatus { get; private set; }
    }
}

namespace Daldaren.Interfaces
{
    using Daldaren.Shared;

    public partial interface IViewRouter
    {
        /// <summary>
        /// The routed job's name, facility and protection status (the main window's title and the
        /// drawing view's job reference read it).
        /// </summary>
        JobInfo JobInfo { get; }
    }
}

namespace Daldaren.Interfaces
{
    /// <summary>
    /// Called when the services have opened a job, with the first view router on it (the main
    /// program's file commands attach one for the length of an open).
    /// </summary>
    public delegate void JobOpenedHandler(Daldaren.Interfaces.IViewRouter viewRouter);
}
