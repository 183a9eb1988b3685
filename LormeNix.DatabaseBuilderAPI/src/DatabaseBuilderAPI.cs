using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using LormeNix.Foundation.Core;
using LormeNix.Infrastructure.ProductInfo;

namespace LormeNix.DatabaseBuilderAPI
{
    /// <summary>
    /// Builds and upgrades SQL Server databases from the unpacked scripts: a folder per bundled
    /// dataset under ScriptsDirectory, whose .sql files build a new database in name order, and an
    /// "Upgrade" folder whose files, named after a schema version, each upgrade a database to that
    /// version. Scripts are split into batches on "GO" lines, as SQL Server's tools do. Its work is
    /// reported through MessageLogged, ProcessUpdated and ExceptionRaised.
    /// </summary>
    public class DatabaseBuilderAPI
    {
        /// <summary>The procedure that reports a database's schema version and installed dataset.</summary>
        private const string GetDBVersionSproc = "[LormeNix].[Get_DBVersion]";
        private const string UpgradeFolder = "Upgrade";
        private static readonly Regex BatchSeparator = new Regex(@"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);

        public string ScriptsDirectory { get; set; }

        public event EventHandler<EventArgs<string>> MessageLogged;
        public event EventHandler<ProgressEventArgs> ProcessUpdated;
        public event UnhandledExceptionEventHandler ExceptionRaised;

        /// <summary>
        /// The datasets whose scripts are bundled: each folder of ScriptsDirectory named after a
        /// dataset type.
        /// </summary>
        public IEnumerable<DatasetInfo> SupportedDatasets
        {
            get
            {
                foreach (string folder in Directory.GetDirectories(ScriptsDirectory).OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
                {
                    if (Enum.TryParse(Path.GetFileName(folder), true, out DatasetType type))
                    {
                        yield return DatasetTypeHelper.GetDatasetInfo(type);
                    }
                }
            }
        }

        /// <summary>
        /// The dataset itself where its scripts are bundled; otherwise the core data, the database
        /// without a dataset's content.
        /// </summary>
        public DatasetInfo GetBestEquivalentBundledDataset(DatasetInfo dataset)
        {
            return SupportedDatasets.Contains(dataset) ? dataset : DatasetTypeHelper.GetDatasetInfo(DatasetType.CoreData);
        }

        /// <summary>
        /// The server name with this machine's name in place of ".", "(local)" or "localhost", in
        /// upper case, so that two names of one server compare equal.
        /// </summary>
        public static string CanonicalizedServerName(string dataSource)
        {
            string name = (dataSource ?? string.Empty).Trim();
            int instance = name.IndexOf('\\');
            string host = instance < 0 ? name : name.Substring(0, instance);
            if (host == "." || host.Equals("(local)", StringComparison.OrdinalIgnoreCase) || host.Equals("localhost", StringComparison.OrdinalIgnoreCase))
            {
                name = Environment.MachineName + (instance < 0 ? string.Empty : name.Substring(instance));
            }
            return name.ToUpperInvariant();
        }

        /// <summary>Whether the login of the connection is a member of the server's sysadmin role.</summary>
        public bool IsSysAdmin(string connectionString)
        {
            using (var connection = new SqlConnection(connectionString))
            using (var command = new SqlCommand("SELECT IS_SRVROLEMEMBER('sysadmin')", connection))
            {
                connection.Open();
                return Convert.ToInt32(command.ExecuteScalar(), CultureInfo.InvariantCulture) == 1;
            }
        }

        /// <summary>The dataset the database reports as installed.</summary>
        public DatasetInfo GetInstalledDataset(string connectionString, int? commandTimeout = null)
        {
            using (var connection = new SqlConnection(connectionString))
            using (var command = new SqlCommand(GetDBVersionSproc, connection) { CommandType = CommandType.StoredProcedure })
            {
                if (commandTimeout != null)
                {
                    command.CommandTimeout = commandTimeout.Value;
                }
                connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    return reader.Read()
                        ? DatasetTypeHelper.GetDatasetInfo((DatasetType)Convert.ToInt32(reader["DataInstalled"], CultureInfo.InvariantCulture))
                        : DatasetTypeHelper.GetDatasetInfo(DatasetType.Unknown);
                }
            }
        }

        /// <summary>
        /// Creates the database named by the connection (dropping one of that name first when the
        /// context says so) and runs the dataset's scripts in it.
        /// </summary>
        public Task<bool> InstallDatabase(string connectionString, DatabaseBuilderContext context)
        {
            return Task.Run(() => Guard(() =>
            {
                var builder = new SqlConnectionStringBuilder(connectionString);
                string database = builder.InitialCatalog;
                builder.InitialCatalog = "master";
                Log("Creating database " + database);
                using (var connection = new SqlConnection(builder.ConnectionString))
                using (var command = new SqlCommand("IF DB_ID(@name) IS NOT NULL AND @overwrite = 1 EXEC('DROP DATABASE ' + QUOTENAME(@name)); EXEC('CREATE DATABASE ' + QUOTENAME(@name))", connection))
                {
                    command.Parameters.AddWithValue("@name", database);
                    command.Parameters.AddWithValue("@overwrite", context.OverwriteIfExist);
                    connection.Open();
                    command.ExecuteNonQuery();
                }
                string folder = Path.Combine(ScriptsDirectory, context.DatasetInfo?.Name ?? DatasetType.CoreData.ToString());
                string[] scripts = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.sql").OrderBy(f => f, StringComparer.OrdinalIgnoreCase).ToArray() : new string[0];
                RunScripts(connectionString, scripts);
            }));
        }

        /// <summary>
        /// Runs, in version order, each upgrade script newer than the database's schema version.
        /// </summary>
        public Task<bool> UpgradeDatabase(string connectionString, SchemaVersion installedVersion)
        {
            return Task.Run(() => Guard(() =>
            {
                string folder = Path.Combine(ScriptsDirectory, UpgradeFolder);
                string[] scripts = (Directory.Exists(folder) ? Directory.GetFiles(folder, "*.sql") : new string[0])
                    .Select(f => new { File = f, Version = new SchemaVersion(Path.GetFileNameWithoutExtension(f)) })
                    .Where(s => s.Version.CompareTo(installedVersion) > 0)
                    .OrderBy(s => s.Version, Comparer<SchemaVersion>.Create((a, b) => a.CompareTo(b) ?? 0))
                    .Select(s => s.File)
                    .ToArray();
                RunScripts(connectionString, scripts);
            }));
        }

        private void RunScripts(string connectionString, string[] scripts)
        {
            using (var connection = new SqlConnection(connectionString))
            {
                connection.Open();
                for (int i = 0; i < scripts.Length; i++)
                {
                    ProcessUpdated?.Invoke(this, new ProgressEventArgs(Path.GetFileName(scripts[i]), i * 100 / scripts.Length));
                    foreach (string batch in BatchSeparator.Split(File.ReadAllText(scripts[i])).Where(b => !string.IsNullOrWhiteSpace(b)))
                    {
                        using (var command = new SqlCommand(batch, connection) { CommandTimeout = 0 })
                        {
                            command.ExecuteNonQuery();
                        }
                    }
                }
            }
            ProcessUpdated?.Invoke(this, new ProgressEventArgs(string.Empty, 100));
        }

        /// <summary>Runs the work; a failure is raised through ExceptionRaised and gives false.</summary>
        private bool Guard(Action work)
        {
            try
            {
                work();
                return true;
            }
            catch (Exception ex)
            {
                Log(ex.Message);
                ExceptionRaised?.Invoke(this, new UnhandledExceptionEventArgs(ex, false));
                return false;
            }
        }

        private void Log(string message)
        {
            MessageLogged?.Invoke(this, new EventArgs<string>(message));
        }
    }
}
