using LormeNix.Configuration;

namespace LormeNix.Infrastructure.InfrastructureAPI
{
    /// <summary>
    /// The suite's global settings: the current configuration of LormeNix.ini, from which the data
    /// contexts take their databases.
    /// </summary>
    internal static class GlobalSettings
    {
        /// <summary>
        /// Loads the current configuration (with one named on the command line) before any data
        /// context reads it.
        /// </summary>
        public static void Initialize()
        {
            ConfigLibrary.GetCurrentConfiguration();
        }
    }
}
