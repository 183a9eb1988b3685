using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Configuration;
using LormeNix.Configuration;
using LormeNix.Infrastructure.Resources;

namespace LormeNix.Infrastructure.Common.ConfigurationSource
{
    /// <summary>
    /// This configuration source reads database settings from the INI through ConfigLibrary. It is
    /// read-only and does not report changes.
    /// </summary>
    public sealed class ConfigLibraryConfigurationSource : IConfigurationSource, IDisposable
    {
        public ConfigLibraryConfigurationSource()
        {
        }

        public static string PrimaryDBConfigName
        {
            get { return _primaryDBConfigName; }
        }
        public static string SecondaryDBConfigName
        {
            get { return _secondaryDBConfigName; }
        }

        /// <summary>
        /// Investment jobs configuration item.
        /// </summary>
        public static string JobPath
        {
            // The value is read from the configuration on every access and is not cached.
            get { return ConfigLibrary.GetCurrentConfigurationData("Jobs"); }
        }

        /// <summary>
        /// Data files configuration item.
        /// </summary>
        public static string DataPath
        {
            get { return ConfigLibrary.GetCurrentConfigurationData("Data"); }
        }

        /// <summary>
        /// The event starts with an empty delegate, so raising it never meets a null.
        /// </summary>
        public event EventHandler<ConfigurationSourceChangedEventArgs> SourceChanged = delegate { };

        public ConfigurationSection GetSection(string sectionName)
        {
            if (string.IsNullOrEmpty(sectionName)) return null;
            // Each section is built once per instance and then cached, so later INI changes are
            // not seen. A null result is cached as well, and empty names are not cached.
            return _configurationSectionCache.GetOrAdd(sectionName, key => GetSectionUncached(key));
        }

        /// <summary>
        /// Adding and removing sections is not supported, because sections only come from the INI.
        /// </summary>
        public void Add(string sectionName, ConfigurationSection configurationSection) { throw new NotSupportedException(); }

        public void Remove(string sectionName) { throw new NotSupportedException(); }

        public void AddSectionChangeHandler(string sectionName, ConfigurationChangedEventHandler handler) { /* this implemnentation doesn't support dynamically changing values */ }

        public void RemoveSectionChangeHandler(string sectionName, ConfigurationChangedEventHandler handler) { /* this implemnentation doesn't support dynamically changing values */ }

        private ConfigurationSection GetSectionUncached(string sectionName)
        {
            if (sectionName == _dataConfigSection)
            {
                return GetDataConfigurationSection();
            }

            if (sectionName == _connectionStringsSection)
            {
                return GetConnectionStringsSection();
            }

            // don't seem to need to support anything else right now...
            return null;
        }

        private DatabaseSettings GetDataConfigurationSection()
        {
            // DefaultDatabase has to match the name under which the primary connection string is
            // added in the connectionStrings section.
            return new DatabaseSettings { DefaultDatabase = _defaultConnectionName };
        }

        private ConnectionStringsSection GetConnectionStringsSection()
        {
            var connectionStringsSection = new ConnectionStringsSection();

            string defaultConnectionString;
            var connectionStrings = GetConnectionStrings(out defaultConnectionString);

            // The primary string is added twice: once as "Default Connection" and once under
            // "DBDefault" in the loop below. Both entries use the SqlClient provider.
            var connectionStringSettings = new ConnectionStringSettings(_defaultConnectionName, defaultConnectionString, _sqlProviderName);
            connectionStringsSection.ConnectionStrings.Add(connectionStringSettings);

            foreach (var connectionString in connectionStrings)
            {
                connectionStringSettings = new ConnectionStringSettings(connectionString.Key, connectionString.Value, _sqlProviderName);
                connectionStringsSection.ConnectionStrings.Add(connectionStringSettings);
            }

            return connectionStringsSection;
        }

        private static IDictionary<string, string> GetConnectionStrings(out string defaultConnectionString)
        {
            // check the presence of LormeNix.ini before we check if the connection strings are set
            // note: this should not throw an exception
            //       but it does in this suite when the config file has been deleted
            //       possiblity that the file has already been loaded is probably the cause (configuration file caching)
            var lormeNixIniLocation = ConfigLibrary.GetLormeNixINILoc();
            // The INI location is checked before any values are read, so a missing file gives its
            // own error message.
            if (string.IsNullOrEmpty(lormeNixIniLocation))
            {
                throw new ConfigurationSourceException(Resource.LormeNixINI_NotFound);
            }

            defaultConnectionString = ConfigLibrary.GetCurrentConfigurationData(_primaryDBConfigName);

            // A missing or empty primary string throws, so every section that is returned has a
            // default connection.
            if (string.IsNullOrEmpty(defaultConnectionString))
            {
                throw new ConfigurationSourceException(Resource.LormeNixDB_NotFound);
            }

            var settings = new Dictionary<string, string>();

            settings[_primaryDBConfigName] = defaultConnectionString;

            string connectionString = ConfigLibrary.GetCurrentConfigurationData(_secondaryDBConfigName);

            // The secondary string is optional and is left out when it is empty.
            if (!string.IsNullOrEmpty(connectionString))
            {
                settings[_secondaryDBConfigName] = connectionString;
            }

            return settings;
        }

        public void Dispose()
        {
        }

        // names of the connection string settings in LormeNix.ini
        private const string _primaryDBConfigName = "DBDefault";
        private const string _secondaryDBConfigName = "DBSecondary";

        // names of the Data Access sections in config
        private const string _dataConfigSection = "dataConfiguration";
        private const string _connectionStringsSection = "connectionStrings";

        // need to tell the datasources which provider to construct
        private const string _sqlProviderName = "System.Data.SqlClient";

        // need to tell the datasources which connection string is default
        private const string _defaultConnectionName = "Default Connection";

        // to speed things up and be more efficient we'll cache things that we're asked for
        private readonly ConcurrentDictionary<string, ConfigurationSection> _configurationSectionCache = new ConcurrentDictionary<string, ConfigurationSection>();
    }

    /// <summary>
    /// This exception is thrown when the configuration source is unable to retrieve a requested configuration section
    /// </summary>
    [Serializable]
    public class ConfigurationSourceException : Exception
    {
        /// <summary>
        /// Standard exception constructors. The protected one lets the exception be deserialized.
        /// </summary>
        public ConfigurationSourceException() { }
        public ConfigurationSourceException(string message) : base(message) { }
        public ConfigurationSourceException(string message, Exception innerException) : base(message, innerException) { }
        protected ConfigurationSourceException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
