using System;
using System.Diagnostics;
using Daldaren.ServiceInterfaces;

namespace Daldaren
{
    /// <summary>
    /// Makes the application hub of this process and finds a running instance of the program.
    /// </summary>
    public static class ApplicationHubFactory
    {
        /// <summary>
        /// A new hub, to be set up with Initialize.
        /// </summary>
        public static IApplicationHub NewInstance()
        {
            return new Daldaren.ApplicationHub.LoopbackApplicationHub();
        }

        /// <summary>
        /// Whether another process of this program is running.
        /// </summary>
        public static bool FindExistingProcess()
        {
            using (Process current = Process.GetCurrentProcess())
            {
                foreach (Process process in Process.GetProcessesByName(current.ProcessName))
                {
                    using (process)
                    {
                        if (process.Id != current.Id)
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Whether a running instance listens for requests (its hub was set up to listen): only
        /// such an instance can take a job-and-truss request.
        /// </summary>
        public static bool FindExistingIntegratedDesignProcess()
        {
            return Daldaren.ApplicationHub.LoopbackApplicationHub.IsListenerRunning();
        }
    }
}
