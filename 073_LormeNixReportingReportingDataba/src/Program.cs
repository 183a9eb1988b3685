using System;
using System.Reflection;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using LormeNix.Reporting.ReportingDatabaseTool.Properties;
using LormeNix.Reporting.ReportingDatabaseTool.Runtime;
using LormeNix.Reporting.ReportingDatabaseTool.SQL;
using LormeNix.Reporting.RawDataAccess;
using LormeNix.Reporting.RawDataAccess.Serialization;

namespace LormeNix.Reporting.ReportingDatabaseTool
{
    /// <summary>
    /// Console entry point. Each action runs against every connection string in turn, and
    /// ContinueOnError decides whether a failing database stops the run or only marks it as failed.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Returns 0 only when the command line both parsed and validated and the chosen action
        /// succeeded; any other outcome returns 1.
        /// </summary>
        static int Main(string[] args)
        {
            bool result = true;
            Options commandLineOptions = new Options();
            // Kept outside the try so the finally block can flush and dispose the log file on
            // every path, including exceptions thrown by the actions.
            TextWriter logger = null;

            // Parse the command line arguments, exiting if unrecognised or malformed arguments are found
            bool parsedArgsSuccessfully = commandLineOptions.ParseCommandLine(args);

            // Logging is set up before the parse result is reported, so parse and validation
            // errors also reach the log file.
            try
            {
                // Initialise the logging
                logger = InitialiseOutput(commandLineOptions);

                if (!parsedArgsSuccessfully)
                {
                    // The command line could not be parsed correctly
                    TextOutput.Instance.WriteLine(Resources.Program_BadCommandLineFormat, commandLineOptions.ErrorMessage);
                }
                else if (!commandLineOptions.Validate())
                {
                    // The command line was parsed but did not contain a valid combination of actions and arguments
                    TextOutput.Instance.WriteLine(Resources.Program_InvalidCommandLine, commandLineOptions.ErrorMessage);
                    // Resetting this flag makes a validation failure skip the action and also
                    // forces exit code 1 through the final return.
                    parsedArgsSuccessfully = false;
                }

                if (parsedArgsSuccessfully)
                {
                    if (commandLineOptions.DisplayHelp)
                    {
                        // Help does not end the run; any action given alongside the help request
                        // still executes afterwards.
                        DisplayHelp(commandLineOptions);
                    }

                    // When false, the closing done/failed line is suppressed because the action
                    // has already printed its own outcome.
                    bool displaySuccessFailure = true;
                    switch (commandLineOptions.Action)
                    {
                        case Runtime.Operation.Query:
                            // Query prints its header details or error itself, so no summary line
                            // follows.
                            displaySuccessFailure = false;
                            result = QueryPackage(commandLineOptions.PackagePaths, commandLineOptions);
                            break;

                        case Runtime.Operation.Install:
                        case Runtime.Operation.Merge:
                            // An import with no package paths is reported and counted as success,
                            // since result stays true and no summary is printed.
                            if (commandLineOptions.PackagePaths.Count < 1)
                            {
                                TextOutput.Instance.WriteLine(Resources.Program_NoPackagesToImport);
                                displaySuccessFailure = false;
                            }
                            else
                            {
                                // Every database receives the whole package list, each through its
                                // own connection opened in DoImport.
                                foreach (string connectionString in commandLineOptions.ConnectionStrings)
                                {
                                    if (!DoImport(commandLineOptions, connectionString))
                                    {
                                        result = false;
                                        if (!commandLineOptions.ContinueOnError)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                            break;

                        // Cleaning runs in two passes. First every database is checked for links
                        // from non-report tables, then all are cleared only if none has such links
                        // and the user confirms.
                        case Runtime.Operation.Clean:
                            {
                                // Once false, this stays false for the rest of the run, but the
                                // check loop keeps going so that links in every database are still
                                // listed.
                                bool doClean = true;
                                List<string> uncheckedConnections = new List<string>();
                                foreach (string connectionString in commandLineOptions.ConnectionStrings)
                                {
                                    List<string> associations;
                                    if (DoFindNonReportingAssociations(connectionString, out associations))
                                    {
                                        if (associations != null && associations.Count > 0)
                                        {
                                            // The abort notice is printed only once, however many
                                            // databases report links.
                                            if (doClean)
                                            {
                                                doClean = false;
                                                displaySuccessFailure = false;
                                                TextOutput.Instance.WriteLine(Resources.Program_AbortClean);
                                            }
                                            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
                                            string message = string.Format(Resources.Program_NonReportingAssociationsFound, builder.DataSource, builder.InitialCatalog, string.Join(Environment.NewLine, associations));
                                            TextOutput.Instance.WriteLine(message);
                                        }
                                    }
                                    else
                                    {
                                        result = false;
                                        uncheckedConnections.Add(connectionString);
                                        if (!commandLineOptions.ContinueOnError)
                                        {
                                            // A failed check without ContinueOnError cancels the
                                            // clean for all databases. With ContinueOnError, a
                                            // failed check does not block cleaning the others.
                                            doClean = false;
                                            break;
                                        }
                                    }
                                }

                                if (doClean)
                                {
                                    if (!ConfirmAction(Resources.Program_ConfirmCleanDbsQuery, 
                                        Resources.Program_AbortClean, commandLineOptions,
                                        commandLineOptions.ConnectionStrings))
                                    {
                                        displaySuccessFailure = false;
                                        // This break leaves the switch, so no database is cleared
                                        // and no summary line is printed after a declined
                                        // confirmation.
                                        break;
                                    }

                                    // Each database is cleared in its own transaction, so a
                                    // failure here never undoes databases that were already
                                    // cleared.
                                    foreach (string connectionString in commandLineOptions.ConnectionStrings)
                                    {
                                        if (uncheckedConnections.Contains(connectionString))
                                        {
                                            continue;
                                        }

                                        if (!DoClean(commandLineOptions, connectionString))
                                        {
                                            result = false;
                                            if (!commandLineOptions.ContinueOnError)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            break;

                        // Filter expressions are only printed; nothing in the database is changed.
                        case Runtime.Operation.FindFilteredGroups:
                            foreach (string connectionString in commandLineOptions.ConnectionStrings)
                            {
                                if (!DoFindFilteredGroups(commandLineOptions, connectionString))
                                {
                                    result = false;
                                    if (!commandLineOptions.ContinueOnError)
                                    {
                                        break;
                                    }
                                }
                            }
                            break;

                        // Links are printed for each database but the action itself never modifies
                        // anything.
                        case Runtime.Operation.FindNonReportingAssociations:
                            foreach (string connectionString in commandLineOptions.ConnectionStrings)
                            {
                                List<string> associations;
                                if (DoFindNonReportingAssociations(connectionString, out associations))
                                {
                                    if (associations != null && associations.Count > 0)
                                    {
                                        SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
                                        string message = string.Format(Resources.Program_NonReportingAssociationsFound, builder.DataSource, builder.InitialCatalog, string.Join(Environment.NewLine, associations));
                                        TextOutput.Instance.WriteLine(message);
                                    }
                                }
                                else
                                {
                                    result = false;
                                    if (!commandLineOptions.ContinueOnError)
                                    {
                                        break;
                                    }
                                }
                            }
                            break;

                        // Export is recognised by the parser but always fails with exit code 1.
                        case Runtime.Operation.Export:
                            TextOutput.Instance.WriteLine(Resources.Program_ExportNotSupported);
                            result = false;
                            break;

                        case Runtime.Operation.Unknown:
                        default:
                            // An unknown action counts as success only if help was requested, so
                            // running with just a help switch exits with 0.
                            result = commandLineOptions.DisplayHelp;
                            displaySuccessFailure = false;
                            break;
                    }

                    if (displaySuccessFailure)
                    {
                        // These success and failure texts are shared with the exporter resources.
                        TextOutput.Instance.WriteLine(result ? Resources.Exporter_ExportingTableDone : Resources.Exporter_ExportingTableFailed);
                    }
                }
            }
            finally
            {
                // Flushing before disposing makes sure buffered log lines are written even when an
                // action throws.
                if (logger != null)
                {
                    logger.Flush();
                    logger.Dispose();
                    logger = null;
                }
            }

            return (parsedArgsSuccessfully && result) ? 0 : 1;
        }

        /// <summary>
        /// Initialises the output streams based on the specified command line arguments and configuration options.
        /// </summary>
        /// <param name="commandLineOptions">The set of command line options.</param>
        private static TextWriter InitialiseOutput(Options commandLineOptions)
        {
            // Stays null when no log file is requested; the caller then has nothing to dispose.
            TextWriter outputFile = null;

            if (commandLineOptions.SurpressOutput)
            {
                // This only turns off output to the destination, while a log file set up below
                // still receives output. ConfirmAction relies on the same flag to skip its prompt.
                TextOutput.Instance.Destination = OutputDestination.None;
            }

            if (commandLineOptions.OutputToLog)
            {
                // Build the log file output path
                string logFileFolder = null;
                string logFileName = null;

                if (string.IsNullOrWhiteSpace(commandLineOptions.LogPath))
                {
                    // Log to the user's directory if no path was specified
                    logFileFolder = GetLogFileOutputLocation();
                    // The default name is combined with a per-version folder under the documents
                    // folder, so each tool version writes to its own log.
                    logFileName = ReportingDatabaseToolLogFile;
                }
                else
                {
                    // Otherwise use the specification from the command line
                    logFileFolder = Path.GetDirectoryName(commandLineOptions.LogPath);
                    // For a bare file name such as "run.log", GetDirectoryName returns an empty
                    // string, which the check below replaces with the current folder.
                    logFileName = Path.GetFileName(commandLineOptions.LogPath);

                    // This will be empty if the path doesn't include a non-root folder
                    if (string.IsNullOrWhiteSpace(logFileFolder))
                    {
                        // Use the current path in this case
                        logFileFolder = ".";
                    }
                }

                // This should have already been done but it is possible to specify a relative path 
                // (treat it as relative to the current folder) and it would not have been caught in
                // the GetDirectoryName() call above. This gives us a fully qualified folder path.
                DirectoryInfo folder = new DirectoryInfo(logFileFolder);

                // Ensure the folder exists
                if (!folder.Exists)
                {
                    // Creates missing parent folders too, so a nested log path given on the
                    // command line does not need to exist beforehand.
                    folder.Create();
                }

                // This is a fully qualified path which means that the folder name component might have been remapped to
                // another path but we still need it to construct the Stream object which isn't aware of this remapping
                // (eg. ".\My Docs" would remap to "C:\Users\<ntlogin>\Documents" thus we would fail to open the Stream
                // attempting to open the file again if we used ConfigParams.Default.LogFileFolder).
                logFileFolder = folder.FullName;

                string combinedLogFilePath = Path.Combine(logFileFolder, logFileName);

                // This is checked before the stream opens, because opening in Append mode creates
                // the file and would hide whether it already existed.
                bool fileExists = File.Exists(combinedLogFilePath);
                FileMode fileMode = commandLineOptions.OverwriteLog ? FileMode.Create : FileMode.Append;
                // FileShare.Read lets other processes read the log while the tool is still writing
                // to it.
                Stream outputStream = new FileStream(combinedLogFilePath, fileMode, FileAccess.Write, FileShare.Read);
                outputFile = new StreamWriter(outputStream);

                TextOutput.Instance.InitialiseLogging(outputFile);

                // Two blank lines separate this run from earlier runs when appending to an
                // existing log.
                if (fileExists && (fileMode == FileMode.Append))
                {
                    TextOutput.Instance.WriteLine(string.Empty);
                    TextOutput.Instance.WriteLine(string.Empty);
                }
            }

            return outputFile;
        }

        /// <summary>
        /// Displays help for this application.
        /// </summary>
        /// <param name="options">The set of command line options.</param>
        private static void DisplayHelp(Options options)
        {
            string defaultPackagePath;
            if (!options.TryGetDefaultPackagePath(out defaultPackagePath))
            {
                defaultPackagePath = Resources.Program_DefaultPathUnavailable;
            }

            // Shows the default connections in the help text so the user can see which databases
            // run without explicit connection strings.
            string defaultConnectionStrings = BuildConnectionsString(Options.GetDefaultDatabaseConnections());

            string toolHelp = string.Format(Resources.Program_CommandLineHelp, defaultPackagePath, defaultConnectionStrings);
            TextOutput.Instance.WriteLine(toolHelp);
        }

        /// <summary>
        /// Requests confirmation from the user to perform the subsequent action. Rather than using -Y to
        /// confirm action we should probably just do it by default when no console is present.
        /// </summary>
        /// <param name="actionConfirmationQueryFormat">Format string for displaying the connection strings.</param>
        /// <param name="actionAbortedMessage">The string to display if the action is aborted.</param>
        /// <param name="commandLineOptions">The set of command line arguments used to run the application.</param>
        /// <param name="connectionStrings">The set of connection strings</param>
        /// <returns>
        /// Returns <c>true</c> if the action was confirmed; <c>false</c> if the action was aborted.
        /// </returns>
        private static bool ConfirmAction(string actionConfirmationQueryFormat, string actionAbortedMessage, Options commandLineOptions, IList<string> connectionStrings)
        {
            // Formats the list one connection per line, so every database about to be changed is
            // shown before the prompt.
            string connectionsToBeModified = BuildConnectionsString(connectionStrings);
            return ConfirmAction(actionConfirmationQueryFormat, actionAbortedMessage, commandLineOptions, 
                connectionsToBeModified);
        }

        /// <summary>
        /// Requests confirmation from the user to perform the subsequent action. Rather than using -Y to
        /// confirm action we should probably just do it by default when no console is present.
        /// </summary>
        /// <param name="actionConfirmationQueryFormat">Format string for displaying the connection strings.</param>
        /// <param name="actionAbortedMessage">The string to display if the action is aborted.</param>
        /// <param name="commandLineOptions">The set of command line arguments used to run the application.</param>
        /// <param name="databasesToBeModified">The list of informal database identfication which will be affected.</param>
        /// <returns>
        /// Returns <c>true</c> if the action was confirmed; <c>false</c> if the action was aborted.
        /// </returns>
        private static bool ConfirmAction(string actionConfirmationQueryFormat, string actionAbortedMessage, 
            Options commandLineOptions, string databasesToBeModified)
        {
            // The prompt is always written, even when output is suppressed, so the log records
            // what was about to be changed.
            TextOutput.Instance.WriteLine(actionConfirmationQueryFormat, databasesToBeModified);

            // With suppressed output no key is read and the action counts as confirmed, which
            // allows unattended runs.
            if (!commandLineOptions.SurpressOutput)
            {
                char keyPressed = Console.ReadKey().KeyChar;
                // ReadKey leaves the cursor after the echoed key, so this moves the next message
                // onto a new line.
                TextOutput.Instance.WriteLine("");
                // Only 'y' or 'Y' confirms; any other key, including Enter, aborts.
                if ((keyPressed != 'y') && (keyPressed != 'Y'))
                {
                    TextOutput.Instance.WriteLine(actionAbortedMessage);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds an informal list of connection strings.
        /// </summary>
        /// <param name="connectionStrings">The connection string list.</param>
        /// <returns>Returns an informal list of the connection strings.</returns>
        private static string BuildConnectionsString(IList<string> connectionStrings)
        {
            StringBuilder connectionsToBeModified = new StringBuilder();
            // An empty list gives the "no default connections" text rather than an empty string.
            if (connectionStrings.Count < 1)
            {
                connectionsToBeModified.AppendLine(Resources.Program_NoDefaultConnections);
            }
            else
            {
                // The leading newline puts the first connection on its own line beneath the prompt
                // text, with each entry indented by three spaces.
                connectionsToBeModified.AppendLine();
                foreach (var connection in connectionStrings)
                {
                    connectionsToBeModified.Append(@"   ");
                    connectionsToBeModified.AppendLine(connection);
                }
            }

            return connectionsToBeModified.ToString();
        }

        /// <summary>
        /// Queries the specified packages.
        /// </summary>
        /// <param name="packagePaths">The files to query.</param>
        /// <param name="commandLineOptions">The set of command line arguments used to run the application.</param>
        /// <returns>
        /// Returns <c>true</c> if there were no errors during the query; otherwise, <c>false</c>.
        /// </returns>
        static bool QueryPackage(IList<string> packagePaths, Options commandLineOptions)
        {
            bool success = true;
            // Holds the path currently being read, so the catch can name the package that failed.
            string file = string.Empty;

            string connectionsToBeModified = BuildConnectionsString(commandLineOptions.ConnectionStrings);
            TextOutput.Instance.WriteLine(Resources.Program_QueryTargetDbMessage, connectionsToBeModified);

            try
            {
                bool sequenceFirstTime = true;
                // Package headers are read from the files; the listed connections are shown but
                // never opened.
                foreach (string packagePath in packagePaths)
                {
                    file = packagePath;
                    PackageHeader header = DbPackageManager.QueryPackage(packagePath);

                    // A blank line goes between consecutive headers but not before the first one.
                    if (sequenceFirstTime)
                    {
                        sequenceFirstTime = false;
                    }
                    else
                    {
                        TextOutput.Instance.Write("\n");
                    }

                    TextOutput.Instance.WriteLine(Resources.Program_HeaderInfo, packagePath, header.PackageVersion, 
                        header.DatabaseVersion, header.SourceUser, header.SourceDomain, header.SourceMachine, header.CreationDate);
                }
            }
            catch (Exception e)
            {
                success = false;
                TextOutput.Instance.WriteLine(Resources.Program_QueryPackageError, file, e.Message);
            }

            return success;
        }

        /// <summary>
        /// Imports the specified packages into the database.
        /// </summary>
        /// <param name="options">The set of command line arguments used to run the application.</param>
        /// <param name="connectionString">The database connection string.</param>
        /// <returns>
        /// Returns <c>true</c> if there were no errors when performing the query; otherwise, <c>false</c>.
        /// </returns>
        static bool DoImport(Options options, string connectionString)
        {
            bool success = true;
            try
            {
                using (SapphireDatabase database = new SapphireDatabase(connectionString))
                {
                    // Connect to the database
                    if (database.Connect())
                    {
                        // Start import packages
                        if (options.ContinueOnError)
                        {
                            foreach (string packagePath in options.PackagePaths)
                            {
                                database.BeginTransaction();

                                if (ImportPackage(database, packagePath))
                                {
                                    database.CommitTransaction();
                                }
                                else
                                {
                                    success = false;
                                    database.RollbackTransaction();
                                }
                            }
                        }
                        else
                        {
                            database.BeginTransaction();

                            foreach (string packagePath in options.PackagePaths)
                            {
                                if (!ImportPackage(database, packagePath))
                                {
                                    success = false;
                                    break;
                                }
                            }

                            if (success)
                            {
                                database.CommitTransaction();
                            }
                            else
                            {
                                database.RollbackTransaction();
                            }
                        }
                    }
                    else
                    {
                        // Connect has reported the error; nothing was imported into this database.
                        success = false;
                    }
                }

            }
            catch (Exception e)
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
                TextOutput.Instance.WriteLine(Resources.Program_FailedToConnect, builder.DataSource, builder.InitialCatalog, e.Message);
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Imports the specified package.
        /// </summary>
        /// <param name="database">The database object to import packages to.</param>
        /// <param name="fileName">The package path.</param>
        /// <returns>
        /// Returns <c>true</c> if the package was imported without error; otherwise, <c>false</c>.
        /// </returns>
        static bool ImportPackage(IDatabaseAccessor database, string fileName)
        {
            bool success = false;

            using (DbPackageManager manager = new DbPackageManager(database))
            {
                // The manager must not dispose the shared database, because the caller still
                // commits or rolls back and then reuses it for later packages.
                manager.DisposeOfDatabase = false;

                // Load and decompress the package
                DatabasePackage package = null;
                try
                {
                    package = manager.LoadPackage(fileName);

                    // Set only after loading succeeds, so the import step below is skipped for a
                    // package that failed to load.
                    success = true;
                }
                catch (Exception e)
                {
                    TextOutput.Instance.WriteLine(Resources.Program_FailedPackageLoadMessage, 
                        fileName, e.Message);
                    package = null;
                }

                if (success)
                {
                    // Import the current package
                    try
                    {
                        manager.ImportPackage(package);
                        TextOutput.Instance.WriteLine(Resources.Program_ImportSuccessMessageFormat, fileName);
                    }
                    catch (Exception e)
                    {
                        TextOutput.Instance.WriteLine(Resources.Program_ImportFailedMessage, fileName, e.Message);
                        success = false;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Cleans the DBs (ie. clears reporting tablespace tables).
        /// </summary>
        /// <param name="options">The set of command line arguments used to run the application.</param>
        /// <param name="connectionString">The connection string of the database to target.</param>
        /// <returns>
        /// Returns <c>true</c> if there were no errors when performing the query; otherwise, <c>false</c>.
        /// </returns>
        static bool DoClean(Options options, string connectionString)
        {
            bool success = true;
            try
            {
                using (SapphireDatabase database = new SapphireDatabase(connectionString))
                {
                    // Connect to the database
                    if (database.Connect())
                    {
                        using (DbPackageManager manager = new DbPackageManager(database))
                        {
                            // If no transaction can be started, nothing is cleared and the method
                            // still reports success.
                            if (database.BeginTransaction())
                            {
                                try
                                {
                                    // All report tables are cleared inside one transaction, so a
                                    // failure on any table leaves this database unchanged.
                                    manager.ClearTables(_reportingTables);
                                }
                                catch (Exception e)
                                {
                                    string message = string.Format(Resources.Program_FailedToClearMessage, e.Message);
                                    TextOutput.Instance.WriteLine(message);
                                    success = false;
                                }

                                if (success)
                                {
                                    database.CommitTransaction();
                                }
                                else
                                {
                                    database.RollbackTransaction();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
                TextOutput.Instance.WriteLine(Resources.Program_FailedToConnect, builder.DataSource, builder.InitialCatalog, e.Message);
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Finds the filtered groups.
        /// </summary>
        /// <param name="options">The set of command line arguments used to run the application.</param>
        /// <param name="connectionString">The connection string of the database to target.</param>
        /// <returns>
        /// Returns <c>true</c> if there were no errors when performing the query; otherwise, <c>false</c>.
        /// </returns>
        static bool DoFindFilteredGroups(Options options, string connectionString)
        {
            bool success = true;
            try
            {
                // Only the catalog name is shown in this progress line; the server name is not.
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
                TextOutput.Instance.WriteLine("Finding filtered groups in " + builder.InitialCatalog);
                using (SapphireDatabase database = new SapphireDatabase(connectionString))
                {
                    // Connect to the database
                    if (database.Connect())
                    {
                        using (DbPackageManager manager = new DbPackageManager(database))
                        {
                            try
                            {
                                List<string> wrappedFilterExpressions = manager.FindFilterExpressions();
                                // A null result is treated the same as finding no filtered groups.
                                if (wrappedFilterExpressions != null)
                                {
                                    foreach (string expression in wrappedFilterExpressions)
                                    {
                                        TextOutput.Instance.WriteLine(expression);
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // This reuses the clear-failure message text for a failed filter
                                // search.
                                string message = string.Format(Resources.Program_FailedToClearMessage, e.Message);
                                TextOutput.Instance.WriteLine(message);
                                success = false;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
                TextOutput.Instance.WriteLine(Resources.Program_FailedToConnect, builder.DataSource, builder.InitialCatalog, e.Message);
                success = false;
            }

            return success;
        }
        
        /// <summary>
        /// Gets the default path for log files.
        /// </summary>
        /// <returns>
        /// Returns the default path for the log files.
        /// </returns>
        private static string GetLogFileOutputLocation()
        {
            Version versionNumber = Assembly.GetExecutingAssembly().GetName().Version;
            // A three-part version such as 1.2.3 names the per-version log folder.
            string runningVersion = versionNumber.ToString(3);

            string logFilePath;
            try
            {
                string myDocsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                logFilePath = Path.Combine(Path.Combine(myDocsFolder, _applicationFolderName), runningVersion);

                if (!Directory.Exists(logFilePath))
                {
                    Directory.CreateDirectory(logFilePath);
                }
            }
            catch
            {
                string myDocsFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                logFilePath = Path.Combine(Path.Combine(myDocsFolder, _applicationFolderName), runningVersion);
            }

            return logFilePath;
        }

        /// <summary>
        /// Perform the find non-reporting associations prior to report DB path and body cleaning.
        /// </summary>
        /// <param name="connectionString">The connection string to the database.</param>
        /// <param name="associations">The list of named tables with associated non-reporting tables.</param>
        /// <returns>
        /// Returns a value which indicates whether the query executed successfully.
        /// </returns>
        private static bool DoFindNonReportingAssociations(string connectionString, out List<string> associations)
        {
            // Stays null when the connection fails, so callers must check for null as well as for
            // an empty list.
            associations = null;
            bool success = true;
            try
            {
                using (SapphireDatabase database = new SapphireDatabase(connectionString))
                {
                    // Connect to the database
                    if (database.Connect())
                    {
                        using (DbPackageManager manager = new DbPackageManager(database))
                        {
                            try
                            {
                                // Links are checked against the same table list that the clean
                                // action clears.
                                associations = manager.FindNonReportingAssociations(_reportingTables);
                            }
                            catch (Exception e)
                            {
                                string message = string.Format(Resources.Program_FailedToPerformAssociationCheck, e.Message);
                                TextOutput.Instance.WriteLine(message);
                                success = false;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
                TextOutput.Instance.WriteLine(Resources.Program_FailedToConnect, builder.DataSource, builder.InitialCatalog, e.Message);
                success = false;
            }

            return success;
        }

        /// <summary>
        /// The default log file name.
        /// </summary>
        private const string ReportingDatabaseToolLogFile = "ReportingDatabaseTool.log";

        /// <summary>
        /// The folder name used beneath the documents folder for log files.
        /// </summary>
        private const string _applicationFolderName = "LormeNix";

        /// <summary>
        /// These are the tables that the clean action empties and the link check treats as report
        /// tables. Bracketed names carry their own schema, and ReportingUnitSets appears twice.
        /// </summary>
        private static readonly string[] _reportingTables = new string[] { "OutputContexts", "OutputDeliveryDefinitions",
            "OutputLogicalPrinters", "OutputLogicalPrograms", "OutputParamValues", "OutputPrinterMappings", "OutputProgramMappings",
            "OutputReports", "OutputSchemeCategories", "OutputSchemeCatRelations", "OutputSchemes", "OutputTasks",
            "ReportDefinitionCategories", "ReportDefinitionCatRelations", "ReportDefinitions", "ReportingLanguages", 
            "ReportingUnitSets", "ReportingOutputTaskGalleries", "ReportingRequiredPageSizes", "ReportingUnitSets",
            "ReportParamDefinitions", "ReportTranslations", "SharedImageCategories", "SharedImages", "ReportingSettings",
            //Report Builder
            "[ReportMgmt].[ReportBlocks]", "[ReportMgmt].[ReportBlockCategories]", "[ReportMgmt].[ReportBlockCategoryReportBlocks]",
            // Style and CRI object profile
            ReportingConstants.StyleObjectProfile.TableName, ReportingConstants.CriObjectProfile.TableName };
    }
}
