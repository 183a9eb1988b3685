using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Xml;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The engine's configuration: which connection a data provider name makes. The suite's own
    /// provider and the framework's are known; RdlEngineConfig.xml beside the engine may add
    /// others (DataSources/DataSource with DataProvider, CodeModule and ClassName).
    /// </summary>
    internal static class RdlEngineConfig
    {
        private const string ConfigFileName = "RdlEngineConfig.xml";
        private static readonly object _lock = new object();
        private static Dictionary<string, Func<string, IDbConnection>> _providers;

        /// <summary>
        /// The folder the engine was loaded from.
        /// </summary>
        internal static string DirectoryLoadedFrom
        {
            get { return Path.GetDirectoryName(typeof(RdlEngineConfig).Assembly.Location) + Path.DirectorySeparatorChar; }
        }

        /// <summary>
        /// Reads the configuration, once; later calls keep what was read.
        /// </summary>
        internal static void RdlEngineConfigInit()
        {
            lock (_lock)
            {
                if (_providers != null)
                    return;
                var providers = new Dictionary<string, Func<string, IDbConnection>>(StringComparer.OrdinalIgnoreCase)
                {
                    { DataProviderHelper.LormeNixDataProviderName, cs => new LormeNixOutputConnection(cs) },
                    { "SQL", cs => new SqlConnection(cs) },
                    { "ODBC", cs => new OdbcConnection(cs) },
                    { "OLEDB", cs => new OleDbConnection(cs) }
                };
                string configPath = Path.Combine(DirectoryLoadedFrom, ConfigFileName);
                if (File.Exists(configPath))
                    ReadProviders(configPath, providers);
                _providers = providers;
            }
        }

        private static void ReadProviders(string configPath, Dictionary<string, Func<string, IDbConnection>> providers)
        {
            XmlDocument document = new XmlDocument();
            document.Load(configPath);
            XmlNodeList sources = document.SelectNodes("//DataSources/DataSource");
            if (sources == null)
                return;
            foreach (XmlNode source in sources)
            {
                string name = source.SelectSingleNode("DataProvider")?.InnerText;
                string module = source.SelectSingleNode("CodeModule")?.InnerText;
                string className = source.SelectSingleNode("ClassName")?.InnerText;
                if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(className))
                    continue;
                providers[name] = cs =>
                {
                    Assembly assembly = string.IsNullOrEmpty(module) ? typeof(RdlEngineConfig).Assembly : Assembly.LoadFrom(Path.Combine(DirectoryLoadedFrom, module));
                    IDbConnection connection = (IDbConnection)assembly.CreateInstance(className);
                    if (connection != null)
                        connection.ConnectionString = cs;
                    return connection;
                };
            }
        }

        /// <summary>
        /// A connection of the named provider, not yet opened; null for a provider not known.
        /// </summary>
        internal static IDbConnection GetConnection(string dataProvider, string connectionString)
        {
            RdlEngineConfigInit();
            if (dataProvider != null && _providers.TryGetValue(dataProvider, out Func<string, IDbConnection> create))
                return create(connectionString);
            return null;
        }
    }
}
