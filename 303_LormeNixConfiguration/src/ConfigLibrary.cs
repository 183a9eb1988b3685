using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using LormeNix.Foundation.Units;

namespace LormeNix.Configuration
{
    /// <summary>
    /// Library of common configuration settings
    /// </summary>
    public sealed class ConfigLibrary
    {
        #region Singleton

        /// <summary>
        /// The shared instance is built from ConfigurationAPI.Instance at type initialization, so
        /// every static helper in this class routes through that one API object, while instances
        /// made with the public constructor get their own API.
        /// </summary>
        private static readonly ConfigLibrary _instance = new ConfigLibrary(ConfigurationAPI .Instance);

        #endregion

        private readonly ConfigurationAPI _api;
        private readonly CurrentConfig _currentConfig;
        private readonly ConfigurationCollection _configurationCollection;

        /// <summary>
        /// All three helpers wrap the same api object, so a reload or location change made through
        /// one is seen by the others.
        /// </summary>
        private ConfigLibrary(ConfigurationAPI api)
        {
            _api = api;
            _currentConfig = new CurrentConfig(_api);
            _configurationCollection = new ConfigurationCollection(_api);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="runtimeDirectory">Optional: Runtime directory where other possible resources are located</param>
        public ConfigLibrary(string runtimeDirectory) : this(new ConfigurationAPI(runtimeDirectory))
        {
        }

        #region Public Properties

        /// <summary>
        /// Fixed buffer length handed to the API for the configuration name and for built paths; a
        /// longer value is subject to whatever the API does with this limit.
        /// </summary>
        internal static int MaxPath
        {
            get { return 256; }
        }

        /// <summary>
        /// Global Instance
        /// </summary>
        public static ConfigLibrary Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The current configuration
        /// </summary>
        public CurrentConfig CurrentConfiguration
        {
            get { return _currentConfig; }
        }

        /// <summary>
        /// The configurations available for use
        /// </summary>
        public IReadOnlyList<string> ValidConfigurations
        {
            get { return _api.ValidConfigurations; }
        }

        /// <summary>
        /// Access the configurations available to the library
        /// </summary>
        public ConfigurationCollection Configurations
        {
            get { return _configurationCollection; }
        }


        /// <summary>
        /// Gets the internal unit of measure set for the current configuration
        /// </summary>
        public InternalUnits InternalUnits
        {
            get { return _api.GetInternalUnits(); }
        }

        /// <summary>
        /// Gets the external unit of measure set for the current configuration
        /// </summary>
        public int ExternalUnits
        {
            get { return _api.GetExternalUnits(); }
        }

        /// <summary>
        /// Gets the command timeout for the SQL server
        /// </summary>
        public int CommandTimeout
        {
            get { return _api.GetCommandTimeout(); }
        }

        public string LormeNixINILocation
        {
            get { return _api.LormeNixINILocation; }
            // A null location is stored as an empty string rather than passed through as null.
            set { _api.SetLormeNixINILocation(value ?? string.Empty); }
        }

        /// <summary>
        /// Uses the current configuration to generate connection strings that can be used to initialize sqlConnections 
        /// </summary>
        public IReadOnlyDictionary<string, string> SQLConnectionStrings
        {
            // A new dictionary is built on every read, so it reflects the INI as the API currently
            // holds it and later edits to the result change nothing stored.
            get
            {
                var sqlConnectionStrings = new Dictionary<string, string>();
                var section = _api.GetSection(Sections.DataSourceProfiles);
                // A missing DataSourceProfiles section yields an empty dictionary, not null.
                if (section != null)
                {
                    foreach (var keyValuePair in section)
                    {
                        DataSourceProfile dataSourceProfile = DataSourceProfile.CreateFromProfileString(keyValuePair.Value);
                        // Profiles whose second token does not start with "Database" are marked
                        // invalid and skipped rather than failing the whole list.
                        if (dataSourceProfile.IsValid)
                        {
                            // Add throws on a duplicate key, so two valid profiles with the same
                            // ProfileName make this getter throw ArgumentException.
                            sqlConnectionStrings.Add(dataSourceProfile.ProfileName, dataSourceProfile.ToDBConnectionString());
                        }
                    }
                }

                return sqlConnectionStrings;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sets 'Current' to be the configuration given in configString and optionally saves it to the lormeNix.ini
        /// </summary>
        /// <param name="configString">The configuration to set</param>
        /// <param name="writeToIni">Whether the setting is saved to the lormeNix.ini</param>
        public void SetCurrentConfiguration(string configString, bool writeToIni)
        {
            // Empty counts as missing here, so an empty name raises ArgumentNullException as well.
            if (string.IsNullOrEmpty(configString))
                throw new ArgumentNullException("configString");

            _api.SetCurrentConfig(configString, writeToIni);
        }

        public void SetCurrentConfigurationInMemoryOnly(string configString)
        {
            if (string.IsNullOrEmpty(configString))
                throw new ArgumentNullException("configString");

            _api.SetCurrentConfigNotWriteToINI(configString);
        }

        /// <summary>
        /// Gets location for the given ConfigAreaEnum
        /// </summary>
        /// <param name="configArea"></param>
        /// <param name="fileString"></param>
        /// <returns></returns>
        public string GetConfigurationPath(ConfigAreaEnum configArea, string fileString = null)
        {
            // A null file name becomes an empty string, so the API always receives a non-null file
            // part and the result is just the area path.
            _api.BuildConfigurationPath(configArea, fileString ?? string.Empty, out string path, MaxPath);
            return path;
        }

        public void Reload()
        {
            _api.ReloadINI();
        }

        /// <summary>
        /// Add a data source profile to the lormenix.ini
        /// </summary>
        /// <param name="connectionString"></param>
        public void AddDataSourceProfile(string connectionString)
        {
            // Unlike the configuration setters, whitespace-only input is rejected too, with
            // ArgumentException.
            if (string.IsNullOrWhiteSpace(connectionString))
                throw new ArgumentException("Null, white space, or empty is not allowed.", "connectionString");

            // Reloading first makes the duplicate and key-name checks run against what is on disk
            // now, not a stale in-memory copy that another process may have changed.
            Reload();
            var profiles = new List<DataSourceProfile>();
            foreach (var keyValuePair in Configurations[Sections.DataSourceProfiles].KeyValuePairs)
            {
                var profile = DataSourceProfile.CreateFromProfileString(keyValuePair.Value);
                // KeyName is not part of the profile string, so it is taken from the INI key here;
                // the API needs it to pick an unused key for the new profile.
                profile.KeyName = keyValuePair.Key;
                profiles.Add(profile);
            }
            _api.AddDataSourceProfile(profiles, connectionString);
            // Reloading again afterwards lets later reads see the profile just written.
            Reload();
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Returns the name of the current configuration
        /// </summary>
        /// <returns>Name of the current configuration</returns>
        public static string GetCurrentConfiguration()
        {
            // These static members all forward to the shared instance, never to instances built
            // with a runtime directory.
            return _instance.CurrentConfiguration.Name;
        }

        /// <summary>
        /// Sets 'Current' to be the configuration given in configString and saves it to the lormeNix.ini
        /// </summary>
        /// <param name="configString">The configuration to get set</param>
        public static void SetCurrentConfiguration(string configString)
        {
            _instance.SetCurrentConfiguration(configString, true);
        }

        /// <summary>
        /// Sets 'Current' to be the configuration given in configString. Does not save the setting to the lormeNix.ini
        /// </summary>
        /// <param name="configString">The configuration to get set</param>
        public static void SetCurrentConfigNotWriteToINI(string configString)
        {
            _instance.SetCurrentConfiguration(configString, false);
        }

        /// <summary>
        /// Returns the list of valid configurations
        /// </summary>
        /// <returns>A newline delimited list of configurations that the library supports</returns>
        public static string GetListOfValidConfigurations()
        {
            // An empty configuration list gives an empty string; for example two configurations
            // "A" and "B" give "A\nB".
            return string.Join("\n", _instance.ValidConfigurations);
        }

        /// <summary>
        /// Gets the internal units in use for the current configuration
        /// </summary>
        /// <returns>The internal units in use for the current configuration</returns>
        public static InternalUnits GetInternalUnits()
        {
            return _instance.InternalUnits;
        }

        /// <summary>
        /// Gets the timeout (in seconds) before a SQL command is cancelled
        /// </summary>
        /// <returns>Timeout (in seconds) before a SQL command is cancelled</returns>
        public static int GetCommandTimeout()
        {
            return _instance.CommandTimeout;
        }

        /// <summary>
        /// Gets the current external units
        /// </summary>
        /// <returns>Current external units.</returns>
        public static int GetExternalUnits()
        {
            return _instance.ExternalUnits;
        }

        /// <summary>
        /// Sets 'Current' with the given itemString/dataString pair
        /// </summary>
        /// <param name="itemString">Item to set in the current configuration</param>
        /// <param name="dataString">Data to set to the given item in 'Current'</param>
        /// <returns>True if it succeeds, false otherwise</returns>
        public static bool SetConfigurationData(string itemString, string dataString)
        {
            return _instance.CurrentConfiguration.SetValue(itemString, dataString);
        }

        /// <summary>
        /// Get the location of a certain configuration path
        /// </summary>
        /// <param name="configArea">ConfigAreaEnum item indicating what path to get</param>
        /// <param name="fileString">Filename to attach to the path (optional)</param>
        /// <returns>Full path</returns>
        public static string BuildConfigurationPath(ConfigAreaEnum configArea, string fileString = null)
        {
            return _instance.GetConfigurationPath(configArea, fileString);
        }

        /// <summary>
        /// Returns the data for the given item in the current config.If the current config exists (lormenix.ini is valid), but the given item doesn’t, an empty string is returned
        /// </summary>
        /// <param name="itemString">Item to retrieve in the current configuration</param>
        /// <returns>Data associated with 'Current\<itemString>'</returns>
        public static string GetCurrentConfigurationData(string itemString)
        {
            return _instance.CurrentConfiguration[itemString];
        }

        /// <summary>
        /// Returns the data in the given config area for the given item
        /// </summary>
        /// <param name="configString">Configuration area in lormeNix.ini where the data is located</param>
        /// <param name="itemString">Item in the given configuration whose data will be returned</param>
        /// <returns>Data associated with '<configString>\<itemString>'</returns>
        public static string ReadLormenixINIConfigData(string configString, string itemString)
        {
            // The indexer returns whatever the API places in its out parameter; for the current
            // configuration the documented result for a missing item is an empty string.
            return _instance.Configurations[configString][itemString];
        }

        /// <summary>
        /// This function writes the value in 'dataString' to the lormeNix.ini under the value of 'configString' with the property of 'itemString'
        /// </summary>
        /// <param name="configString">The configuration that 'itemString' will reside in</param>
        /// <param name="itemString">The key name</param>
        /// <param name="dataString">The value to set the key to</param>
        /// <returns>True if it succeeds, false otherwise</returns>
        public static bool WriteLormenixINIConfigData(string configString, string itemString, string dataString)
        {
            // Writes go straight to the API rather than through the Configuration indexer so that
            // the API's success flag can be returned.
            return _instance._api.WriteLormeNixINIConfigData(configString, itemString, dataString);
        }

        /// <summary>
        /// This function deletes the 'itemString' in the lormeNix.ini under configuration 'configString'
        /// </summary>
        /// <param name="configString">The configuration that 'itemString' will reside in</param>
        /// <param name="itemString">The key name</param>
        /// <returns>True if it succeeds, false otherwise</returns>
        public static bool DeleteLormenixINIConfigData(string configString, string itemString)
        {
            return _instance.Configurations[configString].DeleteKey(itemString);
        }

        /// <summary>
        /// Deletes the given configuration string from the lormenix.ini
        /// </summary>
        /// <param name="configString">The key name</param>
        /// <returns>True if successful, false otherwise</returns>
        public static bool DeleteLormenixINIConfig(string configString)
        {
            return _instance.Configurations.Delete(configString);
        }

        /// <summary>
        /// Returns the full path and name of the LormeNix.INI file
        /// </summary>
        /// <returns>Full path and name to the currently set LormeNix.INI</returns>
        public static string GetLormeNixINILoc()
        {
            return _instance.LormeNixINILocation;
        }

        /// <summary>
        /// Allows the user to override the location that the lormeNixConfig is getting the lormeNix.ini values from.  The calling application must pass the value back in the GetLormeNixINILoc() in the next session.
        /// </summary>
        /// <param name="fullIniFileName">The complete path and the name of the ini file to use</param>
        /// <returns>True if successful, false otherwise</returns>
        public static bool SetLormeNixINILoc(string fullIniFileName)
        {
            // This goes to the API directly so its result is returned; the instance property
            // setter discards it and turns null into empty.
            return _instance._api.SetLormeNixINILocation(fullIniFileName);
        }

        /// <summary>
        /// Forces the lormeNix.ini to get reread from disk
        /// </summary>
        public static void ReloadINIFromDisk()
        {
            _instance.Reload();
        }

        /// <summary>
        /// Returns the data in the given config area for the given item with no environment string substitutions, most likely returns the string containing "%DRIVE%"
        /// </summary>
        /// <param name="configString">Configuration area in LormeNix.INI where the data is located</param>
        /// <param name="itemString">Item in the given configuration whose data will be returned</param>
        /// <returns>Data associated with '<configString>\<itemString>' with no substitutions</returns>
        public static string ReadLormenixINIConfigDataNoEnvSub(string configString, string itemString)
        {
            return _instance.Configurations[configString].GetValueWithNoEnvSubs(itemString);
        }

        /// <summary>
        /// Returns the data for the given item in the current config with no environment substitutions, most likely returns the string containing "%DRIVE%"
        /// </summary>
        /// <param name="itemString">Item to retrieve in the current configuration</param>
        /// <returns>Data associated with 'Current\<itemString>' with no substitutions</returns>
        public static string GetCurrentConfigurationDataNoEnvSub(string itemString)
        {
            return _instance.CurrentConfiguration.GetValueWithNoEnvSubs(itemString);
        }

        /// <summary>
        /// Returns configuration keyValuePairs from the specified section
        /// </summary>
        /// <param name="section">Name of the section to get</param>
        /// <returns>Configuration keyValuePairs from the specified section</returns>
        public static IEnumerable<KeyValuePair<string, string>> GetSection(string section)
        {
            return _instance.Configurations[section].KeyValuePairs;
        }

        /// <summary>
        /// Returns configuration keyValuePairs for all the SQL connect strings
        /// </summary>
        /// <returns>Configuration keyValuePairs for all the SQL Configurations</returns>
        public static IEnumerable<KeyValuePair<string, string>> GetSQLConnectionStrings()
        {
            // Exposes the same freshly built dictionary as SQLConnectionStrings, so invalid
            // profiles are already left out.
            return _instance.SQLConnectionStrings;
        }

        /// <summary>
        /// Adds the given data source connection string as a data source profile to the lormenix.ini
        /// </summary>
        /// <param name="connectionString"></param>
        public static void AddDataSourceProfileToINI(string connectionString)
        {
            _instance.AddDataSourceProfile(connectionString);
        }

        #endregion

        /// <summary>
        /// Represents a configuration in the lormenix ini
        /// </summary>
        public class Configuration
        {
            /// <summary>
            /// Holds only a section name and the API, so each read and write goes to the API at
            /// call time and nothing is cached here.
            /// </summary>
            private readonly ConfigurationAPI _api;
            private readonly string _name;

            internal Configuration(string name, ConfigurationAPI api)
            {
                _name = name;
                _api = api;
            }

            /// <summary>
            /// The name of the configuration
            /// </summary>
            public string Name
            {
                get { return _name; }
            }

            /// <summary>
            /// Get a value for a given key
            /// </summary>
            /// <param name="key"></param>
            /// <returns></returns>
            public string this[string key]
            {
                get
                {
                    // Any return flag from the read is ignored; the caller gets only the out
                    // value.
                    _api.ReadLormeNixINIConfigData(_name, key, out string data);
                    return data;
                }
                set { _api.WriteLormeNixINIConfigData(_name, key, value); }
            }

            /// <summary>
            /// Get all key-value pairs in this configuration section
            /// </summary>
            // ReSharper disable once MemberCanBePrivate.Global
            public IReadOnlyDictionary<string, string> KeyValuePairs
            {
                get { return _api.GetSection(_name); }
            }

            /// <summary>
            /// Gets a value without expanding the environment variables
            /// </summary>
            /// <param name="key"></param>
            /// <returns></returns>
            public string GetValueWithNoEnvSubs(string key)
            {
                _api.ReadLormeNixINIConfigDataNoEnvSub(_name, key, out string data);
                return data;
            }

            internal bool DeleteKey(string key)
            {
                return _api.DeleteLormeNixINIConfigData(_name, key);
            }
        }

        /// <summary>
        /// Access any lormenix configuration section
        /// </summary>
        public class ConfigurationCollection : IEnumerable<Configuration>
        {
            private readonly ConfigurationAPI _api;

            internal ConfigurationCollection(ConfigurationAPI api)
            {
                _api = api;
            }

            /// <summary>
            /// Get the configuration given the name of the configuration
            /// </summary>
            /// <param name="configuration"></param>
            /// <returns></returns>
            public Configuration this[string configuration]
            {
                // A new wrapper is made on every access and the name is not checked, so an unknown
                // section gives an object whose reads return whatever the API reports for it.
                get { return new Configuration(configuration, _api); }
            }

            /// <summary>
            /// Delete the given configuration
            /// </summary>
            /// <param name="configuration"></param>
            /// <returns></returns>
            public bool Delete(string configuration)
            {
                return _api.DeleteLormeNixINIConfig(configuration);
            }

            public IEnumerator<Configuration> GetEnumerator()
            {
                // Enumerates only the API's ValidConfigurations, not every section in the file, so
                // reserved sections such as DataSourceProfiles do not appear.
                return _api.ValidConfigurations.Select(s => new Configuration(s, _api)).GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }

        /// <summary>
        /// Encapsulates the current configuration
        /// </summary>
        public class CurrentConfig
        {
            internal CurrentConfig(ConfigurationAPI api)
            {
                _api = api;
            }

            private readonly ConfigurationAPI _api;

            /// <summary>
            /// Gets the name of the current configuration
            /// </summary>
            public string Name
            {
                get
                {
                    // The name is fetched from the API on each read, so it follows calls to
                    // SetCurrentConfiguration without refreshing this object.
                    _api.GetCurrentConfiguration(out string name, MaxPath);
                    return name;
                }
            }

            /// <summary>
            /// Gets a value from the current configuration for a given key
            /// </summary>
            /// <param name="key"></param>
            /// <returns></returns>
            public string this[string key]
            {
                get
                {
                    _api.GetCurrentConfigEntry(key, out string value);
                    return value;
                }
            }

            /// <summary>
            /// Gets a value from the current configuration for a given key without expanding the environment variables
            /// </summary>
            /// <param name="key"></param>
            /// <returns></returns>
            public string GetValueWithNoEnvSubs(string key)
            {
                _api.GetCurrentConfigEntryNoEnvSub(key, out string value);
                return value;
            }

            /// <summary>
            /// This function sets 'Current' with the given key/dataString pair.
            /// </summary>
            /// <param name="key">Item to set in the current configuration</param>
            /// <param name="dataString">Data to set to the given item in 'Current'</param>
            /// <returns>True if it succeeds, false otherwise</returns>
            internal bool SetValue(string key, string dataString)
            {
                return _api.SetConfigurationData(key, dataString);
            }
        }
    }
}
