/*
 * Reads one boolean feature flag from the configuration file of this assembly and exposes it as a
 * read-only static property. A missing file, a missing key or an unparsable value leaves the flag
 * false.
 */
using System;
using System.Configuration;
using System.Reflection;

namespace LormeNix.ConnectionDesign.Engine
{
    using Configuration = System.Configuration.Configuration;
    internal sealed class FeatureSettings
    {
        static FeatureSettings()
        {
            // Opens the configuration file belonging to this assembly, not the host executable.
            // LocalPath removes URI escaping such as %20 from the path.
            Uri currentAssemblyUri = new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            Configuration configuration = ConfigurationManager.OpenExeConfiguration(currentAssemblyUri.LocalPath);
            // The get-only property can be assigned only here, so its value is fixed on first use
            // of the class for the rest of the process.
            FastenerInterferenceCheck = GetSetting(configuration, "HFIC", false);
        }
        public static bool FastenerInterferenceCheck { get; }
        private static bool GetSetting(Configuration configuration, string settingName, bool defaultValue)
        {
            bool value = defaultValue;

            // bool.TryParse ignores letter case, so "TRUE" sets the flag. A value such as "1" or
            // "yes" fails to parse and keeps the default.
            if (configuration.HasFile && (configuration.AppSettings.Settings[settingName] != null) && bool.TryParse(configuration.AppSettings.Settings[settingName].Value, out var tempValue))
            {
                value = tempValue;
            }
            return value;
        }
    }
}
