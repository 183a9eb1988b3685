/*
 * Lazily creates one ConfigLibraryConfigurationSource on first access and returns the same
 * instance afterwards; the null check takes no lock.
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using LormeNix.Infrastructure.Common.ConfigurationSource;

namespace LormeNix.Infrastructure.ManagerBC
{
    public static class ConfigurationSourceFactory
    {
        private static IConfigurationSource _configLibraryConfigurationSource;
        public static IConfigurationSource ConfigLibraryConfigurationSource
        {
            get
            {
                if (_configLibraryConfigurationSource == null)
                    _configLibraryConfigurationSource = new ConfigLibraryConfigurationSource();

                return _configLibraryConfigurationSource;
            }
        }

    }
}
