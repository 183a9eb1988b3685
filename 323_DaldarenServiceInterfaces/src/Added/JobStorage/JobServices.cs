using Daldaren.ServiceInterfaces;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// How a job opened through the services is closed (parts 185 and 329 close the jobs they open
    /// to read).
    /// </summary>
    public class CloseJobOptions
    {
        /// <summary>Close even where the job's lock file says another program holds it.</summary>
        public bool IsLockFileIgnored { get; set; }

        /// <summary>Send the engines no notice of the closing.</summary>
        public bool SuppressEngineNotifications { get; set; }
    }

    /// <summary>
    /// The opening and closing of job files that the service manager's services give (its
    /// Services class).
    /// </summary>
    public interface IJobServices
    {
        Daldaren.Interfaces.IViewRouter OpenJob(string appID, string fileName, OpenJobOptions options);

        void CloseJob(string appID, string fileName, CloseJobOptions options);
    }
}

namespace Daldaren.Interfaces
{
    /// <summary>
    /// The job members of the services (IServices is declared below the job contracts, in
    /// Shared.dll): they hand on to the services' IJobServices.
    /// </summary>
    public static class ServicesJobExtensions
    {
        public static IViewRouter OpenJob(this IServices services, string appID, string fileName, OpenJobOptions options)
        {
            return ((IJobServices)services).OpenJob(appID, fileName, options);
        }

        public static void CloseJob(this IServices services, string appID, string fileName, CloseJobOptions options)
        {
            ((IJobServices)services).CloseJob(appID, fileName, options);
        }
    }
}
