using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using LormeNix.Foundation.Core;
using LormeNix.Infrastructure.ProductInfo;

namespace LormeNix.DataManager
{
    /// <summary>
    /// One command of a command-line run.
    /// </summary>
    internal sealed class CommandLineArguments
    {
        public enum Action
        {
            ShowHelp,
            Install,
            CreateNew,
            Backup,
            Copy,
            Restore,
            Upgrade,
            Reset,
            RunScheduledTask,
            SupportsDatasets,
        }

        public Action Command { get; set; } = Action.ShowHelp;

        /// <summary>The scheduled task to run (/name).</summary>
        public string TaskName { get; set; }

        /// <summary>The database; empty where the command line names none.</summary>
        public SqlConnectionStringBuilder ConnectionBuilder { get; set; } = new SqlConnectionStringBuilder();

        /// <summary>The dataset given (/dataSet); Unknown where none is.</summary>
        public DatasetInfo Dataset { get; set; } = DatasetTypeHelper.GetDatasetInfo(DatasetType.Unknown);

        /// <summary>The dataset name given that is no supported dataset; null where there is none.</summary>
        public string InvalidDatasetName { get; set; }

        public string FileName { get; set; }

        public string NewDatabaseName { get; set; }

        public bool CreateProfile { get; set; }

        public bool CreateUserAsSysAdmin { get; set; }

        public bool? SkipDefrag { get; set; }
    }

    /// <summary>
    /// Reads the command line, switches of the form /name:value (names in any case; "Yes" or "No"
    /// for a choice): /action, /name, /progress, /dataSource (Primary or Secondary, the configured
    /// databases), /server, /database, /user, /password, /dataSet, /file, /newDatabase,
    /// /createProfile, /sysAdmin and /skipDefrag. Any other argument, and an unknown action, asks for
    /// help.
    /// </summary>
    internal sealed class CommandLineParser
    {
        private readonly string[] _args;

        public CommandLineParser(CommandLineProcesser processer, string[] args)
        {
            _args = args ?? new string[0];
            ExternalServices = new Services(processer);
        }

        public bool HasArguments => _args.Length > 0;

        /// <summary>What the parser asks of the rest of the program.</summary>
        public Services ExternalServices { get; }

        public CommandLineArguments Parse()
        {
            var result = new CommandLineArguments();
            foreach (string arg in _args)
            {
                int colon = arg.IndexOf(':');
                if (!arg.StartsWith("/") || colon < 0)
                {
                    result.Command = CommandLineArguments.Action.ShowHelp;
                    return result;
                }
                string value = arg.Substring(colon + 1).Trim('"');
                switch (arg.Substring(1, colon - 1).ToLowerInvariant())
                {
                    case "action":
                        if (!Enum.TryParse(value, true, out CommandLineArguments.Action action))
                        {
                            result.Command = CommandLineArguments.Action.ShowHelp;
                            return result;
                        }
                        result.Command = action;
                        break;
                    case "name": result.TaskName = value; break;
                    case "progress": AppEnvironment.Instance.UserInteractive = IsYes(value); break;
                    case "datasource":
                        result.ConnectionBuilder = new SqlConnectionStringBuilder(DatabaseHelper.GetConfiguredConnectionString(!value.Equals("Secondary", StringComparison.OrdinalIgnoreCase)));
                        break;
                    case "server":
                        // A server named without a login signs in as the Windows user.
                        result.ConnectionBuilder.DataSource = value;
                        result.ConnectionBuilder.IntegratedSecurity = string.IsNullOrEmpty(result.ConnectionBuilder.UserID);
                        break;
                    case "database": result.ConnectionBuilder.InitialCatalog = value; break;
                    case "user":
                        result.ConnectionBuilder.UserID = value;
                        result.ConnectionBuilder.IntegratedSecurity = false;
                        break;
                    case "password": result.ConnectionBuilder.Password = value; break;
                    case "dataset":
                        DatasetInfo dataset = Enum.TryParse(value, true, out DatasetType type) ? DatasetTypeHelper.GetDatasetInfo(type) : null;
                        if (dataset != null && ExternalServices.GetSupportedDatasets().Contains(dataset))
                        {
                            result.Dataset = dataset;
                        }
                        else
                        {
                            result.InvalidDatasetName = value;
                        }
                        break;
                    case "file": result.FileName = value; break;
                    case "newdatabase": result.NewDatabaseName = value; break;
                    case "createprofile": result.CreateProfile = IsYes(value); break;
                    case "sysadmin": result.CreateUserAsSysAdmin = IsYes(value); break;
                    case "skipdefrag": result.SkipDefrag = IsYes(value); break;
                    default:
                        result.Command = CommandLineArguments.Action.ShowHelp;
                        return result;
                }
            }
            return result;
        }

        private static bool IsYes(string value)
        {
            return value.Equals("Yes", StringComparison.OrdinalIgnoreCase) || value.Equals("True", StringComparison.OrdinalIgnoreCase);
        }

        internal sealed class Services
        {
            private readonly CommandLineProcesser _processer;

            public Services(CommandLineProcesser processer)
            {
                _processer = processer;
            }

            /// <summary>The datasets whose scripts the program carries.</summary>
            public IEnumerable<DatasetInfo> GetSupportedDatasets()
            {
                return _processer.DBBuilderAPI.SupportedDatasets;
            }
        }
    }
}
