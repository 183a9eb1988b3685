using System;
using System.Collections.Generic;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

// The service manager's job services that part 020's file commands call: the job templates a
// facility offers, a Save As through a view's job portal, and an open with the usual options
// (written from their callers; no part declares them).
namespace Daldaren.Interfaces
{
    public partial interface IServices
    {
        /// <summary>
        /// The names of the job templates the facility offers for new jobs, in the order the
        /// program lists them (SetCurrentTemplate makes one of them current); empty when it offers
        /// none.
        /// </summary>
        List<string> GetAvailableTemplates(Guid facilityID);
    }

    /// <summary>
    /// The Save As and the open of a job as part 020's file commands call them, with the job portal
    /// a view router gives and the usual options.
    /// </summary>
    public static class ServicesFileCommands
    {
        /// <summary>
        /// Writes the job under the file name (it becomes the job's file); false when it could not
        /// be written, or the portal is no program portal.
        /// </summary>
        public static bool SaveJobAs(this IServices services, IJobPortal jobPortal, string fileName)
        {
            IJobPortalEx jobPortalEx = jobPortal as IJobPortalEx;
            return jobPortalEx != null && jobPortalEx.SaveJobAs(fileName, new SaveJobOptions());
        }

        /// <summary>
        /// Opens a job file for the program of appID with the usual options: the first view on the
        /// job, or null when it did not open.
        /// </summary>
        public static IViewRouter OpenJob(this IServices services, string appID, string fileName)
        {
            return services.OpenJob(appID, fileName, new OpenJobOptions());
        }
    }
}
