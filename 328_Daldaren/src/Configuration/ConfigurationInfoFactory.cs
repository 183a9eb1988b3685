using LormeNix.Infrastructure.Resources;
using LormeNix.Integration.Utilities;
using LormeNix.Persistence.Utilities;
using LormeNix.Utilities.Configuration;

namespace Daldaren.Configuration
{
    public class ConfigurationInfoFactory
    {
        /// <summary>
        /// Private constructor: instances come only from the static NewInstance methods.
        /// </summary>
        private ConfigurationInfoFactory() { }

        //creates a read only ConfigurationInfo class
        public static IConfigurationInfo NewInstance()
        {
            return new ConfigurationInfo(ConfigurationInfoType.ReadOnly);
        }

        //creates a writable ConfigurationInfo class only for the update keyword, otherwise a read only one
        public static IConfigurationInfo NewInstance(string configurationString)
        {
            // Only an exact, case-sensitive match on the update keyword yields a writable
            // instance; null, empty or any other string falls through to read-only.
            if (configurationString == "ConfigurationInfoUpdate")
            {
                return new ConfigurationInfo(ConfigurationInfoType.ReadWrite);
            }
            return new ConfigurationInfo(ConfigurationInfoType.ReadOnly);
        }
    }
}
