using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;

namespace Daldaren.ServiceManager
{
    public static partial class JobManager
    {
        /// <summary>
        /// Opens a job file through the process's services (the status callback reports their
        /// start-up) for the program of appID, and gives the opened job; null when there are no
        /// services or the file did not open (part 186 opens the jobs a job references).
        /// </summary>
        public static IJob OpenJob(string appID, Daldaren.Shared.Remoting.StatusDelegate status, string fileName, OpenJobOptions options)
        {
            IServices services = ServicesFactory.Services(status);
            if (services == null || string.IsNullOrEmpty(fileName))
            {
                return null;
            }

            IViewRouter viewRouter = services.OpenJob(appID, fileName, options);
            return viewRouter?.JobPortalEx()?.Job;
        }
    }
}
