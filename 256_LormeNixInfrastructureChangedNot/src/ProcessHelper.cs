using LormeNix.Infrastructure.NotifyChangeService;
using System.ServiceModel;

namespace LormeNix.Infrastructure.ChangedNotificationComponent
{
    /// <summary>
    /// Use this to start / activate / End a global process
    /// </summary>
    public class ProcessHelper
    { 
        /// <summary>
        /// The single instance of the ProcessHelper
        /// </summary>
        private static ProcessHelper _instance = new ProcessHelper();

        /// <summary>
        /// Create ProcessHelper with Connection and registration with host service
        /// </summary>
        private ProcessHelper() 
        { 
            // Runs during static initialization, so a failed connection surfaces as a
            // TypeInitializationException on first use of ProcessHelper.
            ServiceConnector.Instance.ConnectToServiceHost();
        }

        /// <summary>
        /// Gets the instance of the ProcessHelper
        /// </summary>
        /// <value>The instance.</value>
        public static ProcessHelper Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Start a process on Host and return the process id of process if successful
        /// </summary>
        /// <param name="filename">File name of the process to be started</param>
        /// <param name="arguments">Arguments of the process to be started</param>
        /// <returns>Process Id of the process started</returns>
        public int StartProcess(string filename, string arguments)
        {
            // Returns -1 without contacting the hub when the channel is not open.
            return ServiceConnector.Instance.StartProcess(filename, arguments);
        }

        /// <summary>
        /// Start a Process on Host with no arguments
        /// </summary>
        /// <param name="filename">File name of the process to be started</param>
        /// <returns></returns>
        public int StartProcess(string filename)
        {
            // Passes an empty string rather than null as the arguments.
            return StartProcess(filename, string.Empty);
        }

        /// <summary>
        /// End a process with Process Id
        /// </summary>
        /// <param name="processId">Process Id of the Process to be killed</param>
        public void EndProcess(int processId)
        {
            ServiceConnector.Instance.EndProcess(processId);
        }

        /// <summary>
        /// Activate the Host Gui for process with process Id. 
        /// Done when the window gets focus
        /// </summary>
        /// <param name="processId">Process Id of the process whose Gui needs to be activated</param>
        public void ActivateProcess(int processId)
        {
            ServiceConnector.Instance.ActivateProcess(processId);
        }

    }
}
