using System;
using System.Linq;

namespace LormeNix.Configuration
{
    /// <summary>
    /// Singleton class to encapsulate common configuration library use-cases
    /// </summary>
    public sealed class ConfigLibraryHelper
    {
        /// <summary>
        /// The environment variable name for the cmd-line arg to override the configuration that is used.
        /// </summary>
        public static readonly string ConfigEnvironmentVariable = "LormeNixConfiguration";

        /// <summary>
        /// The cmd-line arg for overriding the configuration that is used.
        /// </summary>
        public static readonly string ConfigCommandLineArg = "/config:";

        /// <summary>
        /// Singleton instance of ConfigLibraryHelper
        /// </summary>
        private static readonly ConfigLibraryHelper _instance = new ConfigLibraryHelper();

        private ConfigLibraryHelper()
        {
        }

        /// <summary>
        /// Singleton instance of ConfigLibraryHelper
        /// </summary>
        public static ConfigLibraryHelper Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Defines whether the Command line arg is ignored
        /// </summary>
        public bool IsSkippingConfigOverride { get; set; }

        /// <summary>
        /// The environment variable takes priority; the command-line argument is checked only when
        /// the variable is null or empty. Returns null when neither is present.
        /// </summary>
        internal static string GetConfigurationOverride()
        {
            string configName = null;

            // Check for env override
            try
            {
                configName = Environment.GetEnvironmentVariable(ConfigEnvironmentVariable, EnvironmentVariableTarget.Process);
            }
            catch
            {
                configName = null;
            }

            // Check for command-line override
            if (string.IsNullOrEmpty(configName))
            {
                // Only the first argument starting with "/config:", in any case, is used;
                // "/CONFIG:Metric" gives "Metric". A bare "/config:" gives an empty string.
                string arg = Environment.GetCommandLineArgs().FirstOrDefault(s => s.StartsWith(ConfigCommandLineArg, StringComparison.InvariantCultureIgnoreCase));

                if (!string.IsNullOrEmpty(arg))
                {
                    configName = arg.Substring(ConfigCommandLineArg.Length);
                }
            }

            return configName;
        }
    }
}
