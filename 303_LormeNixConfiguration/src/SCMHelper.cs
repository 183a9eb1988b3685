using System;

namespace LormeNix.Configuration
{
    /// <summary>
    /// Instance wrapper over the static ConfigLibrary, so callers that need an object reach the
    /// same shared settings; every instance sees the same INI location.
    /// </summary>
    public class SCMHelper
    {
        /// <summary>
        /// Set the location of the INI file for immediate use
        /// </summary>
        /// <param name="fullIniFileName">The full file name and path for the LormeNixSCM.ini file</param>
        /// <returns>Boolean indicating successfully setting the INI file.</returns>
        public bool SetLormeNixINILoc(string fullIniFileName)
        {
            // The result comes straight from ConfigLibrary.
            return ConfigLibrary.SetLormeNixINILoc(fullIniFileName);
        }

        /// <summary>
        /// Gets current plant configuration value for the given item
        /// </summary>
        public string GetCurrentConfigurationData(string itemString)
        {
            return ConfigLibrary.GetCurrentConfigurationData(itemString);
        }
    }
}
