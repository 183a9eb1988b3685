/*
 * Two connection-string builders that read the current configuration data, one under the primary
 * and one under the secondary database setting name. Each call reads the configuration again.
 */
using LormeNix.Configuration;
using LormeNix.Infrastructure.Common.ConfigurationSource;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess
{
    public class PrimaryConnectionBuilder : IConnectionBuilder
    {
        public string GetConnectionString()
        {
            return ConfigLibrary.GetCurrentConfigurationData(ConfigLibraryConfigurationSource.PrimaryDBConfigName);
        }
    }

    public class SecondaryConnectionBuilder : IConnectionBuilder
    {
        public string GetConnectionString()
        {
            return ConfigLibrary.GetCurrentConfigurationData(ConfigLibraryConfigurationSource.SecondaryDBConfigName);
        }
    }
}
