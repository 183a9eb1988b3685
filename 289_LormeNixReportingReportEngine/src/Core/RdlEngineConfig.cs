using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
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

        /// <summary>The part of a report connection string that names a provider's UDX connection ("Region=ofs,Udx=name").</summary>
        internal const string UdxKeyRoot = "Udx=";

        private const string DataLinkFolder = @"System\Ole DB\Data Links";

        /// <summary>
        /// The data link (.udl) and data model (.udm) files the designer offers as ready-made
        /// connections: those beside the engine, in the user's documents' "My Data Sources" and in
        /// the common files' OLE DB data link folder; each path once.
        /// </summary>
        internal static string[] FindUdlAndUdmFiles()
        {
            List<string> folders = new List<string>
            {
                DirectoryLoadedFrom,
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "My Data Sources"),
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), DataLinkFolder)
            };
            List<string> files = new List<string>();
            foreach (string folder in folders)
            {
                if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                    continue;
                foreach (string pattern in new[] { "*.udl", "*.udm" })
                {
                    foreach (string file in Directory.GetFiles(folder, pattern))
                    {
                        if (!files.Contains(file, StringComparer.OrdinalIgnoreCase))
                            files.Add(file);
                    }
                }
            }
            return files.ToArray();
        }

        /// <summary>
        /// The connection a data link file holds: named after the file, with the OLE DB init string
        /// (the first line that is neither a section such as "[oledb]" nor a comment). False for a
        /// file that cannot be read or holds no init string.
        /// </summary>
        internal static bool TryGetConnectionInfo(string dataLinkFile, out ExternalConnectionInfo connection)
        {
            connection = null;
            string[] lines;
            try
            {
                // Data link files are written as Unicode; File.ReadAllLines detects the byte order mark.
                lines = File.ReadAllLines(dataLinkFile);
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            foreach (string rawLine in lines)
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith("[", StringComparison.Ordinal) || line.StartsWith(";", StringComparison.Ordinal))
                    continue;
                connection = new ExternalConnectionInfo(Path.GetFileNameWithoutExtension(dataLinkFile), line);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The connection a provider's UDX descriptor offers, as a report data source takes it:
        /// the region and the descriptor's name ("Region=ofs,Udx=name"), shown under its display name.
        /// </summary>
        internal static ExternalConnectionInfo MakeConnectionInfo(string regionKey, UdxDescriptor udx)
        {
            string connectionString = DataProviderHelper.MakeConnectionStringFromRegionKey(regionKey) + "," + UdxKeyRoot + udx.Name;
            return new ExternalConnectionInfo(udx.DisplayName, connectionString);
        }

        /// <summary>
        /// The UDX connection name a report connection string names ("Udx=name"); null when it names none.
        /// </summary>
        internal static string GetUdxNameFromConnectionString(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
                return null;
            foreach (string part in connectionString.Split(','))
            {
                string trimmed = part.Trim();
                if (trimmed.StartsWith(UdxKeyRoot, StringComparison.OrdinalIgnoreCase))
                    return trimmed.Substring(UdxKeyRoot.Length);
            }
            return null;
        }
    }
}
