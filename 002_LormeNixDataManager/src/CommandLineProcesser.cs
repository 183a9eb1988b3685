/*
 * Turns command-line arguments into one database operation or one scheduled task, and reports back
 * whether it succeeded and whether help should be shown. Run parses the arguments once, then
 * either runs a named scheduled task, lists the supported datasets, reports an unsupported
 * dataset, asks for help, or fills a DatabasePropertyInfo and hands it to the matching progress
 * worker. A scheduled task runs against each database it lists. Its messages are gathered in one
 * StringBuilder, which is then written to the log or console and can be emailed according to the
 * task's notification flags.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using LormeNix.DataManager.Commands;
using LormeNix.DataManager.Scheduling;
using LormeNix.DatabaseBuilderAPI;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Utilities.Email;
using LormeNix.Infrastructure.DatabaseBuilder;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.MasterData.BLL.Common;
using DataManagerResources = LormeNix.DataManager.Properties.Resources;

namespace LormeNix.DataManager
{
    /// <summary>
    /// Entry point for non-interactive use; the parser and the lazily built DatabaseBuilderAPI are
    /// the only state it keeps between calls.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class CommandLineProcesser
    {
        /// <summary>
        /// Built once in the constructor and reused by Run and by the dataset checks through its
        /// ExternalServices.
        /// </summary>
        private readonly CommandLineParser _parser;
        /// <summary>
        /// Stays null until DBBuilderAPI is first read, so runs that never need it do not create
        /// one.
        /// </summary>
        private DatabaseBuilderAPI.DatabaseBuilderAPI _dbBuilderAPI;

        public CommandLineProcesser(string[] args)
        {
            // The parser receives this instance as well as the raw arguments.
            _parser = new CommandLineParser(this, args);
        }

        /// <summary>
        /// True when any arguments were passed; the caller can use it to choose command-line mode
        /// over the normal UI.
        /// </summary>
        public bool IsCommandLineMode
        {
            get { return _parser.HasArguments; }
        }

        internal DatabaseBuilderAPI.DatabaseBuilderAPI DBBuilderAPI
        {
            get
            {
                // Lazy creation: the first read builds the API with the scripts directory from
                // App, and later reads return the same object.
                if (_dbBuilderAPI == null)
                {
                    _dbBuilderAPI = new DatabaseBuilderAPI.DatabaseBuilderAPI()
                    {
                        ScriptsDirectory = App.DatascriptsDirectory
                    };
                }
                return _dbBuilderAPI;
            }
        }

        /// <summary>
        /// Both out flags start as "succeeded, no help" and are changed only by the branch that is
        /// taken. The final showHelp block forces success to false, so a help request never counts
        /// as success.
        /// </summary>
        public void Run(out bool success, out bool showHelp)
        {
            success = true;
            showHelp = false;
            CommandLineArguments args = _parser.Parse();
            // The branches are tested in order, so a scheduled task or a dataset listing wins over
            // an invalid dataset name, and an invalid name is reported before a plain help request
            // is looked at.
            if (args.Command == CommandLineArguments.Action.RunScheduledTask)
            {
                // Do not display of any windows if a scheduled task is being executed
                AppEnvironment.Instance.UserInteractive = false;
                success = RunScheduledTask(args.TaskName);
            }
            else if (args.Command == CommandLineArguments.Action.SupportsDatasets)
            {
                TelemetryHelper.TrackDatabaseEvent(TelemetryHelper.DatabaseActionType.SupportsDatasets);
                // Shows the supported datasets in a message box and leaves success true.
                MessageBox.Show(GetSupportedDataSetErrorMessage(), DataManagerResources.AppTitle);
            }
            else if (args.InvalidDatasetName != null)
            {
                // An unsupported dataset is written to the log or console and also shown in a
                // message box, followed by the list of valid datasets.
                success = false;
                string errorMsg = string.Format(DataManagerResources.CommandLine_UnsupportedDataset, args.InvalidDatasetName);
                ConsoleUtils.WriteToLogOrConsole(errorMsg, LogLevel.Error);
                MessageBox.Show(errorMsg + "\n" + GetSupportedDataSetErrorMessage(), DataManagerResources.AppTitle);
            }
            else if (args.Command == CommandLineArguments.Action.ShowHelp)
            {
                showHelp = true;
            }
            else
            {
                // Every remaining command shares these settings; the switch below adds or
                // overrides the fields specific to each command.
                var dbPropInfo = new DatabasePropertyInfo()
                {
                    DatabaseConnectionBuilder = args.ConnectionBuilder,
                    Dataset = args.Dataset,
                    CreateUserAsSysAdmin = args.CreateUserAsSysAdmin,
                    SkipDefrag = args.SkipDefrag,
                    CreateProfile = args.CreateProfile,
                    NewDatabaseName = args.NewDatabaseName
                };
                DatabaseProgressWorker worker = null;
                switch (args.Command)
                {
                    case CommandLineArguments.Action.Install:
                        // The constructor flag is true only when the parsed connection builder
                        // list is empty.
                        worker = new InstallDatabasesProgressWorker(args.ConnectionBuilder.Count == 0);
                        break;
                    case CommandLineArguments.Action.CreateNew:
                        worker = new CreateNewDatabaseProgressWorker();
                        break;
                    case CommandLineArguments.Action.Backup:
                        worker = new BackupDatabaseProgressWorker();
                        // The single file argument is split into folder and file name; for example
                        // "backups\sales.bak" gives "backups" and "sales.bak".
                        dbPropInfo.BackupFilePath = Path.GetDirectoryName(args.FileName);
                        dbPropInfo.BackupFileName = Path.GetFileName(args.FileName);
                        break;
                    case CommandLineArguments.Action.Copy:
                        worker = new CopyDatabaseProgressWorker();
                        // The copy's backup file name is derived from the target database name
                        // rather than taken from the command line.
                        dbPropInfo.BackupFileName = FilePathViewModel.GetStandardBackupFileName(args.NewDatabaseName, false);
                        break;
                    case CommandLineArguments.Action.Restore:
                        worker = new RestoreDatabaseProgressWorker();
                        dbPropInfo.CreateProfile = false; // no point in creating a new profile whilst restoring a database
                        // A restore never creates a profile and never uses a new database name,
                        // whatever the command line said.
                        dbPropInfo.NewDatabaseName = null;
                        dbPropInfo.BackupFilePath = Path.GetDirectoryName(args.FileName);
                        dbPropInfo.BackupFileName = Path.GetFileName(args.FileName);
                        break;
                    case CommandLineArguments.Action.Upgrade:
                        worker = new UpgradeDatabaseProgressWorker(true);
                        break;
                    case CommandLineArguments.Action.Reset:
                        // When no dataset was given, the dataset installed in the target database
                        // is read and must appear in the supported list. If it does not, no worker
                        // is created and the request is turned into help with an error for that
                        // dataset.
                        if (DatasetTypeHelper.AreEquivalent(args.Dataset, DatasetType.Unknown))
                        {
                            args.Dataset = DBBuilderAPI.GetInstalledDataset(dbPropInfo.DatabaseConnectionBuilder.ConnectionString);
                            if (!_parser.ExternalServices.GetSupportedDatasets().Contains(args.Dataset))
                            {
                                showHelp = true;
                                args.InvalidDatasetName = args.Dataset.ToString();
                            }
                        }
                        if (!showHelp)
                        {
                            worker = new ResetDatabaseProgressWorker();
                            dbPropInfo.Dataset = args.Dataset;
                        }
                        break;
                    default:
                        // A command with no case here fails loudly instead of silently doing
                        // nothing.
                        throw new NotImplementedException(string.Format("Unimplemented command '{0}'", args.Command));
                }

                // Worker is still null only for a rejected Reset; in that case nothing runs and
                // the showHelp block below reports the error.
                if (worker != null)
                {
                    worker.Run(dbPropInfo);
                    // Result is read before the exception check; an exception captured by the
                    // worker is then rethrown to the caller through ExceptionHelper.
                    success = worker.Result;
                    if (worker.Exception != null)
                    {
                        throw Foundation.Core.Exceptions.ExceptionHelper.Instance.PreserveStackTrace(worker.Exception);
                    }
                }
            }

            if (showHelp)
            {
                success = false;
                // Only an unsupported dataset found during Reset reaches this log line; the
                // earlier invalid-name branch never sets showHelp.
                if (args.InvalidDatasetName != null)
                {
                    ConsoleUtils.WriteToLogOrConsole(string.Format(DataManagerResources.CommandLine_UnsupportedDataset, args.InvalidDatasetName), LogLevel.Error);
                }
            }
        }

        /// <summary>
        /// Builds the dataset listing: the resource header, followed by one tab-indented dataset
        /// name per line.
        /// </summary>
        private string GetSupportedDataSetErrorMessage()
        {
            AppEnvironment.Instance.UserInteractive = false;
            IEnumerable<DatasetInfo> supportedDatasets = _parser.ExternalServices.GetSupportedDatasets();
            var sb = new StringBuilder(DataManagerResources.CommandLine_SupportedDatasets);
            foreach (DatasetInfo dataset in supportedDatasets)
            {
                sb.AppendLine();
                sb.Append("\t"); sb.Append(dataset.Name);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Run a scheduled task (backup or defrag) for a list of databases.
        /// </summary>
        /// <remarks>For backups, this method will also cleanup (delete) old backups if that option is set for the scheduled task.</remarks>
        private bool RunScheduledTask(string name)
        {
            // Collects every message for the run so that Housekeeping can log it in one piece and
            // use it as the email body.
            var logMessages = new StringBuilder();
            bool errors;
            ScheduledTask task = ScheduledTasksManager.Instance.Get<ScheduledTask>(name);
            if (task == null)
            {
                // An unknown task name counts as a failure, but Housekeeping still runs with a
                // null task, so the message is logged and no email is sent.
                ConsoleUtils.AppendStringToStringBuilder(logMessages, string.Format(DataManagerResources.CommandLine_NoTaskScheduleFound, name));
                errors = true;
            }
            else
            {
                errors = ProcessTask(task, logMessages);
            }

            Housekeeping(logMessages, errors, task);
            // Returns true only when neither the lookup nor any database in the task produced an
            // error.
            return !errors;
        }

        /// <summary>
        /// Runs the task once for each database in task.Databases and returns true if any of them
        /// failed. Each database has its own try/catch, so a failure is recorded in the log text
        /// and the loop goes on to the next database.
        /// </summary>
        private static bool ProcessTask(ScheduledTask task, StringBuilder sb)
        {
            bool errors = false;
            foreach (DatabaseLoginInfo fileInfo in task.Databases)
            {
                try
                {
                    // Dispatch uses the runtime type name, so only these two exact type names are
                    // handled; any other name is caught below and logged as an error for each
                    // database.
                    switch (task.GetType().Name)
                    {
                        case "ScheduledBackup":
                            var backup = task as ScheduledBackup;
                            if (backup != null)
                            {
                                TelemetryHelper.TrackDatabaseEvent(TelemetryHelper.DatabaseActionType.ScheduledBackup);
                                ConsoleUtils.AppendStringToStringBuilder(sb, string.Format(DataManagerResources.CommandLine_StartingBackup, fileInfo.Database, backup.DatabaseServer,
                                                                                           backup.DestinationPath));
                                DataManagerBC.Instance.RunScheduledDatabaseBackup(backup, fileInfo, sb);

                                // Conditionally trigger a cleanup.
                                if (backup.CleanupAfterRun && backup.DaysToKeep > 0)
                                {
                                    ConsoleUtils.AppendStringToStringBuilder(sb,
                                                                             String.Format(DataManagerResources.CommandLine_CleaningUpOldBackups,
                                                                                           backup.DaysToKeep));
                                    // For example, with DaysToKeep = 7 the cutoff is seven days
                                    // before now in UTC. A .bak file in the destination folder is
                                    // selected only if it was last written before that cutoff and
                                    // its name starts with one of the task's database names.
                                    DateTime expiration = DateTime.UtcNow.Subtract(TimeSpan.FromDays(backup.DaysToKeep));
                                    var dir = new DirectoryInfo(backup.DestinationPath);
                                    FileInfo[] filesToCheck = dir.GetFiles("*.bak")
                                                                 .Where(f => f.LastWriteTimeUtc < expiration &&
                                                                             backup.Databases.Any(database => f.Name.StartsWith(database.Database)))
                                                                 .ToArray();
                                    DataManagerBC.Instance.CleanUpBackups(filesToCheck, sb);
                                }
                            }
                            break;
                        case "ScheduledDefrag":
                            var defrag = task as ScheduledDefrag;
                            if (defrag != null)
                            {
                                TelemetryHelper.TrackDatabaseEvent(TelemetryHelper.DatabaseActionType.ScheduledDefrag, true, defrag.DefragType);
                                ConsoleUtils.AppendStringToStringBuilder(sb, string.Format(DataManagerResources.CommandLine_StartingDefrag,
                                                                                           fileInfo.Database, defrag.DatabaseServer, defrag.DefragType));
                                DataManagerBC.Instance.DefragDatabase(defrag, fileInfo);
                            }
                            break;
                        default:
                            throw new NotImplementedException(string.Format("Unexpected task type {0} encountered", task.GetType()));
                    }
                }
                catch (Exception ex)
                {
                    // The message and the stack trace are kept in the log text, so they also
                    // appear in any failure email.
                    string exceptionMessage = ex.Message + "\n-----------------------\n" + ex.StackTrace;
                    ConsoleUtils.AppendStringToStringBuilder(sb, exceptionMessage);
                    errors = true;
                }
            }
            return errors;
        }

        /// <summary>
        /// Always writes the collected log, at Error level on failure and at Info level otherwise.
        /// Then, for a known task, it may email that same log.
        /// </summary>
        private static void Housekeeping(StringBuilder sb, bool failure, ScheduledTask task)
        {
            ConsoleUtils.WriteToLogOrConsole(sb.ToString(), failure ? LogLevel.Error : LogLevel.Info);

            // Send the email with the logs in the body of the text.
            if (task != null &&
                (((task.EmailNotificationTrigger.HasFlag(NotificationTrigger.OnFailure)) && failure)
                || ((task.EmailNotificationTrigger.HasFlag(NotificationTrigger.OnSuccess)) && !failure)))
            {
                ConsoleUtils.WriteToLogOrConsole(string.Format(DataManagerResources.EmailNotification_SendingEmail, task.EmailDistribution), LogLevel.Info);

                // Any error while reading the settings or sending the email is logged as a warning
                // and never changes the task's result.
                try
                {
                    DataManagerSettings settings = DataManagerSettings.Get();
                    string subject = string.Format(failure ? DataManagerResources.EmailNotification_TaskFailed_Subject : DataManagerResources.EmailNotification_TaskSucceeded_Subject, task.Name);
                    string body = string.Format(failure ? DataManagerResources.EmailNotification_TaskFailed_Body : DataManagerResources.EmailNotification_TaskSucceeded_Body, task.Name, sb.ToString());
                    var smtpClientConfig = new SmtpClientConfig
                    {
                        FromAddress = settings.FromAddress,
                        FromDisplayName = settings.FromAddress,
                        ServerName = settings.SmtpServer,
                        IsAuthenticationRequired = settings.UseAuthentication,
                        IsUseSSL = settings.UseSSLConnection
                    };
                    // The server port is set only for a positive value; otherwise SmtpClientConfig
                    // keeps whatever port it already has.
                    if (settings.PortNumber > 0)
                    {
                        smtpClientConfig.ServerPortNumber = settings.PortNumber;
                    }
                    if (settings.UseAuthentication)
                    {
                        smtpClientConfig.UserName = settings.UserName;
                        smtpClientConfig.Password = settings.SMTPSettings.Password;
                    }
                    // Recipients may be separated by commas or semicolons; for example
                    // "one,two;three" gives three entries.
                    smtpClientConfig.ToAddresses = task.EmailDistribution.Split(new[] { ',', ';' });
                    EmailHelper.Send(false, smtpClientConfig.FromAddress, smtpClientConfig.FromDisplayName, smtpClientConfig.ToAddresses, subject, body, smtpClientConfig);
                }
                catch (Exception ex)
                {
                    ConsoleUtils.WriteToLogOrConsole(ex.Message, LogLevel.Warning);
                }
            }
        }
    }
}
