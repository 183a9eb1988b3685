using System;
using System.Diagnostics;

namespace LormeNix.Utilities.Defaults
{
    /// <summary>
    /// Finds a specific process on the desktop.
    /// </summary>
    public class ProcessFinder
    {
        #region Constructor
        /// <summary>
        /// Private constructor
        /// </summary>
        private ProcessFinder()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Find a process that is running on the desktop.
        /// </summary>
        /// <param name="ProcessName">specify the process (minus the .exe)</param>
        /// <returns>Returns true if it is running.</returns>
        public static bool FindProcess(String ProcessName)
        {
            // Gets all the running processes
            Process[] arrProcess = Process.GetProcessesByName(ProcessName);

            // GetProcessesByName returns an empty array rather than null when nothing matches, so
            // an absent process yields false.
            bool IsRunning = false;
            // Verify that one or more processes were found
            if (arrProcess != null && arrProcess.Length > 0)
            {
                foreach (Process pr in arrProcess)
                {
                    // Only processes in the caller's session count, so the same program in another
                    // user's session is ignored. The calling process itself matches when its own
                    // name is passed.
                    if (pr.SessionId == Process.GetCurrentProcess().SessionId)
                    {
                        IsRunning = true;
                        break;
                    }
                }
            }
            return IsRunning;
        }
        #endregion
    }
}
