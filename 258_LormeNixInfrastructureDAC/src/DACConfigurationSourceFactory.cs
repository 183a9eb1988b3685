/*
 * Holds a single ConfigLibraryConfigurationSource, created when the type is initialized and
 * returned to every caller.
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using LormeNix.Infrastructure.Common.ConfigurationSource;

namespace LormeNix.Infrastructure.DAC
{
    public static class DACConfigurationSourceFactory
    {
        /// <summary>
        /// The field is never reassigned, so all callers share this one instance.
        /// </summary>
        private static IConfigurationSource _configLibraryConfigurationSource = new ConfigLibraryConfigurationSource();

        public static IConfigurationSource ConfigLibraryConfigurationSource
        {
            get
            {
                return _configLibraryConfigurationSource;
            }
        }
    }
}
