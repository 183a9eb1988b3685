namespace LormeNix.Common.DataTransferLib
{
    using LormeNix.Common;
    using LormeNix.Common.BusinessManagers.SystemConfiguration;
    using LormeNix.Common.SecurityLogic;
    using LormeNix.Foundation.Core.Collections;
    using LormeNix.Foundation.Core.Exceptions;
    using LormeNix.Foundation.Core.Faults;
    using LormeNix.Foundation.Core.Logging;
    using LormeNix.Foundation.PluginsAPI;
    using LormeNix.Foundation.UI.Controls;
    using LormeNix.Foundation.Utilities;
    using LormeNix.Foundation.Utilities.Exceptions;
    using LormeNix.Infrastructure.DAC;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Infrastructure.InfrastructureAPI;
    using LormeNix.Infrastructure.LogonComponent;
    using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.Infrastructure.ProductInfo;
    using LormeNix.Infrastructure.SecurityFramework.Entity;
    using LormeNix.Infrastructure.SecurityFramework.SecurityLogic;
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Linq;
    using System.Security;
    using System.Text;
    using System.Windows;

    /// <summary>
    /// Utility methods for DataMover UI-less access
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// Status is cached per data context and never evicted, so the version check, the
        /// utility-dataset switch and the data upgrade run at most once per context for the life of
        /// the process. The dictionary has no locking, so concurrent callers could both miss the
        /// cache and the second Add would throw.
        /// </summary>
        private static readonly IDictionary<IDataContext, DBStatus> _testedDataContexts = new Dictionary<IDataContext, DBStatus>();
        /// <summary>
        /// Organizations are cached per data context and never refreshed; organizations created
        /// after the first lookup are not seen by later callers.
        /// </summary>
        private static readonly IDictionary<IDataContext, IEnumerable<IOrganization>> _organizationsMap = new Dictionary<IDataContext, IEnumerable<IOrganization>>();
        private static readonly string _logFileName = "LormeNixEvent.log";

        /// <summary>
        /// Defines the DBStatus as a read-only status of the underlying DB connection
        /// </summary>
        public sealed class DBStatus
        {
            /// <summary>
            /// Returns a value indicating the DB version check status
            /// </summary>
            public DBVersionCheckResult VersionCheckResult { get; internal set; }

            /// <summary>
            /// Returns a value indicating whether the user has successfully logged into the DB
            /// </summary>
            public bool IsLoginSuccessful { get; internal set; }

            /// <summary>
            /// Returns a value indicating whether the user is authorized to use the DB
            /// </summary>
            public bool IsAuthorized { get; internal set; }

            /// <summary>
            /// Returns a value indicating whether authorization against the DB was attempted
            /// </summary>
            public bool WasAuthorizationAttempted { get; internal set; }
        }

        /// <summary>
        /// Checks the configured database supports data transfer and returns a value indicating the result
        /// </summary>
        /// <param name="context">The database context</param>
        /// <returns>The version check status</returns>
        private static DBStatus GetDBStatus(IDataContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            DBStatus status;
            // Only the first call for a context does any work; later calls return the cached
            // status object, which GetDBAuthorization then updates in place.
            if (!_testedDataContexts.TryGetValue(context, out status))
            {
                // This must be called early on a new MRP database before InfrastructureAPI.DBVersionChecker.CheckDBCompatibility(...)
                // is called because otherwise it is possible to throw a DbObjectNotFoundException exception
                if (DACHelper.IsPMUtilityDatabase(context.ConnectionString))
                {
                    LormeNixProductInformation.Instance.Dataset = DatasetType.Utility;
                }

                status = new DBStatus
                {
                    VersionCheckResult = DBVersionChecker.CheckDBCompatibility(context, /*isLogin*/false)
                };

                // The status is cached before the upgrade runs, so if UpgradeData throws, later
                // calls still get the cached Success result and do not retry the upgrade.
                _testedDataContexts.Add(context, status);
                // Data is upgraded only when the version check fully succeeds; any other result
                // leaves the database untouched and is only logged.
                if (status.VersionCheckResult == DBVersionCheckResult.DBVersionCheckSuccessful)
                {
                    SystemInitializer.UpgradeData(context);
                }
                else
                {
                    // DBVersionCheckResult "Mismatch" is okay; the others indicate a serious problem
                    var message = new StringBuilder();
                    message.Append($"DataTransferLib: GetDBVersionCheckResult failed with status {status.VersionCheckResult}" + " for the ");
                    // A provided context is identified by its connection string, which is masked
                    // so that no password reaches the log. Other modes are described by their
                    // resource name only.
                    if (context.Mode == DataContextMode.UseCustom)
                    {
                        message.Append("database connection string [" + MaskConnectionString(context.ConnectionString) + "]");
                    }
                    else
                    {
                        message.Append(DbVersionSettingsManagerBC.GetResourceString(context.Mode) + " database");
                    }
                    SuiteLogger.Instance.WriteWarning(message.ToString());
                }
            }

            return status;
        }

        /// <summary>
        /// Returns the connection string with any password hidden so that it can be logged
        /// </summary>
        /// <param name="connectionString">The connection string</param>
        /// <returns>The connection string without its password</returns>
        private static string MaskConnectionString(string connectionString)
        {
            // An unparseable connection string makes the DbConnectionStringBuilder setter throw
            // ArgumentException. Returning an empty string then keeps the raw text, which may hold
            // a password, out of the log.
            try
            {
                var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
                // The builder matches keys case-insensitively, so "PASSWORD" or "pwd" are masked
                // as well. Other key spellings are left as they are.
                foreach (string key in new[] { "Password", "Pwd" })
                {
                    if (builder.ContainsKey(key))
                    {
                        builder[key] = "*****";
                    }
                }

                // The rebuilt string is normalized by the builder, so it can differ from the input
                // in key case and quoting and is meant for display only.
                return builder.ConnectionString;
            }
            catch (ArgumentException)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Checks the configured database supports data transfer and is compatible versions
        /// </summary>
        /// <param name="context">The database context</param>
        /// <returns>True, if version check was a success</returns>
        public static bool IsDBVersionCheckSuccessful(IDataContext context)
        {
            // The first call for a context also switches the utility dataset and may upgrade data;
            // this method is not a pure query.
            DBStatus status = GetDBStatus(context);
            return status.VersionCheckResult == DBVersionCheckResult.DBVersionCheckSuccessful;
        }

        /// <summary>
        /// Returns a value indicating whether the user is authorized and can use the configured database
        /// </summary>
        /// <param name="context">The database context</param>
        /// <param name="userName">The optional user name (see remarks)</param>
        /// <param name="password">The optional password (see remarks)</param>
        /// <returns>The authorization status</returns>
        /// <remarks>
        /// Both user name and password must be null or both supplied.  If they are null, then authorization
        /// is attempted based on SQL SERVER/Windows integrated security
        /// </remarks>
        public static DBStatus GetDBAuthorization(IDataContext context, string userName, string password)
        {
            bool hasUserName = userName != null;
            bool hasPassword = password != null;
            // One of the two supplied and the other null is rejected. An empty string counts as
            // supplied, so ("", "") attempts a named logon rather than integrated security.
            if (hasUserName != hasPassword)
            {
                throw new ArgumentException("Both user name and password must be null or both supplied", nameof(userName));
            }

            DBStatus status = GetDBStatus(context);
            // Authorization is never attempted on a database that failed the version check; the
            // caller sees IsAuthorized false and IsLoginSuccessful false.
            if (status.VersionCheckResult != DBVersionCheckResult.DBVersionCheckSuccessful)
            {
                return status;
            }

            // Because the status is cached, logon runs the first time, or again only when an
            // integrated-security attempt is made after a failed one. A named-user call after any
            // earlier attempt reuses the cached result and does not check these credentials at
            // all.
            if ((!status.WasAuthorizationAttempted) || ((!status.IsAuthorized) && (!hasUserName)))
            {
                SecureString securePassword = hasPassword ? password.MakeSecureString() : null;
                ISimpleLogonAPI simpleLogonAPI = LogonAPI.CreateInstance(context);
                LogonContext logonContext = new LogonContext
                {
                    UserName = userName,
                    Password = securePassword
                };

                status.IsLoginSuccessful = simpleLogonAPI.LogonToSystem(logonContext);
                // This is marked before the privilege lookup, so a throw there still counts as an
                // attempt with IsAuthorized left false.
                status.WasAuthorizationAttempted = true;
                if (status.IsLoginSuccessful)
                {
                    Privilege privilege = simpleLogonAPI.CurrentUserPrivileges.GetPrivilege(InfrastructureSecurityRegistrar.DataTransferPermissionId);
                    // Both bits of RU (read and update) must be present; read-only access to the
                    // data-transfer permission does not authorize.
                    status.IsAuthorized = (privilege & Privilege.RU) == Privilege.RU;
                }
            }

            return status;
        }

        /// <summary>
        /// Finds an appropriate default target organization for the given replica data by matching the 
        /// supplied target organization list to the supplied replica data organization
        /// </summary>
        /// <param name="replicaData">The data whose owner organization should be used for comparison</param>
        /// <param name="targetOrgs">A list of organizations from which to find the most appropriate one to use</param>
        /// <returns>Null if no appropriate organization could be found</returns>
        public static IOrganization FindDefaultTargetOrg(ReplicaData replicaData, IEnumerable<IOrganization> targetOrgs)
        {
            if (replicaData == null)
            {
                throw new ArgumentNullException(nameof(replicaData));
            }

            if (targetOrgs == null)
            {
                throw new ArgumentNullException(nameof(targetOrgs));
            }

            // With exactly one candidate it is chosen whatever its name. Otherwise the first
            // exact, case-sensitive name match wins; an empty list gives null. The sequence is
            // enumerated twice, so a lazy query would run twice.
            return (targetOrgs.Count() == 1) ? targetOrgs.First() : targetOrgs.FirstOrDefault(org => org.Name == replicaData.Org.Name);
        }

        /// <summary>
        /// Finds the named org in the given database or null if not found
        /// </summary>
        /// <param name="context">The database context</param>
        /// <param name="orgName">The name of the org</param>
        /// <returns>Null if not found</returns>
        public static IOrganization FindOrg(IDataContext context, string orgName)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            if (string.IsNullOrEmpty(orgName))
            {
                throw new ArgumentNullOrEmptyException(nameof(orgName));
            }

            // The name match is exact and case-sensitive, and the first match wins if names
            // repeat.
            return GetOrgs(context).FirstOrDefault(org => org.Name == orgName);
        }

        /// <summary>
        /// Gets the root org in the given database or null if not found
        /// </summary>
        /// <param name="context">The database context</param>
        /// <returns>Null if not found</returns>
        public static IOrganization GetRootOrg(IDataContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            // The root is taken to be the first organization in the cached order; an empty list
            // gives null.
            return GetOrgs(context).FirstOrDefault();
        }

        /// <summary>
        /// Gets the list of organizations in the given database
        /// </summary>
        /// <param name="context">The database context</param>
        /// <returns>The organizations</returns>
        /// <remarks>
        /// The organizations are cached per data context, so subsequent callers will work from the cache
        /// </remarks>
        public static IEnumerable<IOrganization> GetOrgs(IDataContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            IEnumerable<IOrganization> orgs;
            if (!_organizationsMap.TryGetValue(context, out orgs))
            {
                orgs = ManagerBCMapper.Instance.GetManagerBC<ConfigurationBlockComponent.Logic.OrganizationManagerBC, BusinessEntities.BusinessOrganizationConfiguration.Organization>().GetOrganizations(context);
                // The stored sequence is returned as is. If it is lazy, every enumeration queries
                // the database again, even though the lookup call itself is cached.
                _organizationsMap.Add(context, orgs);
            }

            return orgs;
        }

        /// <summary>
        /// Gets the users in the view of the given data context
        /// </summary>
        /// <param name="context">The data context</param>
        /// <param name="ignoreInactives">Whether to consider inactive users</param>
        /// <returns>The users</returns>
        public static IEnumerable<User> GetUsers(IDataContext context, bool ignoreInactives = true)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            IEnumerable<User> users = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>().GetAllUsersInSystem(context);
            if (ignoreInactives)
            {
                users = users.Where(user => user.IsActive);
            }

            // The list is materialized so the inactive filter and the query are not re-run on
            // every enumeration. Unlike organizations, users are never cached, so each call
            // queries the database.
            return users.ToList();
        }

        /// <summary>
        /// Builds a dictionary of block IDs mappings for the specfied organization
        /// </summary>
        /// <param name="replicaData">The data whose organization's costing block ID becomes the key
        /// in the dictionary</param>
        /// <param name="targetOrg">The target organization whose block ID serves as the destination
        /// of the original org's costing block</param>
        /// <returns>A dictionary mapping the original costing block ID to the target organization's
        /// block ID; empty if there is no target organization or no costing block</returns>
        /// <remarks>Currently this utility only realizes the costing block's ID of the specified
        /// original organization to be translated when the data is moved to the target organization</remarks>
        internal static IDictionary<Guid, Guid> BuildBlockTransform(ReplicaData replicaData, IOrganization targetOrg)
        {
            if (replicaData == null)
            {
                throw new ArgumentNullException(nameof(replicaData));
            }

            var blockTransform = new Dictionary<Guid, Guid>();

            // A null target organization yields an empty map, meaning no block IDs are translated.
            if (targetOrg != null)
            {
                // First look in the original org for the costing block; it may not be one so just skip if not
                BlockContainer costingBlock = replicaData.Org.GetBlock(BlockContainer.BlockType.Costing);
                if (costingBlock != null)
                {
                    // Map the original costing block ID to the block ID of the target org
                    blockTransform[costingBlock.Id] = OrgSettingsManagerBC.GetBlockId(targetOrg).Value;
                }
            }

            return blockTransform;
        }

        /// <summary>
        /// Creates a new DataTransferOptions from the supplied arguments
        /// </summary>
        /// <param name="parser">The command line parser</param>
        /// <param name="displayMessage">A reference to a string for a message to be displayed as appropriate</param>
        /// <param name="targetPlugin">A reference to the plugin assembly to use for advanced DataMover</param>
        /// <param name="sourceSecurityUser">A reference to the BC security logic remote user name for the source DB repository</param>
        /// <param name="targetSecurityUser">A reference to the BC security logic remote user name for the target DB repository</param>
        /// <param name="sourceSecurityPassword">A reference to the BC security logic remote password for the source DB repository</param>
        /// <param name="targetSecurityPassword">A reference to the BC security logic remote password for the target DB repository</param>
        /// <returns>The options</returns>
        /// <remarks>
        /// If parsing fails, the displayMessage parameter will be non null. See remarks on Main entry point for more details
        /// </remarks>
        public static DataTransferOptions CreateOptions(CommandLineParser parser, out string displayMessage, out IDataTransferTarget targetPlugin, out string sourceSecurityUser, out string targetSecurityUser, out string sourceSecurityPassword, out string targetSecurityPassword)
        {
            if (parser == null)
            {
                throw new ArgumentNullException(nameof(parser));
            }

            // On return, a null displayMessage means every option was accepted. Any rejection sets
            // it, usually to the help text. The options object is returned either way and is only
            // meaningful when the message is null.
            displayMessage = null;
            targetPlugin = null;

            // Action and import mode are compared in lower case. Option names and user names are
            // passed on as given.
            string actionArg = parser.GetOptionValue("action")?.ToLowerInvariant();
            string fileNameArg = parser.GetOptionValue("file");
            string targetPluginClassPathArg = parser.GetOptionValue("target");

            string specificSourceUserArg = parser.GetOptionValue("fromUser");
            string sourceUserTypeArg = parser.GetOptionValue("fromUsers");
            string specificTargetUserArg = parser.GetOptionValue("toUser");
            string targetUserTypeArg = parser.GetOptionValue("toUsers");
            string importArg = parser.GetOptionValue("importMode")?.ToLowerInvariant();

            bool sourceDefaultDB = parser.IsOptionDefined("fromDefDb");
            bool targetDefaultDB = parser.IsOptionDefined("toDefDb");
            string sourceDBArg = parser.GetOptionValue("sourceDb");
            string targetDBArg = parser.GetOptionValue("targetDb");
            string sourceDBProfile = parser.GetOptionValue("sourceProfile");
            string targetDBProfile = parser.GetOptionValue("targetProfile");

            // Missing security credentials become empty strings, never null. GetDBAuthorization
            // treats ("", "") as both supplied, so a command line without credentials still
            // attempts a named logon with an empty user.
            sourceSecurityUser = parser.GetOptionValue("SUsername") ?? string.Empty;
            targetSecurityUser = parser.GetOptionValue("TUsername") ?? string.Empty;
            sourceSecurityPassword = parser.GetOptionValue("SPassword") ?? string.Empty;
            targetSecurityPassword = parser.GetOptionValue("TPassword") ?? string.Empty;

            string fromOrg = parser.GetOptionValue("fromOrg");
            string toOrg = parser.GetOptionValue("toOrg");

            string encryptionPasswordArg = parser.GetOptionValue("encryptPassword");

            bool noAutoSelect = parser.IsOptionDefined("noAutoSelect");

            DataTransferOptions options = new DataTransferOptions
            {
                FileName = fileNameArg,
                EncryptionPassword = encryptionPasswordArg
            };
            // noAutoSelect starts the filter with nothing selected instead of everything.
            if (noAutoSelect)
            {
                options.DataFilter.SetFilterSelectAll(false);
            }

            options.SourceContextInfo.OrgName = fromOrg;
            options.TargetContextInfo.OrgName = toOrg;

            DataTransferOptions.UserTarget sourceUsers = options.SourceContextInfo.UserTarget;
            DataTransferOptions.UserTarget targetUsers = options.TargetContextInfo.UserTarget;

            // With no action given, DoAction keeps the default from DataTransferOptions. An
            // unknown action produces help text and skips every later check, because each stage
            // runs only while displayMessage is still null.
            if (actionArg != null)
            {
                if (actionArg == "transfer")
                {
                    options.DoAction = DataTransferOptions.Action.Transfer;
                }
                else if (actionArg == "export")
                {
                    options.DoAction = DataTransferOptions.Action.ExportToFile;
                }
                else if (actionArg == "import")
                {
                    options.DoAction = DataTransferOptions.Action.ImportFromFile;
                }
                else
                {
                    displayMessage = Properties.Resources.HelpMessage;
                }
            }

            if (displayMessage == null)
            {
                // Ensure that all provided database options are compatible and correct
                if (HasConflictingDbOptions(sourceDefaultDB, sourceDBArg, sourceDBProfile) || HasConflictingDbOptions(targetDefaultDB, targetDBArg, targetDBProfile))
                {
                    displayMessage = Properties.Resources.HelpMessage;
                }
                else
                {
                    // The default flag is applied before the label and profile. The conflict check
                    // above guarantees at most one of the three sets the context for each side.
                    ParseIsDefaultDatabase(options.SourceContextInfo, sourceDefaultDB);
                    ParseIsDefaultDatabase(options.TargetContextInfo, targetDefaultDB);
                    // The || short-circuits, so after the first invalid value the remaining
                    // parsers do not run; the options may then be partly filled.
                    if (!ParseDBOption(options.SourceContextInfo, sourceDBArg) || !ParseDBOption(options.TargetContextInfo, targetDBArg) ||
                       !ParseDBProfile(options.SourceContextInfo, sourceDBProfile) || !ParseDBProfile(options.TargetContextInfo, targetDBProfile))
                    {
                        displayMessage = Properties.Resources.HelpMessage;
                    }
                }
            }

            if (displayMessage == null)
            {
                // A little validation of the source and target user options
                if (!ParseUserOptions(specificSourceUserArg, sourceUserTypeArg, sourceUsers) ||
                   !ParseUserOptions(specificTargetUserArg, targetUserTypeArg, targetUsers) ||
                   ((sourceUsers.Type == DataTransferOptions.UserTargetType.AllUsers) &&
                    (targetUsers.Type != default(DataTransferOptions.UserTargetType)) && (targetUsers.Type != DataTransferOptions.UserTargetType.None)))
                {
                    displayMessage = Properties.Resources.HelpMessage;
                }
            }

            if ((displayMessage == null) && (importArg != null))
            {
                // Import mode values must be exactly append, overwrite or replace after lowering;
                // anything else gives help text. When it is absent, the mode stays NotSet here
                // and ProcessCommandLineArgs turns it into Overwrite.
                if (importArg == "append")
                {
                    options.ImportMode = ImportMode.Append;
                }
                else if (importArg == "overwrite")
                {
                    options.ImportMode = ImportMode.Overwrite;
                }
                else if (importArg == "replace")
                {
                    options.ImportMode = ImportMode.Replace;
                }
                else
                {
                    displayMessage = Properties.Resources.HelpMessage;
                }
            }

            if ((displayMessage == null) && (targetPluginClassPathArg != null))
            {
                // We must have some target callback called "LormeNix.DataTransfer.Plugin.<Name>.*" DLL to use the target plugin mechanism
                string targetPluginClassPath = "LormeNix.DataTransfer.Plugin." + targetPluginClassPathArg + ".*";
                targetPlugin = PluginsManager.GetPluginsFromAssembly<IDataTransferTarget>(targetPluginClassPath).FirstOrDefault();
                if (targetPlugin == null)
                {
                    // Only a missing plugin gives a specific message rather than the help text.
                    displayMessage = string.Format(Properties.Resources.TargetPluginNotFound, targetPluginClassPath);
                }
            }

            return options;
        }

        /// <summary>
        /// Processes the command line arguments. See remarks on Main for how command line arguments are
        /// handled for documentation. Any error messages encountered during any stage of this method are returned
        /// </summary>
        /// <param name="args">The command line arguments</param>
        /// <returns>May return a null or empty string on success, otherwise any error encountered</returns>
        public static string ProcessCommandLineArgs(string[] args)
        {
            if (args == null)
            {
                throw new ArgumentNullException(nameof(args));
            }

            CommandLineParser parser = new CommandLineParser(args);
            DataTransferOptions options = CreateOptions(parser, out string displayMessage, out IDataTransferTarget targetPlugin,
                                                        out string sourceSecurityUser, out string targetSecurityUser,
                                                        out string sourceSecurityPassword, out string targetSecurityPassword);
            // Parsing errors are returned as they are, and no database is touched.
            if (displayMessage == null)
            {
                if (targetPlugin == null)
                {
                    // Null plugin is expected and is okay depending on the action(s) to be performed which may or may not involve
                    // targets; DefaultDataTransferTarget does the heavy lifting WRT user data filtering
                    targetPlugin = new DefaultDataTransferTarget(options.SourceContextInfo.UserTarget, options.TargetContextInfo.UserTarget);
                }

                try
                {
                    // Plugins run Initialize before the import-mode default is applied, so they
                    // see NotSet when no mode was given and may set their own.
                    targetPlugin.Initialize(options, parser);
                    if (options.ImportMode == ImportMode.NotSet)
                    {
                        // NotSet is replaced only after Initialize, so a mode chosen by the
                        // plugin is kept.
                        options.ImportMode = ImportMode.Overwrite; // the presentation layer will default to Overwrite in this case
                    }

                    // If the options defines full data filtering (simplified==false) use the per-database authorization info, etc; otherwise, we are doing
                    // simplified extraction from the default DB and source-import into default DB - don't worry about such things as authorization, etc
                    if (!options.DataFilter.IsSimplified)
                    {
                        // Components are discovered only for full filtering. The simplified path
                        // goes to the replicator without discovery, authorization or organization
                        // lookup.
                        SystemInitializer.DiscoverAndInitializeComponents();

                       // The status starts authorized so that an action that skips a side does not
                       // fail that side's check. Import skips the source, export skips the target.
                       DBStatus status = new DBStatus { IsAuthorized = true };
                       if ((options.DoAction == DataTransferOptions.Action.ExportToFile) || (options.DoAction == DataTransferOptions.Action.Transfer))
                       {
                            status = GetDBAuthorization(options.SourceContextInfo.DataContext, sourceSecurityUser, sourceSecurityPassword);
                       }

                       // The target is checked only if the source passed, so a failure always
                       // reports the first side that failed.
                       if (status.IsAuthorized)
                       {
                           if ((options.DoAction == DataTransferOptions.Action.ImportFromFile) || (options.DoAction == DataTransferOptions.Action.Transfer))
                           {
                               status = GetDBAuthorization(options.TargetContextInfo.DataContext, targetSecurityUser, targetSecurityPassword);
                           }
                       }

                       if (!status.IsAuthorized)
                       {
                           // A failed logon reports an invalid login. A logon that worked but
                           // lacked ReadWrite transfer permission reports not authorized.
                           throw new ClientInputException(status.IsLoginSuccessful ? Properties.Resources.NotAuthorized : Properties.Resources.InvalidLogin);
                       }

                       // Now we can get the org information for each context
                       ParseOrg(options.SourceContextInfo.OrgName, options.SourceContextInfo);
                       // Organizations are resolved only after both sides are authorized, because
                       // the lookup reads each database.
                       ParseOrg(options.TargetContextInfo.OrgName, options.TargetContextInfo);
                   }

                    // Telemetry is tracked only when every check above has passed, just before the
                    // data is moved.
                    TelemetryHelper.TrackEvent(options, /*isCommandLine*/true);

                    // We are all set to rock and roll
                    DataReplicator replicator = new DataReplicator();
                    replicator.MoveData(options, targetPlugin);
                }
                catch (InvalidArgumentsException )
                {
                    // Argument errors raised by the plugin or the replicator show the help text
                    // and are not logged.
                    displayMessage = Properties.Resources.HelpMessage;
                }
                catch (ClientInputException ex)
                {
                    // Client input errors are expected user mistakes; only their message is shown
                    // and nothing is logged.
                    displayMessage = ex.Message;
                }
                catch (Exception ex)
                {
                    // Every other failure is logged in full, but the caller receives only the
                    // top-level message.
                    string exceptionDescription = ExceptionHelper.GetExceptionDescription(ex);
                    SuiteLogger.Instance.WriteError(exceptionDescription);
                    displayMessage = ex.Message;
                }
            }

            return displayMessage;
        }

        /// <summary>
        /// Tells whether a command line argument indicates the progress dialog should be shown
        /// </summary>
        /// <param name="args">The command line arguments</param>
        /// <param name="progressAction">Receives the progress action of Transferring, Exporting or Importing, depending on
        /// the args, if any specific action was specified else "Processing"</param>
        /// <param name="argError">Receives an error message in the event a conflicting combination of arguments was
        /// specified</param>
        public static bool CanShowCommandLineProgressDialog(string[] args, out string progressAction, out string argError)
        {
            if (args == null)
            {
                throw new ArgumentNullException(nameof(args));
            }

            bool showProgress = false;
            // The progress label stays the generic Processing unless progress is shown and the
            // action is recognized.
            progressAction = Properties.Resources.ProgressDialog_Processing;
            argError = null;
            CommandLineParser parser = new CommandLineParser(args);
            string progressArg = parser.GetOptionValue("progress")?.ToLowerInvariant();
            string actionArg = parser.GetOptionValue("action")?.ToLowerInvariant();

            if (progressArg != null)
            {
                // Only yes or no are accepted, in any case; any other value sets argError, and the
                // progress window is not shown.
                if (progressArg == "yes")
                {
                    showProgress = true;
                }
                else if (progressArg != "no")
                {
                    argError = Properties.Resources.HelpMessage;
                }
            }

            // The action can determine the progress dialog to be shown
            if (showProgress && (actionArg != null))
            {
                // An unknown action does not raise an error here; the label simply stays
                // Processing, and CreateOptions reports the bad action.
                if (actionArg == "transfer")
                {
                    progressAction = Properties.Resources.ProgressDialog_Transferring;
                }
                else if (actionArg == "export")
                {
                    progressAction = Properties.Resources.ProgressDialog_Exporting;
                }
                else if (actionArg == "import")
                {
                    progressAction = Properties.Resources.ProgressDialog_Importing;
                }
            }

            return showProgress;
        }

        /// <summary>
        /// Tells whether the given collection of organizations define a tree of a single facility with no blocks
        /// </summary>
        /// <param name="organizations">The list of organizations to test</param>
        /// <returns>True if a virtual single facility is defined, otherwise false</returns>
        public static bool IsVirtualSingleFacility(IEnumerable<IOrganization> organizations)
        {
            if (organizations == null)
            {
                throw new ArgumentNullException(nameof(organizations));
            }

            // Zero facilities also count as a single facility, so an empty list returns true.
            int facilityCount = organizations.Count(org => org.IsFacility);

            // Skip the 1st org (root) org as it can have blocks that don't count here
            int blockCount = organizations.Skip(1).Sum(org => org.Blocks.Count);

            return (facilityCount <= 1) && (blockCount == 0);
        }

        /// <summary>
        /// Logs and displays the exception to the user 
        /// </summary>
        /// <param name="ex">The exception</param>
        public static void LogAndDisplayException(Exception ex)
        {
            // Only a ClientInputException directly inside an AggregateException is unwrapped.
            // Aggregates with other or deeper inner exceptions are logged as they are.
            if ((ex is AggregateException) && (ex.InnerException is ClientInputException))
            {
                ex = ex.InnerException;
            }

            // User input errors are shown without logging and without the log-file link.
            if (ex is ClientInputException)
            {
                MessageBoxEx.ShowErrorMessage(ex.Message, owner: null);
                return;
            }

            string exceptionDescription = ExceptionHelper.GetExceptionDescription(ex);
            SuiteLogger.Instance.WriteError(exceptionDescription);

            string message = string.Format(Properties.Resources.UnhandledExceptionMsg, ex.Message);
            // The dialog's help button points at this log file in the logger's folder; the name is
            // fixed here, not read from the logger.
            string helpLinkFileName = SuiteLogger.Instance.LogFolder + "\\" + _logFileName;
            MessageBoxEx.ShowErrorMessage(message, MessageBoxEx.MessageBoxExButton.OK, Properties.Resources.ViewLogDetails, helpLinkFileName);
        }

        /// <summary>
        /// Logs and displays one or more providers' error messages to the user 
        /// </summary>
        /// <param name="providerErrors">The provider errors</param>
        public static void LogAndDisplayProviderErrors(IEnumerable<ProviderError> providerErrors)
        {
            // A null providerErrors throws ArgumentNullException from Any(); an empty sequence
            // shows nothing. The sequence is enumerated twice, so it should not be a single-use
            // query.
            if (!providerErrors.Any())
            {
                return;
            }

            StringBuilder builder = new StringBuilder();
            string sentence = "One or more errors occurred.";
            builder.AppendLine(sentence);
            foreach (ProviderError providerError in providerErrors)
            {
                builder.AppendLine(
                    $"The '{providerError.ProviderName}' DataMover provider whose Id is '{providerError.ProviderId}'" +
                    " encountered the following error " + providerError.ErrorMessage + ".");
            }

            // The log gets the sentence in question, plus the detailed error messages
            string message = builder.ToString();
            // Per-provider details are logged only; the dialog shows the summary sentence with a
            // link to the log.
            SuiteLogger.Instance.WriteError(message);

            // And the user is shown only the sentence, with a link to the log
            sentence = string.Format(Properties.Resources.UnhandledExceptionMsg, sentence);
            string helpLinkFileName = SuiteLogger.Instance.LogFolder + "\\" + _logFileName;
            MessageBoxEx.ShowErrorMessage(sentence, MessageBoxEx.MessageBoxExButton.OK, Properties.Resources.ViewLogDetails, helpLinkFileName);
        }

        /// <summary>
        /// Creates a new application exception for the given provider, setting the interior exception on it
        /// </summary>
        /// <param name="cause">The cause of the exception such as the inner exception</param>
        /// <param name="provider">The provider that the exception occurred on</param>
        /// <returns>An exception object</returns>
        internal static Exception CreateProviderException(Exception cause, IDataTransferProvider provider)
        {
            // The cause is kept as InnerException, so the provider's original stack trace survives
            // when the description is logged. A null provider throws NullReferenceException here.
            return new ApplicationException($"The '{provider.ProviderName}' DataMover provider whose Id is '{provider.ProviderId}' threw an exception", cause);
        }

        /// <summary>
        /// Parses and assigns the supplied org name to the appropriate dataContextInfo in options
        /// </summary>
        /// <param name="orgName">The org name</param>
        /// <param name="dataContextInfo">The data context info in which to assign the result</param>
        private static void ParseOrg(string orgName, DataTransferOptions.DataContextInfo dataContextInfo)
        {
            // An empty or null name leaves Organization unset rather than failing; only a name
            // that is given but not found is an error.
            if (!string.IsNullOrEmpty(orgName))
            {
                dataContextInfo.Organization = FindOrg(dataContextInfo.DataContext, orgName);
                if (dataContextInfo.Organization == null)
                {
                    // This is thrown as ClientInputException, so the command line reports the
                    // message without logging it.
                    throw new ClientInputException("The given organization name '" + orgName + "' was not found");
                }
            }
        }

        /// <summary>
        /// Parses specific user and target user type command line arguments
        /// </summary>
        /// <param name="specificUser">The specific user, if any was supplied</param>
        /// <param name="targetType">The target type, if any was supplied</param>
        /// <param name="target">Receives the user target filter if the arguments are valid</param>
        /// <returns>True if the arguments are valid</returns>
        private static bool ParseUserOptions(string specificUser, string targetType, DataTransferOptions.UserTarget target)
        {
            // Supplying both a specific user and a type is invalid. Giving neither is valid and
            // leaves the target type unchanged.
            bool valid = string.IsNullOrEmpty(specificUser) || string.IsNullOrEmpty(targetType);
            if (valid)
            {
                // An empty but non-null type reaches the lowered comparison and is rejected as an
                // unknown value.
                if (targetType != null)
                {
                    targetType = targetType.ToLowerInvariant();
                    if (targetType == "none")
                    {
                        target.Type = DataTransferOptions.UserTargetType.None;
                    }
                    else if (targetType == "all")
                    {
                        target.Type = DataTransferOptions.UserTargetType.AllUsers;
                    }
                    else if (targetType == "default")
                    {
                        target.Type = DataTransferOptions.UserTargetType.DefaultUser;
                    }
                    else
                    {
                        valid = false;
                    }
                }
                else if (!string.IsNullOrEmpty(specificUser))
                {
                    target.Type = DataTransferOptions.UserTargetType.OneSpecific;
                    target.SpecificUser = specificUser;
                }
            }

            return valid;
        }

        /// <summary>
        /// Parses command line arguments defining the source and target database to be used
        /// </summary>
        /// <param name="dataContextInfo">The data contextInfo in which to store the result, if valid</param>
        /// <param name="dbLabel">The database label, if any, as read from the command line</param>
        /// <returns>True if the arguments are valid</returns>
        private static bool ParseDBOption(DataTransferOptions.DataContextInfo dataContextInfo, string dbLabel)
        {
            bool valid = true;
            if (!string.IsNullOrEmpty(dbLabel))
            {
                ConfiguredDatabase db = null;
                // Labels are matched case-insensitively and only primary or secondary are
                // accepted. An empty label counts as not given.
                if (string.Equals("primary", dbLabel, StringComparison.InvariantCultureIgnoreCase))
                {
                    db = ConfiguredDatabases.Primary;
                }
                else if (string.Equals("secondary", dbLabel, StringComparison.InvariantCultureIgnoreCase))
                {
                    db = ConfiguredDatabases.Secondary;
                }
                else
                {
                    valid = false;
                }

                if (db != null)
                {
                    dataContextInfo.SetContext(db.DataContext);
                }
            }

            return valid;
        }

        /// <summary>
        /// Parses command line arguments against a configured database
        /// </summary>
        /// <param name="dataContextInfo">The data contextInfo in which to store the result, if valid</param>
        /// <param name="dbProfile">The database profile to search, if any, as read from the command line</param>
        /// <returns>True if the arguments are valid</returns>
        private static bool ParseDBProfile(DataTransferOptions.DataContextInfo dataContextInfo, string dbProfile)
        {
            bool valid = true;
            if (!string.IsNullOrEmpty(dbProfile))
            {
                // Profile names are matched exactly and case-sensitively; the first profile with
                // that name wins.
                ConfiguredDatabase database = ConfiguredDatabases.AllDatabases.FirstOrDefault(db => db.ProfileName == dbProfile);
                if (database == null)
                {
                    valid = false;
                }
                else
                {
                    dataContextInfo.SetContext(database.DataContext);
                }
            }

            return valid;
        }

        /// <summary>
        /// The default database is the primary configured database, the same one label "primary"
        /// selects.
        /// </summary>
        private static void ParseIsDefaultDatabase(DataTransferOptions.DataContextInfo dataContextInfo, bool isDefaultDatabase)
        {
            if (isDefaultDatabase)
            {
                dataContextInfo.SetContext(ConfiguredDatabases.Primary.DataContext);
            }
        }

        /// <summary>
        /// Tells whether the supplied arguments for source or target specify more than one method of database selection
        /// </summary>
        /// <param name="isDefaultDatabase">Whether the default database was requested on the command line</param>
        /// <param name="dbLabel">The database label, if any, as read from the command line</param>
        /// <param name="dbProfile">The database profile to search, if any, as read from the command line</param>
        /// <returns>True if there are conflicting options specified</returns>
        private static bool HasConflictingDbOptions(bool isDefaultDatabase, string dbLabel, string dbProfile)
        {
            // The three ways of selecting a database are counted, and more than one is a conflict.
            // For example, the default flag plus a profile gives 2; an empty label or profile
            // counts as not given.
            int declaredCount = isDefaultDatabase ? 1 : 0;
            if (!string.IsNullOrEmpty(dbLabel))
            {
                ++declaredCount;
            }

            if (!string.IsNullOrEmpty(dbProfile))
            {
                ++declaredCount;
            }

            return declaredCount > 1;
        }

        /// <summary>
        /// The data transfer target used when no plugin was specified; it filters the user data according to
        /// the source and target user options
        /// </summary>
        private class DefaultDataTransferTarget : BaseDataTransferTarget
        {
            private readonly DataTransferOptions.UserTarget _fromUser;
            private readonly DataTransferOptions.UserTarget _toUser;

            /// <summary>
            /// Creates a new instance
            /// </summary>
            /// <param name="fromUser">The source user target</param>
            /// <param name="toUser">The target user target</param>
            public DefaultDataTransferTarget(DataTransferOptions.UserTarget fromUser, DataTransferOptions.UserTarget toUser)
            {
                _fromUser = fromUser;
                _toUser = toUser;
            }

            public override void Initialize(DataTransferOptions options, CommandLineParser parser)
            {
                // Source users are filtered only when data is read from a database; import reads
                // users from the file in OnBeforeProcessing instead.
                if ((options.DoAction != DataTransferOptions.Action.ExportToFile) && (options.DoAction != DataTransferOptions.Action.Transfer))
                {
                    return;
                }

                IEnumerable<User> users = GetDesiredUsers(_fromUser, options.SourceContextInfo.DataContext);
                List<PerUserFilter> userFilters = new List<PerUserFilter>();
                foreach (User user in users)
                {
                    // The null entry that FilterOut adds for the default user becomes Guid.Empty,
                    // which stands for the default user in the filter.
                    PerUserFilter userFilter = new PerUserFilter { UserId = user?.UserId ?? Guid.Empty };
                    userFilters.Add(userFilter);
                }

                options.DataFilter.UserFilters = userFilters;
            }

            public override void OnBeforeProcessing(DataTransferOptions options, ReplicaData data)
            {
                // Target users are resolved only when data is written to a database. Export
                // returns at once.
                if ((options.DoAction != DataTransferOptions.Action.Transfer) && (options.DoAction != DataTransferOptions.Action.ImportFromFile))
                {
                    return;
                }

                // Target users are looked up in the target database before the file's users are
                // filtered.
                options.ToUsers = GetDesiredUsers(_toUser, options.TargetContextInfo.DataContext);
                if (options.DoAction == DataTransferOptions.Action.ImportFromFile)
                {
                    // File users are matched on the domain-qualified name, while database users
                    // are matched on QualifiedUserName.
                    IEnumerable<UserContainer> users = FilterOut(_fromUser, data.Users, item => item.DomainQualifiedName);
                    List<PerUserFilter> userFilters = new List<PerUserFilter>();
                    foreach (UserContainer user in users)
                    {
                        PerUserFilter userFilter = new PerUserFilter { UserId = user?.Id ?? Guid.Empty };
                        userFilters.Add(userFilter);
                    }

                    options.DataFilter.UserFilters = userFilters;
                }
            }

            /// <summary>
            /// Keeps the users matching the given user target; a default (null) entry is added when the default user is wanted
            /// </summary>
            private IEnumerable<T> FilterOut<T>(DataTransferOptions.UserTarget userTarget, IEnumerable<T> usersToFilter, Func<T, string> extractUserName)
            {
                // The flags are tested with HasFlag, so a type that combines values applies each
                // of them. None sets no flag and yields an empty result.
                bool allUsers = userTarget.Type.HasFlag(DataTransferOptions.UserTargetType.AllUsers);
                bool oneSpecific = userTarget.Type.HasFlag(DataTransferOptions.UserTargetType.OneSpecific);
                bool defaultUser = userTarget.Type.HasFlag(DataTransferOptions.UserTargetType.DefaultUser);
                List<T> result = new List<T>();
                foreach (T user in usersToFilter)
                {
                    string userName = extractUserName(user);
                    // Users without a name never match, even when all users are requested.
                    if (userName != null)
                    {
                        string specificUser = userTarget.SpecificUser;
                        // A specific user is matched case-insensitively, and every user with a
                        // matching name is kept, not just the first.
                        if (allUsers || (oneSpecific && string.Equals(specificUser, userName, StringComparison.OrdinalIgnoreCase)))
                        {
                            result.Add(user);
                        }
                    }
                }

                // A specific user that is not found only logs a warning; processing continues with
                // no user data rather than failing.
                if (oneSpecific && (result.Count == 0))
                {
                    SuiteLogger.Instance.WriteWarning("DataMover - user name '" + userTarget.SpecificUser + "' was not found in the data; skipping processing of user data");
                }

                if (defaultUser)
                {
                    // default(T) is null for the reference types used here, standing for the
                    // default user. Callers must allow a null element in the result.
                    result.Add(default(T));
                }

                return result;
            }

            /// <summary>
            /// Gets the users of the given database that match the given user target
            /// </summary>
            private IEnumerable<User> GetDesiredUsers(DataTransferOptions.UserTarget userTarget, IDataContext context)
            {
                bool allUsers = userTarget.Type.HasFlag(DataTransferOptions.UserTargetType.AllUsers);
                bool oneSpecific = userTarget.Type.HasFlag(DataTransferOptions.UserTargetType.OneSpecific);
                // The database is queried only for the all-users or specific-user targets, and
                // inactive users are always skipped. A default-only target gives just the null
                // entry without a query.
                IEnumerable<User> users = (allUsers | oneSpecific) ? Utilities.GetUsers(context, true) : Enumerable.Empty<User>();
                return FilterOut(userTarget, users, item => item.QualifiedUserName);
            }
        }
    }
}
