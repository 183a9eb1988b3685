/*
 * Copies configuration data between databases, or between a database and an XML file written or
 * read with a password: an organization's costing block (materials, schemesets, settings),
 * per-user and system settings, and data owned by pluggable providers. MoveData drives each run.
 * It builds a ReplicaData either from the file or from the source through GetRootData, GetOrgData,
 * GetUserData and GetSystemData, lets an optional target inspect it, and prunes it with
 * FilterSelectedData. For source runs it then loads provider blobs and imports or exports the
 * result. FilterSelectedData first grows the caller's DataFilter in place to a fixed point through
 * AutoSelectDependencies, so that the filter is shared, mutated state across these steps. Import
 * checks version and dataset compatibility, then writes system, organization and user data,
 * ordering provider imports by declared dependencies and clearing the shared ImportMap when it
 * finishes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;

using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Materials.DataTransfer;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Common.DataTransferLib.BuiltInProviders;

using Resources = LormeNix.Common.DataTransferLib.Properties.Resources;

namespace LormeNix.Common.DataTransferLib
{
    /// <summary>
    /// Has no instance fields, so all state a call depends on travels in its arguments or lives in
    /// the shared singletons it reaches (DataTransferProviders.Instance, the settings and scheme
    /// transporters, ImportMap.Instance).
    /// </summary>
    public sealed class DataReplicator
    {
        /// <summary>
        /// Runs one pass when target is null. With a target, it repeats whole passes for as long as
        /// target.HasNext returns true, restoring the saved context and filter settings between
        /// passes. The ReplicaData returned is the one from the last pass only; earlier passes'
        /// data is discarded.
        /// </summary>
        public ReplicaData MoveData(DataTransferOptions options, IDataTransferTarget target = null)
        {
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            // Reassigned on every pass, so after the loop it holds only the final pass's result.
            ReplicaData data;
            bool processNextComparison;
            do
            {
                // check new options to make sure all needed information is provided
                // (and incompatible data has not become selected because of lingering filter settings)
                if (!options.IsValid)
                {
                    throw new InvalidArgumentsException(Resources.InvalidOptions);
                }

                // save these settings which may change during iteration
                IDataContext saveSourceDataContext = options.SourceContextInfo.DataContext;
                IDataContext saveTargetDataContext = options.TargetContextInfo.DataContext;
                IOrganization saveTargetOrg = options.TargetContextInfo.Organization;
                // ExportOptionIds is saved because it is nulled just below for every action except
                // ExportToFile, and a later comparison pass needs the caller's value back.
                IEnumerable<Guid> saveEnd = options.DataFilter.ExportOptionIds;

                // export to file never transfers data from a provider export,
                // but they need a provider's export ids to achieve the transfer.
                if (options.DoAction != DataTransferOptions.Action.ExportToFile)
                {
                    // For Transfer this makes LoadProviderData below receive null export option
                    // ids. ExportToFile keeps the caller's ids, which reach each provider through
                    // SetupProvider.
                    options.DataFilter.ExportOptionIds = null;
                }

                // The file branch never calls LoadProviderData, because the blobs were serialized
                // into the file. It still runs FilterSelectedData, so a file can be imported
                // partially.
                if (options.DoAction == DataTransferOptions.Action.ImportFromFile)
                {
                    // read data
                    data = Deserialize(options.FileName, options.EncryptionPassword);

                    // provide data to the comparer
                    if (target != null)
                    {
                        // Receives the complete, unfiltered data along with the options whose
                        // DataFilter is applied on the next line.
                        target.OnBeforeProcessing(options, data);
                    }

                    // filter out data that was not selected
                    FilterSelectedData(data, options.DataFilter, options.DoAction);

                    // perform the data transfer
                    DoImport(options, data);
                }
                else
                {
                    // get chunks of data:
                    // (ensure at least new root data)
                    data = GetRootData(options.SourceContextInfo.DataContext);

                    // gather data for the source org as needed
                    IOrganization orgToUse = null;
                    // When no org filters are included, orgToUse stays null, so LoadProviderData
                    // below skips organization provider blobs entirely.
                    if (options.DataFilter.IncludeAnyOrgFilters)
                    {
                        orgToUse = options.SourceContextInfo.Organization;
                        if (orgToUse == null)
                        {
                            // A missing source organization falls back to the root organization of
                            // the source context rather than failing.
                            orgToUse = Utilities.GetRootOrg(options.SourceContextInfo.DataContext);
                        }
                        GetOrgData(options, orgToUse, data);
                    }

                    // gather data for any source users as needed
                    if (options.DataFilter.IncludeAnyUserFilters)
                    {
                        // Fills data.Users in place; GetUserData clears the list before adding
                        // containers.
                        GetUserData(options, data.Users);
                    }

                    // gather data for the system as needed
                    GetSystemData(options, data.Sys);

                    // provide data to the comparer
                    if (target != null)
                    {
                        target.OnBeforeProcessing(options, data);
                    }

                    // filter out data that was not selected
                    FilterSelectedData(data, options.DataFilter, options.DoAction);

                    // load provider data for export operations (that remain after filtering)
                    LoadProviderData(data, options.SourceContextInfo.DataContext, orgToUse, options.DataFilter.ExportOptionIds);

                    // do the data transfer
                    if (options.DoAction == DataTransferOptions.Action.Transfer)
                    {
                        // perform the transfer (if there are target resources)
                        if (options.TargetContextInfo.IsApplicable)
                        {
                            // DoImport picks the target organization: it uses the configured one,
                            // or asks Import to find a match when none is set.
                            DoImport(options, data);
                        }
                        else
                        {
                            // avoid certain scenarios from producing infinitely-recursive messes
                            data.ClearNonPersistedData();
                        }
                    }
                    else
                    {
                        // write data to the file path
                        Export(data, options.FileName, options.EncryptionPassword);
                    }
                }

                // With no target there is nothing to ask for a further pass, so the loop ends
                // after one iteration.
                if (target == null)
                {
                    processNextComparison = false;
                }
                else
                {
                    // restore these settings which may have changed during the operations
                    options.SourceContextInfo.DataContext = saveSourceDataContext;
                    // Restoring happens before HasNext, so the target sees the same starting
                    // settings for each pass. ExportOptionIds is reassigned after Reset, so the
                    // saved value stands whatever Reset does to the filter.
                    options.TargetContextInfo.DataContext = saveTargetDataContext;
                    options.TargetContextInfo.Organization = saveTargetOrg;
                    options.DataFilter.Reset();
                    options.DataFilter.ExportOptionIds = saveEnd;

                    // see if the comparer wants a new transfer setup to run next
                    processNextComparison = target.HasNext(options);
                }
            } while (processNextComparison);

            // Only the last pass's data reaches the caller.
            return data;
        }

        /// <summary>
        /// Creates a copy of sourceUser in targetDB, with reset login state and a fresh
        /// PersonnelId, and returns the saved copy. When useWindowsAuthentication is null, it is
        /// read from the target system's security settings. The first broken rule reported by the
        /// save aborts with an ApplicationException carrying that rule's message and inner
        /// exception.
        /// </summary>
        public User ReplicateUser(IDataContext targetDB, User sourceUser, IEnumerable<User> existingTargetUsers, bool? useWindowsAuthentication = null)
        {
            if (targetDB == null)
            {
                throw new ArgumentNullException("targetDB");
            }
            if (sourceUser == null)
            {
                throw new ArgumentNullException("sourceUser");
            }
            if (existingTargetUsers == null)
            {
                throw new ArgumentNullException("existingTargetUsers");
            }

            // if no value was explicitly specified for windows authentication, use target database system security settings
            if (!useWindowsAuthentication.HasValue)
            {
                // Reached only when the caller passed null, so the Value read below always has a
                // value.
                SecuritySettings securitySettings = SecuritySettingsManagerBC.GetSecuritySettingsForSystem(targetDB);
                useWindowsAuthentication = securitySettings.EmployeeUseWindowsAuthenticationIndicator;
            }

            // All adjustments below are made on this copy, not on sourceUser itself.
            User newTargetUser = (User)sourceUser.GetCopy(null);

            // if source user id conflicts with an existing target user, generate a new one
            if (!existingTargetUsers.Any(u => u.Id == sourceUser.Id))
            {
                // The source Id is written onto the copy only when no user in existingTargetUsers
                // already has that Id. On a clash, the copy keeps whatever Id GetCopy(null) gave
                // it.
                BCHelper.SetId(newTargetUser, sourceUser.Id);
            }

            // make several changes to the new user to prepare it for the target database
            newTargetUser.PersonnelId = Guid.NewGuid();
            newTargetUser.SignatureId = null;
            newTargetUser.IsActive = true;
            newTargetUser.IsDefault = false;
            newTargetUser.DateOfLastLogin = DateTime.Now;
            newTargetUser.DateOfStatusAssignment = DateTime.Now;
            // The replicated user must change the password at first login and cannot keep a
            // non-expiring password, whatever the source user had.
            newTargetUser.RequiresPasswordChange = true;
            newTargetUser.PasswordNeverExpires = false;
            // True means the user is linked to the domain when the explicit flag or the target
            // system setting says Windows authentication is used.
            newTargetUser.IsAssociatedWithDomain = useWindowsAuthentication.Value;

            // save the new user to the target database
            ChangedEntity[] changeUsers = { new ChangedEntity(newTargetUser, ChangedStatus.Added) };
            // Save returns broken rules. Only the first is inspected, and an empty result means
            // the user was saved.
            BrokenRule br = new TransactionManager(targetDB).Save(changeUsers).FirstOrDefault();
            if (br != null)
            {
                throw new ApplicationException(br.ErrorMessage, br.Exception);
            }

            return newTargetUser;
        }

        /// <summary>
        /// Starts every source-side ReplicaData with the source schema version and dataset, which
        /// Import later checks against the target. ScrubData becomes true when the source reports
        /// its blob versions as not current. Import then marks the target's blobs dirty as well.
        /// </summary>
        public ReplicaData GetRootData(IDataContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            SysInfo sysInfo = SysInfoManagerBC.GetSysInfo(context);
            var data = new ReplicaData
            {
                DBSchemaVersion = sysInfo.DBVersion,
                Dataset = sysInfo.Dataset,
                ScrubData = !sysInfo.AreBlobVersionsCurrent
            };
            return data;
        }

        /// <summary>
        /// Clears data.Org and rebuilds it as the organization's name plus a single Costing block.
        /// In full mode every part is exported. In simplified mode a part is exported only when its
        /// filter includes something: for example, material filters alone yield MaterialInfo but no
        /// schemesets, settings or provider group nodes.
        /// </summary>
        public void GetOrgData(DataTransferOptions options, IOrganization org, ReplicaData data)
        {
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }
            if (org == null)
            {
                throw new ArgumentNullException("org");
            }
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            data.Org.Clear();
            data.Org.Name = org.Name;

            BlockContainer block = BlockContainer.Create(BlockContainer.BlockType.Costing);
            data.Org.Blocks.Add(block);
            // The block is tagged with the source organization's block id. Import uses it in
            // Utilities.BuildBlockTransform when rewriting ids for the target organization.
            block.Id = OrgSettingsManagerBC.GetBlockId(org).Value;

            bool isSimplified = options.DataFilter.IsSimplified;
            if (!isSimplified || options.DataFilter.IncludeAnyMaterialFilters)
            {
                block.MaterialInfo = MaterialMover.ExportFromDB(options.SourceContextInfo.DataContext, org);
            }
            if (!isSimplified || options.DataFilter.SchemeSets.IncludeAny)
            {
                block.Schemesets.AddRange(SchemeTransporter.Instance.ExportSchemes(options.SourceContextInfo.DataContext, org));
            }
            if (!isSimplified || options.DataFilter.OrgFilter.Settings.IncludeAny)
            {
                block.Settings.AddRange(SettingsTransporter.Instance.ExportSettings(options.SourceContextInfo.DataContext, org));
            }
            if (!isSimplified || options.DataFilter.OrgFilter.Providers.IncludeAny)
            {
                // Despite the variable name, this only exports: ExportData appends one
                // ProviderData group node per provider that returns one. Blobs are fetched later
                // by LoadProviderData, after filtering has chosen the selected ids.
                var importer = new OrgProviderImporterExporter
                {
                    Context = options.SourceContextInfo.DataContext,
                    Org = org,
                    ProviderDatas = data.Org.Providers,
                    Providers = DataTransferProviders.Instance.OrgProviders
                };
                importer.ExportData();
            }
        }
        
        /// <summary>
        /// Clears usersData and refills it with one UserContainer per user to transfer, then adds
        /// settings and provider group nodes to each. With no user filters in full mode, it takes a
        /// Guid.Empty container plus every source user. With filters, it takes one container per
        /// filter whose user exists in the source, or Guid.Empty for a filter with an empty id.
        /// </summary>
        public void GetUserData(DataTransferOptions options, List<UserContainer> usersData)
        {
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }
            if (usersData == null)
            {
                throw new ArgumentNullException("usersData");
            }

            usersData.Clear();

            bool nothingSpecified = !options.DataFilter.UserFilters.Any();
            // Simplified mode with no user filters exports no user data at all and leaves the list
            // empty.
            if (options.DataFilter.IsSimplified && nothingSpecified)
            {
                return;
            }

            // In full mode both parts are always retrieved. In simplified mode they start off and
            // are switched on by any per-user filter that includes settings or providers.
            bool retrieveSettings = !options.DataFilter.IsSimplified;
            bool retrieveProviders = retrieveSettings;

            IEnumerable<User> allUsers = Utilities.GetUsers(options.SourceContextInfo.DataContext, true);

            // either use all source users or use the filter settings
            if (nothingSpecified)
            {
                // Exporting all users with no filter always exports both settings and provider
                // data.
                retrieveSettings = true;
                retrieveProviders = true;

                // The Guid.Empty container holds settings and provider data not tied to any single
                // user.
                usersData.Add(new UserContainer { Id = Guid.Empty });
                foreach (User sourceUser in allUsers)
                {
                    usersData.Add(new UserContainer(sourceUser));
                }
            }
            else
            {
                foreach (PerUserFilter userFilter in options.DataFilter.UserFilters)
                {
                    if (userFilter.Settings.IncludeAny)
                    {
                        retrieveSettings = true;
                    }
                    if (userFilter.Providers.IncludeAny)
                    {
                        retrieveProviders = true;
                    }

                    if (userFilter.UserId == Guid.Empty)
                    {
                        usersData.Add(new UserContainer { Id = Guid.Empty });
                    }
                    else
                    {
                        // Matched on UserId. A filter naming a user absent from the source adds no
                        // container and is passed over without error.
                        User currUser = allUsers.FirstOrDefault(item => item.UserId == userFilter.UserId);
                        if (currUser != null)
                        {
                            usersData.Add(new UserContainer(currUser));
                        }
                    }
                }
            }

            // retrieve user settings
            if (retrieveSettings)
            {
                // retrieve a type of schemeset at a time
                IEnumerable<Guid> settingsGroupIds = SettingsRegistrar.Instance.GetRegisteredSettingsIds(RegisteredSchemesetTypes.UserSetting);
                foreach (Guid settingsGroupId in settingsGroupIds)
                {
                    // Fetched once per settings group and then searched for each container,
                    // instead of queried per user.
                    IEnumerable<SettingsData> allSettings = SettingsManagerBC.GetSettingsByOwnerType(options.SourceContextInfo.DataContext, settingsGroupId, SettingsOwnerType.User);
                    foreach (UserContainer userContainer in usersData)
                    {
                        // first look for user-specific user settings
                        SettingsData setting = allSettings.FirstOrDefault(item => userContainer.Id.Equals(item.OwnerId));

                        // generic user settings are stored in the same way as system settings (no owner and "IsUserDefined")
                        if (setting == null)
                        {
                            setting = allSettings.FirstOrDefault(item => !item.OwnerId.HasValue && item.IsUserDefined);
                        }

                        // fallback to the original settings
                        if (setting == null)
                        {
                            setting = allSettings.FirstOrDefault(item => !item.OwnerId.HasValue && !item.IsUserDefined);
                        }
                        if (setting != null)
                        {
                            userContainer.Settings.Add(setting);
                        }
                    }
                }
            }

            // retrieve user provider data
            if (retrieveProviders)
            {
                // One exporter is reused. ProviderDatas and UserId are swapped before each
                // ExportData, so each provider is set up with that container's user id and its
                // group node lands in that container.
                var exporter = new UserProviderImporterExporter
                {
                    Context = options.SourceContextInfo.DataContext,
                    Providers = DataTransferProviders.Instance.UserProviders
                };
                foreach (UserContainer user in usersData)
                {
                    exporter.ProviderDatas = user.Providers;
                    exporter.UserId = user.Id;
                    exporter.ExportData();
                }
            }
        }

        /// <summary>
        /// Clears sysData and, in full mode or when the system filter includes the part, fills it
        /// with system settings and with provider group nodes from ExportData. Blobs are not loaded
        /// here.
        /// </summary>
        public void GetSystemData(DataTransferOptions options, SysContainer sysData)
        {
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }
            if (sysData == null)
            {
                throw new ArgumentNullException("sysData");
            }

            sysData.Clear();

            if (!options.DataFilter.IsSimplified || options.DataFilter.SysFilter.Settings.IncludeAny)
            {
                sysData.Settings.AddRange(SettingsTransporter.Instance.ExportSettings(options.SourceContextInfo.DataContext));
            }
            if (!options.DataFilter.IsSimplified || options.DataFilter.SysFilter.Providers.IncludeAny)
            {
                // import system settings from the providers
                var importer = new SysProviderImporterExporter
                {
                    Context = options.SourceContextInfo.DataContext,
                    Providers = DataTransferProviders.Instance.SysProviders,
                    ProviderDatas = sysData.Providers
                };
                // Despite the variable name, this exports: the system providers' group nodes are
                // appended to sysData.Providers.
                importer.ExportData();
            }
        }

        /// <summary>
        /// Runs after filtering, asking providers for blobs covering only the ids chosen in each
        /// ProviderData's SelectedDataIds. ProviderDataBlobLoader skips entries with null or empty
        /// selections, and ProcessData skips entries whose provider id is not registered.
        /// Organization blobs are loaded only when org is non-null.
        /// </summary>
        public void LoadProviderData(ReplicaData data, IDataContext context, IOrganization org, IEnumerable<Guid> exportOptionIds)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // load blobs for each hosted provider (from the context)
            // (organization specific)
            if (org != null)
            {
                var exporter = new OrgProviderImporterExporter
                {
                    Context = context,
                    ExportOptionIds = exportOptionIds,
                    Org = org,
                    Providers = DataTransferProviders.Instance.OrgProviders,
                    ProviderDatas = data.Org.Providers
                };
                exporter.LoadBlobs();
            }

            // (user specific)
            var userExporter = new UserProviderImporterExporter 
            { 
                Context = context,
                ExportOptionIds = exportOptionIds,
                Providers = DataTransferProviders.Instance.UserProviders
            };
            // One exporter serves all users. Its owner id and target collection are switched
            // before each LoadBlobs, so each provider is configured for that user.
            foreach (UserContainer user in data.Users)
            {
                userExporter.ProviderDatas = user.Providers;
                userExporter.UserId = user.Id;
                userExporter.LoadBlobs();
            }

            // (system data)
            var sysExporter = new SysProviderImporterExporter
            {
                Context = context,
                ExportOptionIds = exportOptionIds,
                Providers = DataTransferProviders.Instance.SysProviders,
                ProviderDatas = data.Sys.Providers
            };
            sysExporter.LoadBlobs();
        }

        /// <summary>
        /// Writes a ReplicaData into context. Steps run in order: version check, schema comparison,
        /// dataset check, target-organization resolution, then system settings and providers, the
        /// organization's costing block and providers, and finally users. Provider error messages
        /// from every area are gathered and reported once. The finally block always clears the
        /// import map and may mark blob versions as stale, even when an exception ended the import
        /// part-way.
        /// </summary>
        public void Import(IDataContext context, ReplicaData data, ImportMode importMode, IOrganization targetOrg = null, bool matchOrg = false, IEnumerable<User> targetUsers = null, bool isSimplified = false, DataFilter filter = null)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            // make sure we can process the incoming data (for the version)
            string subCodeVersionIssue = data.CheckVersionCompatibility();
            // A non-null result is the reason the data cannot be processed, and is thrown before
            // the target is touched.
            if (subCodeVersionIssue != null)
            {
                throw new NotSupportedException(subCodeVersionIssue);
            }
            SysInfo sysInfo = SysInfoManagerBC.GetSysInfo(context);

            // Scripts may run only in full mode and only when RuntimeEnvironment does not report
            // IsLormeNixUser; the flag is passed through to CompareTo.
            bool mayRunScripts = !isSimplified && !RuntimeEnvironment.Instance.IsLormeNixUser;
            // A positive result marks the target schema as newer, which matters again in the
            // finally block. A null result means the two versions could not be compared.
            int? schemaCompare = sysInfo.DBVersion.CompareTo(data.DBSchemaVersion, mayRunScripts, true);
            bool targetSchemaIsNewer = schemaCompare > 0;

            // Only a target schema equal to or newer than the source's is accepted; null and
            // negative comparisons both reject the import.
            if (!schemaCompare.HasValue || schemaCompare < 0)
            {
                throw new NotSupportedException(String.Format("Target database version is {0}; may not be compatible with source version {1}",
                    sysInfo.DBVersion, data.DBSchemaVersion));
            }

            // A source dataset of CurrentVersion skips the compatibility query; any other dataset
            // must be confirmed compatible by SysInfoManagerBC.
            if (data.Dataset != DatasetType.CurrentVersion && !SysInfoManagerBC.IsDatasetCompatible(context, data.DBSchemaVersion, data.Dataset))
            {
                throw new NotSupportedException(String.Format("Target database dataset '{0}', version {1}" +
                                    " is not compatible with source dataset '{2}', version {3}",
                    sysInfo.Dataset, sysInfo.DBVersion, data.Dataset, data.DBSchemaVersion));
            }

            // don't transform org blocks if data.Org is empty
            if (data.Org.IsEmpty)
            {
                // This also drops a target organization passed in by the caller, so no org
                // settings, schemes, materials or org providers are imported.
                targetOrg = null;
                matchOrg = false;
            }
            // find an equivalent organization in the current database
            if (targetOrg == null && matchOrg)
            {
                IEnumerable<IOrganization> orgs = Utilities.GetOrgs(context);
                // When the organizations count as a virtual single facility, only the first one is
                // offered for matching.
                if (Utilities.IsVirtualSingleFacility(orgs))
                {
                    orgs = orgs.Take(1);
                }
                targetOrg = Utilities.FindDefaultTargetOrg(data, orgs);
                if (targetOrg == null)
                {
                    // Thrown before anything has been written, so a failed organization match
                    // leaves the target unchanged apart from the finally block, which cannot mark
                    // blobs because nothing was imported yet.
                    throw new ClientInputException(String.Format(Resources.NoOrganizationMapping, data.Org.Name));
                }
            }

            // Passed by ref through every provider and materials import and set directly for
            // settings and schemes. The finally block reads it even after an exception, so a
            // partly finished import still marks blobs stale.
            bool importedAnyDirtyBlobs = false;
            try
            {
                var providerErrors = new List<ProviderError>();

                IEnumerable<IRegisteredSchemesetGroup> settingsRegistrations;
                // System settings are imported only when some are present; an empty list leaves
                // the dirty flag untouched.
                if (data.Sys.Settings.Count > 0)
                {
                    importedAnyDirtyBlobs = true;
                    settingsRegistrations = SettingsRegistrar.Instance.GetRegisteredGroups(RegisteredSchemesetTypes.SystemSettings);
                    SettingsTransporter.Instance.ImportSettings(context, sysInfo, data.Sys.Settings, settingsRegistrations);
                }

                var sysImporterExporter = new SysProviderImporterExporter
                {
                    Context = context,
                    ProviderDatas = data.Sys.Providers,
                    Providers = DataTransferProviders.Instance.SysProviders
                };
                // ImportData orders this area's provider data by dependency before importing, and
                // it raises importedAnyDirtyBlobs if any provider involved reports that it imports
                // dirty blobs.
                providerErrors.AddRange(sysImporterExporter.ImportData(data.DBSchemaVersion, importMode, ref importedAnyDirtyBlobs));

                if (targetOrg != null)
                {
                    // A costing block may be missing because FilterSelectedData removes it when
                    // materials, schemesets and settings all end up empty.
                    BlockContainer costingBlock = data.Org.GetBlock(BlockContainer.BlockType.Costing);
                    // import org-specific data
                    if (costingBlock != null)
                    {
                        // adjust scheme & material data:
                        // (1) transform source data to target ids
                        // (do this here in an attempt to minimize # of db accesses)
                        IDictionary<Guid, Guid> blockTransform = Utilities.BuildBlockTransform(data, targetOrg);
                        // All three kinds of data are rewritten with the same block transform
                        // before any of them are saved.
                        SchemeTransporter.Instance.TransformBlockIds(costingBlock.Schemesets, blockTransform);
                        SettingsTransporter.Instance.TransformBlockIds(costingBlock.Settings, blockTransform);
                        MaterialMover.TransformBlocksID(costingBlock.MaterialInfo, blockTransform);

                        // Any schemeset at all counts as a dirty-blob import, whether or not
                        // ImportSchemes ends up writing it.
                        importedAnyDirtyBlobs |= costingBlock.Schemesets.Count > 0;
                        IEnumerable<Guid> schemesetIds = null;
                        if (filter != null)
                        {
                            // With a filter, only the ids of included schemesets are passed on.
                            // Without one, null is passed and ImportSchemes receives no id
                            // restriction from this method.
                            schemesetIds = filter.SchemeSets.GetIncludedItems(false).Select(x => x.Id);
                        }
                        // (3) copy the transformed data into the target database:
                        SchemeTransporter.Instance.ImportSchemes(context, sysInfo, costingBlock.Schemesets, importMode, schemesetIds);
                        if (costingBlock.Settings.Count > 0)
                        {
                            importedAnyDirtyBlobs = true;
                            settingsRegistrations = SettingsRegistrar.Instance.GetRegisteredGroups(RegisteredSchemesetTypes.OrganizationSetting);
                            SettingsTransporter.Instance.ImportSettings(context, sysInfo, costingBlock.Settings, settingsRegistrations);
                        }
                        // The materials provider is a shared instance, so its Context and
                        // Organization are overwritten for each import and keep these values
                        // afterwards.
                        MaterialsProvider matProvider = DataTransferProviders.Instance.MaterialsProvider;
                        matProvider.Context = context;
                        matProvider.Organization = targetOrg;
                        matProvider.ImportData(costingBlock.MaterialInfo, filter, importMode, ref importedAnyDirtyBlobs);
                    }

                    // import data provider data
                    var orgImporterExporter = new OrgProviderImporterExporter 
                    { 
                        Context = context, 
                        Org = targetOrg, 
                        ProviderDatas = data.Org.Providers, 
                        Providers = DataTransferProviders.Instance.OrgProviders 
                    };
                    providerErrors.AddRange(orgImporterExporter.ImportData(data.DBSchemaVersion, importMode, ref importedAnyDirtyBlobs));
                }

                // import user-specific data
                if (data.Users.Count > 0)
                {
                    // One importer is reused for all users; its ProviderDatas and UserId are set
                    // per container and per target user below.
                    var userImporterExporter = new UserProviderImporterExporter
                    {
                        Context = context,
                        Providers = DataTransferProviders.Instance.UserProviders
                    };
                    settingsRegistrations = SettingsRegistrar.Instance.GetRegisteredGroups(RegisteredSchemesetTypes.UserSetting);

                    // map that brings in target users using their qualified employee name
                    // for further mapping to incoming data for target users by name
                    Dictionary<String, User> mapTargetUsers = null;
                    bool useWindowsAuthentication = false;
                    // When the caller supplies target users, every source container is imported
                    // into each of them. Two target users and three containers give six settings
                    // and provider imports. Otherwise each container is matched by name to a
                    // target user, who is created when missing.
                    if (targetUsers == null || !targetUsers.Any())
                    {
                        SecuritySettings securitySettings = SecuritySettingsManagerBC.GetSecuritySettingsForSystem(context);
                        useWindowsAuthentication = securitySettings.EmployeeUseWindowsAuthenticationIndicator;
                        // Keys ignore case, and a later user with the same UserName replaces an
                        // earlier one in the map.
                        mapTargetUsers = new Dictionary<String, User>(StringComparer.OrdinalIgnoreCase);
                        foreach (User targetUser in Utilities.GetUsers(context, false))
                        {
                            mapTargetUsers[targetUser.UserName] = targetUser;
                        }
                    }

                    foreach (UserContainer sourceUser in data.Users)
                    {
                        userImporterExporter.ProviderDatas = sourceUser.Providers;

                        IEnumerable<User> multipleTargetUsers = targetUsers;
                        if (mapTargetUsers != null)
                        {
                            if (sourceUser.Name == null)
                            {
                                // A container without a name yields one null target, which the
                                // loop below turns into ownerless settings and a provider UserId
                                // of Guid.Empty.
                                multipleTargetUsers = ((User)null).ToEnumerable();
                            }
                            else
                            {
                                // May create a user and add it to the map, so a later container
                                // with the same name reuses that user instead of creating another.
                                User verifiedTargetUser = FindOrCreateTargetUser(context, sourceUser, mapTargetUsers, useWindowsAuthentication);

                                // When no target user could be found or created, the container is
                                // skipped entirely.
                                multipleTargetUsers = verifiedTargetUser == null
                                    ? Enumerable.Empty<User>()
                                    : verifiedTargetUser.ToEnumerable();
                            }
                        }

                        foreach (User targetUser in multipleTargetUsers)
                        {
                            Guid? targetOwnerId = targetUser == null ? (Guid?)null : (Guid?)targetUser.UserId;

                            // user settings:
                            // associate the settings with the owner of the data
                            foreach (SettingsData setting in sourceUser.Settings)
                            {
                                // The container's settings objects are modified in place. With
                                // several target users, each pass overwrites OwnerId, so the
                                // objects keep the last user's id afterwards.
                                setting.OwnerId = targetOwnerId;
                                setting.OwnerType = SettingsOwnerType.User;
                            }
                            importedAnyDirtyBlobs |= sourceUser.Settings.Count > 0;
                            SettingsTransporter.Instance.ImportSettings(context, sysInfo, sourceUser.Settings, settingsRegistrations);

                            // import provider data
                            userImporterExporter.UserId = targetOwnerId.HasValue ? targetOwnerId.Value : Guid.Empty;
                            // Each call adds its messages to providerErrors. A provider that
                            // throws ends the whole import, and the finally block still runs.
                            providerErrors.AddRange(userImporterExporter.ImportData(data.DBSchemaVersion, importMode, ref importedAnyDirtyBlobs));
                        }
                    }
                }

                // Reached only when no exception occurred; messages collected from system,
                // organization and user providers are reported together here.
                Utilities.LogAndDisplayProviderErrors(providerErrors);
            }
            finally
            {
                // Cleared on success and on failure alike, so the next import never starts with
                // mappings left from this one.
                ImportMap.Instance.Map.Clear();

                if (!isSimplified && importedAnyDirtyBlobs)
                {
                    // Example: a full-mode import that wrote settings into a target whose schema
                    // is newer sets AreBlobVersionsCurrent to false. The same import into an equal
                    // schema with ScrubData false leaves the system info unchanged.
                    if (targetSchemaIsNewer || data.ScrubData)
                    {
                        // very simple approach for now: mark blobs as dirty so that later upgrades are activated early
                        // (or else there's no heads up for who may have missing blob data if troubleshooting problems)
                        // but only if some (or all) blobs are dirty
                        var updates = new SysInfo.Updates
                        {
                            AreBlobVersionsCurrent = false
                        };
                        SysInfoManagerBC.UpdateSysInfo(context, updates);
                    }
                }
            }
        }

        /// <summary>
        /// Serializes through ReplicaData.ToXmlDoc, which receives the password, and saves to
        /// toPath. The password is passed on without being checked here.
        /// </summary>
        public void Export(ReplicaData data, string toPath, string encryptionPassword)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            if (toPath == null)
            {
                throw new ArgumentNullException("toPath");
            }

            XmlDocument xmlDoc = data.ToXmlDoc(encryptionPassword);
            xmlDoc.Save(toPath);
        }

        /// <summary>
        /// Loads the XML from path and delegates to the overload that rebuilds the provider group
        /// nodes.
        /// </summary>
        public ReplicaData Deserialize(string path, string decryptionPassword)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            var xmlDoc = new XmlDocument();
            xmlDoc.Load(path);
            return Deserialize(xmlDoc, decryptionPassword);
        }

        /// <summary>
        /// Rebuilds each ProviderData.GroupNode from its Blob by asking the matching registered
        /// provider, using the file's schema version. Provider data with no registered provider
        /// keeps a null GroupNode, and a provider exception is rethrown wrapped by
        /// Utilities.CreateProviderException.
        /// </summary>
        public ReplicaData Deserialize(XmlDocument doc, string decryptionPassword)
        {
            ReplicaData data = ReplicaData.FromXmlDoc(doc, decryptionPassword);

            // work around the [NonSerialized] on the elements stored as providers, but need to convert from their text serializations
            SetProviderGroupNodes(data, data.Org.Providers, DataTransferProviders.Instance.OrgProviders);
            IEnumerable<IDataTransferProvider> sysProviders = DataTransferProviders.Instance.SysProviders;
            SetProviderGroupNodes(data, data.Sys.Providers, sysProviders);
            IEnumerable<IDataTransferProvider> userProviders = DataTransferProviders.Instance.UserProviders;
            foreach (UserContainer user in data.Users)
            {
                SetProviderGroupNodes(data, user.Providers, userProviders);
            }

            return data;
        }

        /// <summary>
        /// Prunes data in place to what the filter selects. First the filter itself is grown with
        /// dependencies, which also sets every ProviderData's SelectedDataIds. Then it drops
        /// unselected provider data, schemesets, settings and materials, removes a costing block
        /// left empty, and removes user containers that end up empty.
        /// </summary>
        public void FilterSelectedData(ReplicaData data, DataFilter filter, DataTransferOptions.Action action)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }

            // WARNING:  in order to work effectively with the comparisons, we must use EqualityComparer
            //           or some other approach that automatically works with the jagged array of schemeset node names

            AutoSelectDependencies(data, filter);

            // Relies on AutoSelectDependencies having just reset SelectedDataIds from the filter;
            // a provider with no selection in the filter is removed here.
            FilterProviderData(data.Org.Providers);

            BlockContainer costingBlock = data.Org.GetBlock(BlockContainer.BlockType.Costing);
            if (costingBlock != null)
            {
                // A schemeset is kept only when the filter includes it, it has a root group, and
                // its filter includes at least one scheme; everything else is dropped.
                var newSchemesets = new List<SchemeSetData>();
                foreach (SchemeSetData schemeset in costingBlock.Schemesets)
                {
                    ISelectedItem<SchemesetFilter> schemesetItem =
                        filter.SchemeSets.IncludedItems.FirstOrDefault(x => x.Item.Id == schemeset.SettingsId);
                    if (schemesetItem != null && schemeset.Group != null && schemesetItem.Item.Schemes.IncludeAny)
                    {
                        SchemesetFilter schemesetFilter = schemesetItem.Item;

                        // gather all included schemes
                        IEnumerable<string> emptyNestingPath = Enumerable.Empty<string>();

                        // filter out schemes not in the item's include list
                        // filter out subgroups that have no remaining schemes
                        FilterSchemes(emptyNestingPath, schemeset.Group, schemesetFilter.Schemes);
                        newSchemesets.Add(schemeset);
                    }
                }
                costingBlock.Schemesets = newSchemesets;

                FilterSettings(costingBlock.Settings, filter.OrgFilter.Settings);

                DataTransferProviders.Instance.MaterialsProvider.FilterData(costingBlock.MaterialInfo, filter, action);
                // remove material entries if they were not included at all
                if (costingBlock.MaterialInfo.IsEmpty()
                    && !costingBlock.Schemesets.Any()
                    && !costingBlock.Settings.Any())
                {
                    // Removed only when materials, schemesets and settings are all empty; Import
                    // then finds no costing block and imports no org settings, schemes or
                    // materials.
                    data.Org.Blocks.Remove(costingBlock);
                }
            }

            // Runs backwards so RemoveAt does not shift the entries still to be visited.
            for (int index = data.Users.Count - 1; index >= 0; index--)
            {
                UserContainer user = data.Users[index];
                ItemFilter<Guid> settingsFilter = null;
                // A container with no matching per-user filter gets a null settings filter, and
                // FilterSettings then removes all of its settings.
                PerUserFilter perUserFilter = filter.UserFilters.FirstOrDefault(item => item.UserId == user.Id);
                if (perUserFilter != null)
                {
                    settingsFilter = perUserFilter.Settings;
                }

                FilterProviderData(user.Providers);
                FilterSettings(user.Settings, settingsFilter);

                // remove user entries if they are now empty
                if (user.IsEmpty)
                {
                    data.Users.RemoveAt(index);
                }
            }

            FilterProviderData(data.Sys.Providers);
            FilterSettings(data.Sys.Settings, filter.SysFilter.Settings);
        }

        /// <summary>
        /// Walks the material group tree depth-first, subgroups before the group's own items. For
        /// every item the materials provider reports as selected, it adds the item's dependencies
        /// to the filter, with the organization filter receiving any area-specific settings and
        /// custom-data dependencies.
        /// </summary>
        private void AutoSelectMaterialDependencies(DataTransferGroupNode matGroupNode, DataFilter filter)
        {
            if (matGroupNode == null)
            {
                return;
            }

            foreach (DataTransferGroupNode subGroup in matGroupNode.SubGroups)
            {
                AutoSelectMaterialDependencies(subGroup, filter);
            }
            MaterialsProvider matProvider = DataTransferProviders.Instance.MaterialsProvider;
            foreach (DataTransferItemNode item in matGroupNode.Items)
            {
                bool isItemExplicit;
                if (matProvider.IsItemSelected(filter, item.Id, out isItemExplicit))
                {
                    // Example: an item selected only indirectly, with ExplicitDependenciesOnly
                    // true, contributes no dependencies; the same item selected explicitly does.
                    if (isItemExplicit || !item.ExplicitDependenciesOnly)
                    {
                        IEnumerable<DependencyData> dependencies = item.Dependencies.GetItems();
                        AutoSelectDependenciesHelper(filter, dependencies, filter.OrgFilter);
                    }
                }
            }
        }

        /// <summary>
        /// Sets each ProviderData's SelectedDataIds from the matching provider filter and adds the
        /// dependencies of every selected item to the filter. A provider absent from the filter
        /// gets null, which makes FilterProviderData drop it later.
        /// </summary>
        private void AutoSelectProviderDependencies(IEnumerable<ProviderData> providerDatas, DataFilter filter, CommonDataFilter subFilter)
        {
            foreach (ProviderData providerData in providerDatas)
            {
                ProviderIdFilter providerIdFilter =
                    subFilter.Providers.IncludedItems.FirstOrDefault(x => x.Item.ProviderId == providerData.Id)?.Item;
                if (providerIdFilter != null)
                {
                    // ToArray takes a snapshot, so dependencies added to IncludeDataIds while
                    // looping do not alter this enumeration. AddItemToFilter raises the flag, so
                    // AutoSelectDependencies runs another pass that picks those additions up.
                    providerData.SelectedDataIds = providerIdFilter.IncludeDataIds.IncludedItems.ToArray();
                    foreach (ISelectedItem<String> selectedDataId in providerData.SelectedDataIds)
                    {
                        DataTransferItemNode providerItem = FindProviderDataItem(providerData.GroupNode, selectedDataId.Item);
                        if (providerItem != null)
                        {
                            if (selectedDataId.IsExplicit || !providerItem.ExplicitDependenciesOnly)
                            {
                                IEnumerable<DependencyData> dependencies = providerItem.Dependencies.GetItems();
                                AutoSelectDependenciesHelper(filter, dependencies, subFilter);
                            }
                        }
                    }
                }
                else
                {
                    providerData.SelectedDataIds = null;
                }
            }
        }

        /// <summary>
        /// Routes each dependency to the filter that governs it and adds its id. Every add that
        /// reports something new raises that filter's AddedItemsToInclude, which keeps the
        /// AutoSelectDependencies loop running. Settings and custom data go to the system filter
        /// when their area is System, and otherwise to subFilter. With a null subFilter they are
        /// ignored.
        /// </summary>
        private void AutoSelectDependenciesHelper(DataFilter filter, IEnumerable<DependencyData> dependencies, CommonDataFilter subFilter)
        {
            if (dependencies == null)
            {
                return;
            }

            foreach (DependencyData dependency in dependencies)
            {
                switch (dependency.DepType)
                {
                    case DependencyType.MaterialList:
                        AddItemToFilter<Guid>(filter.MaterialLists, dependency.Id);
                        break;
                    case DependencyType.CostCategory:
                        AddItemToFilter<Guid>(filter.MaterialCostCategories, dependency.Id);
                        break;
                    case DependencyType.MaterialCategory:
                        AddItemToFilter<Guid>(filter.MaterialCategories, dependency.Id);
                        break;
                    case DependencyType.ApplicationCategory:
                        AddItemToFilter<Guid>(filter.ApplicationCategories, dependency.Id);
                        break;

                    case DependencyType.Scheme:
                        {
                            // A Scheme dependency that is not a SchemeDependencyData carries no
                            // scheme path and is ignored.
                            var schemeDependency = dependency as SchemeDependencyData;
                            if (schemeDependency != null)
                            {
                                SchemesetFilter schemesetFilter =
                                    filter.SchemeSets.IncludedItems.FirstOrDefault(x => x.Item.Id == schemeDependency.Id)?.Item;
                                if (schemesetFilter == null)
                                {
                                    // A schemeset added only because of a dependency starts with
                                    // select-all off, so just the depended-on schemes are
                                    // included, not the whole set.
                                    schemesetFilter = new SchemesetFilter
                                    {
                                        Id = schemeDependency.Id
                                    };
                                    schemesetFilter.Schemes.IsSelectAll = false;
                                    filter.SchemeSets.AddItem(schemesetFilter, false);
                                }
                                // The scheme key is the group path followed by the scheme name:
                                // groups "A" and "B" with scheme "S" give the key A, B, S.
                                var elements = new List<String>();
                                if (schemeDependency.SchemeGroups != null)
                                {
                                    elements.AddRange(schemeDependency.SchemeGroups);
                                }
                                elements.Add(schemeDependency.SchemeName);
                                // SchemeSets is flagged only when the scheme path was new, so
                                // repeated dependencies do not trigger extra passes.
                                if (AddItemToFilter<IEnumerable<String>>(schemesetFilter.Schemes, elements))
                                {
                                    filter.SchemeSets.AddedItemsToInclude = true;
                                }
                            }
                        }
                        break;
                    case DependencyType.Setting:
                        {
                            ItemFilter<Guid> settingsFilter = null;
                            if (dependency.DepArea == DependencyArea.System)
                            {
                                settingsFilter = filter.SysFilter.Settings;
                            }
                            else if (subFilter != null)
                            {
                                settingsFilter = subFilter.Settings;
                            }
                            // A null settingsFilter makes AddItemToFilter return false, so such a
                            // dependency adds nothing.
                            AddItemToFilter<Guid>(settingsFilter, dependency.Id);
                            break;
                        }
                    case DependencyType.CustomData:
                        {
                            var customDependency = dependency as CustomDependencyData;
                            if (customDependency != null)
                            {
                                ItemFilter<ProviderIdFilter> providerFilter = null;
                                if (customDependency.DepArea == DependencyArea.System)
                                {
                                    providerFilter = filter.SysFilter.Providers;
                                }
                                else if (subFilter != null)
                                {
                                    providerFilter = subFilter.Providers;
                                }

                                if (providerFilter != null)
                                {
                                    ProviderIdFilter providerIdFilter =
                                        providerFilter.IncludedItems.FirstOrDefault(x => x.Item.ProviderId == customDependency.Id)?.Item;
                                    if (providerIdFilter == null)
                                    {
                                        providerIdFilter = new ProviderIdFilter
                                        {
                                            ProviderId = customDependency.Id
                                        };
                                        // A provider filter created for a dependency starts with
                                        // select-all off, so only the depended-on data ids are
                                        // included.
                                        providerIdFilter.IncludeDataIds.IsSelectAll = false;
                                        providerFilter.AddItem(providerIdFilter, false);
                                    }

                                    // The outer provider filter is flagged only for a new data id,
                                    // which is what causes AutoSelectProviderDependencies to run
                                    // again.
                                    if (AddItemToFilter<String>(providerIdFilter.IncludeDataIds, customDependency.DataId))
                                    {
                                        providerFilter.AddedItemsToInclude = true;
                                    }
                                }
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Expands the filter to a fixed point. Select-all and rule selections are first turned
        /// into concrete items. Every flag is then raised so the first pass visits everything, and
        /// stale SelectedDataIds are cleared. Passes repeat until no flag remains set, and each
        /// branch clears its flag before processing it. A flag is set again only when an add
        /// reports a new item.
        /// </summary>
        public void AutoSelectDependencies(ReplicaData data, DataFilter filter)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }

            EvaluateSelectionRules(data, filter);

            // the built-in foundation configuration MUST be setup prior to iteratively applying any depdendencies... 
            filter.MaterialCostCategories.AddedItemsToInclude = true;
            filter.MaterialLists.AddedItemsToInclude = true;
            filter.OrgFilter.Providers.AddedItemsToInclude = true;
            filter.OrgFilter.Settings.AddedItemsToInclude = true;
            filter.SchemeSets.AddedItemsToInclude = true;
            foreach (PerUserFilter userFilter in filter.UserFilters)
            {
                userFilter.Providers.AddedItemsToInclude = true;
                userFilter.Settings.AddedItemsToInclude = true;
            }

            filter.SysFilter.Providers.AddedItemsToInclude = true;
            filter.SysFilter.Settings.AddedItemsToInclude = true;

            // Ensure all provider data is cleared (because the To Be Determined only applies to the grid selections).
            // A prior selection of "some" provider data may have determined dependencies for those items,
            // and then deselected entirely, so none of the dependencies may even be shown in the final results.
            data.Org.Providers.ForEach(item => item.SelectedDataIds = null);
            data.Sys.Providers.ForEach(item => item.SelectedDataIds = null);
            foreach (UserContainer user in data.Users)
            {
                user.Providers.ForEach(item => item.SelectedDataIds = null);
            }

            // starting material group is immutable
            MaterialsProvider matProvider = DataTransferProviders.Instance.MaterialsProvider;
            BlockContainer costingBlock = data.Org.GetBlock(BlockContainer.BlockType.Costing);
            // Computed once, before the loop, and reused by every material pass.
            DataTransferGroupNode initialMatGroupNode = costingBlock == null ? null : matProvider.GetGroupNode(costingBlock.MaterialInfo);

            // apply more and more filters due to secondary dependencies determined by prior passes...
            while (AnyFilterChanged(filter))
            {
                // co-dependent - process together
                if (filter.MaterialCostCategories.AddedItemsToInclude || filter.MaterialLists.AddedItemsToInclude)
                {
                    filter.MaterialCostCategories.AddedItemsToInclude = false;
                    filter.MaterialLists.AddedItemsToInclude = false;
                    AutoSelectMaterialDependencies(initialMatGroupNode, filter);
                }

                if (filter.OrgFilter.Providers.AddedItemsToInclude)
                {
                    filter.OrgFilter.Providers.AddedItemsToInclude = false;
                    AutoSelectProviderDependencies(data.Org.Providers, filter, filter.OrgFilter);
                }

                if (costingBlock != null)
                {
                    // Settings have no dependencies of their own in this loop. Their flag is only
                    // cleared so that the loop can end.
                    if (filter.OrgFilter.Settings.AddedItemsToInclude)
                    {
                        filter.OrgFilter.Settings.AddedItemsToInclude = false;
                    }

                    if (filter.SchemeSets.AddedItemsToInclude)
                    {
                        filter.SchemeSets.AddedItemsToInclude = false;
                        foreach (SchemeSetData schemeset in costingBlock.Schemesets)
                        {
                            if (schemeset.Group != null)
                            {
                                AutoSelectSchemeDependencies(schemeset, null, schemeset.Group, filter);
                            }
                        }
                    }
                }
                else
                {
                    // Without a costing block there is nothing to walk, so these flags are cleared
                    // to let the loop terminate.
                    filter.OrgFilter.Settings.AddedItemsToInclude = false;
                    filter.SchemeSets.AddedItemsToInclude = false;
                }

                foreach (PerUserFilter userFilter in filter.UserFilters)
                {
                    // Found by matching the container's Id against the filter's UserId. A filter
                    // without a container still has its flag cleared but adds nothing.
                    UserContainer user = data.Users.FirstOrDefault(item => item.Id == userFilter.UserId);
                    if (userFilter.Providers.AddedItemsToInclude)
                    {
                        userFilter.Providers.AddedItemsToInclude = false;
                        if (user != null)
                        {
                            AutoSelectProviderDependencies(user.Providers, filter, userFilter);
                        }
                    }

                    if (userFilter.Settings.AddedItemsToInclude)
                    {
                        userFilter.Settings.AddedItemsToInclude = false;
                    }
                }

                if (filter.SysFilter.Providers.AddedItemsToInclude)
                {
                    filter.SysFilter.Providers.AddedItemsToInclude = false;
                    AutoSelectProviderDependencies(data.Sys.Providers, filter, filter.SysFilter);
                }
                if (filter.SysFilter.Settings.AddedItemsToInclude)
                {
                    filter.SysFilter.Settings.AddedItemsToInclude = false;
                }
            }
        }

        /// <summary>
        /// Converts select-all selections into concrete included items drawn from the data, then
        /// clears the selection rules. Schemesets and their schemes are handled here, with scheme
        /// paths gathered from each schemeset's group tree. Settings and provider data are
        /// delegated to the overloads for the organization, the system and each user that has a
        /// container.
        /// </summary>
        private void EvaluateSelectionRules(ReplicaData data, DataFilter filter)
        {
            // evaluate material selections
            MaterialsProvider matProvider = DataTransferProviders.Instance.MaterialsProvider;
            BlockContainer costingBlock = data.Org.GetBlock(BlockContainer.BlockType.Costing);
            if (costingBlock != null)
            {
                matProvider.EvaluateSelectionRules(costingBlock.MaterialInfo, filter);

                // evaluate schemeset selections
                if (filter.SchemeSets.IsSelectAll)
                {
                    IEnumerable<SchemesetFilter> schemesetFilters = 
                        costingBlock.Schemesets.Select(ss => new SchemesetFilter { Id = ss.SettingsId });
                    // Each schemeset present in the costing block becomes an included item keyed
                    // by its SettingsId.
                    filter.SchemeSets.SetIncludeItems(schemesetFilters);
                }
                // Schemeset- and scheme-level rules are cleared here; only select-all is expanded
                // for them.
                filter.SchemeSets.SelectionRules.Clear();
                foreach (SchemesetFilter schemesetFilter in filter.SchemeSets.IncludedItems.Select(x => x.Item))
                {
                    if (schemesetFilter.Schemes.IsSelectAll)
                    {
                        SchemeSetData schemeset = costingBlock.Schemesets.FirstOrDefault(ss => ss.SettingsId == schemesetFilter.Id);
                        if (schemeset != null && schemeset.Group != null)
                        {
                            schemesetFilter.Schemes.SetIncludeItems(GatherSchemeDataIds(null, schemeset.Group));
                        }
                    }
                    schemesetFilter.Schemes.SelectionRules.Clear();
                }

                EvaluateSelectionRules(costingBlock.Settings, filter.OrgFilter.Settings);
            }

            EvaluateSelectionRules(data.Org.Providers, filter.OrgFilter.Providers);

            EvaluateSelectionRules(data.Sys, filter.SysFilter);

            foreach (PerUserFilter userFilter in filter.UserFilters)
            {
                UserContainer user = data.Users.FirstOrDefault(x => x.Id == userFilter.UserId);
                if (user != null)
                {
                    EvaluateSelectionRules(user, userFilter);
                }
            }
        }

        /// <summary>
        /// Shared by the system container and user containers: settings first, then provider data,
        /// each against its own part of the filter.
        /// </summary>
        private void EvaluateSelectionRules(CommonContainer data, CommonDataFilter filter)
        {
            EvaluateSelectionRules(data.Settings, filter.Settings);

            // evaluate provider data selections
            EvaluateSelectionRules(data.Providers, filter.Providers);
        }

        /// <summary>
        /// Turns provider selections into concrete data ids. Under a select-all provider filter,
        /// missing providers are added and existing ones get select-all on their data ids. A
        /// select-all data-id filter then takes every item id in the provider's group tree.
        /// Otherwise each selection rule's key is walked as a tab-separated group path, and items
        /// in the group reached are added when the rule matches their display name.
        /// </summary>
        private void EvaluateSelectionRules(IEnumerable<ProviderData> providerDatas, ItemFilter<ProviderIdFilter> providerFilter)
        {
            foreach (ProviderData providerData in providerDatas)
            {
                ProviderIdFilter providerIdFilter =
                    providerFilter.IncludedItems.FirstOrDefault(x => x.Item.ProviderId == providerData.Id)?.Item;
                if (providerFilter.IsSelectAll)
                {
                    if (providerIdFilter == null)
                    {
                        providerIdFilter = new ProviderIdFilter
                        {
                            ProviderId = providerData.Id
                        };
                        providerFilter.AddItem(providerIdFilter, true);
                    }
                    else
                    {
                        providerIdFilter.IncludeDataIds.IsSelectAll = true;
                    }
                }

                if (providerIdFilter != null)
                {
                    if (providerIdFilter.IncludeDataIds.IsSelectAll)
                    {
                        providerIdFilter.IncludeDataIds.AddItems(GatherProviderDataIds(providerData.GroupNode), true);
                    }
                    else
                    {
                        foreach (var rule in providerIdFilter.IncludeDataIds.SelectionRules)
                        {
                            // find the group node using the nesting path
                            string[] nodeNames = rule.Key.Split('\t');
                            DataTransferGroupNode currNode = providerData.GroupNode;
                            for (int nodeIndex = 0; nodeIndex < nodeNames.Length && currNode != null; nodeIndex++ )
                            {
                                string nodeName = nodeNames[nodeIndex];
                                if (nodeIndex == 0)
                                {
                                    // Only a non-empty first part must equal the root's
                                    // DisplayName; a mismatch ends the walk with no node.
                                    if (!String.IsNullOrEmpty(nodeName) && currNode.DisplayName != nodeName)
                                    {
                                        currNode = null;
                                    }
                                }
                                else
                                {
                                    // A missing subgroup sets currNode to null, which stops the
                                    // loop and skips the rule.
                                    currNode = currNode.SubGroups.FirstOrDefault(g => g.DisplayName == nodeName);
                                }
                            }
                            if (currNode != null)
                            {
                                SelectionRule selectionRule = rule.Value;
                                foreach (DataTransferItemNode item in currNode.Items)
                                {
                                    if (selectionRule.IsMatch(item.DisplayName))
                                    {
                                        providerIdFilter.IncludeDataIds.AddItem(item.Id, true);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Rules are cleared at both levels once evaluated, leaving only the concrete items.
            providerFilter.SelectionRules.Clear();
            foreach (ISelectedItem<ProviderIdFilter> providerIdFilter in providerFilter.IncludedItems)
            {
                providerIdFilter.Item.IncludeDataIds.SelectionRules.Clear();
            }
        }

        /// <summary>
        /// Select-all is replaced by the SettingsId of every setting present; the rules are cleared
        /// in either case.
        /// </summary>
        private void EvaluateSelectionRules(IEnumerable<SettingsData> settings, ItemFilter<Guid> settingsFilter)
        {
            if (settingsFilter.IsSelectAll)
            {
                settingsFilter.SetIncludeItems(settings.Select(item => item.SettingsId));
            }

            settingsFilter.SelectionRules.Clear();
        }

        /// <summary>
        /// Collects every scheme path below schemeGroup. The root group's own name is not part of
        /// any path. Example: a root with scheme "S1" and child group "G" holding "S2" yields S1
        /// and G, S2.
        /// </summary>
        private IEnumerable<IEnumerable<string>> GatherSchemeDataIds(IEnumerable<string> groupLevel, SchemeGroupData schemeGroup)
        {
            if (groupLevel == null)
            {
                groupLevel = Enumerable.Empty<String>();
            }
            var schemeIdList = new List<IEnumerable<string>>();
            if (schemeGroup.Schemes != null)
            {
                foreach (SchemeData schemeData in schemeGroup.Schemes)
                {
                    schemeIdList.Add(
                        groupLevel.Concat(new[] { schemeData.Name }).ToArray());
                }
            }
            if (schemeGroup.ChildGroups != null)
            {
                foreach (SchemeGroupData childSchemeGroup in schemeGroup.ChildGroups)
                {
                    schemeIdList.AddRange(GatherSchemeDataIds(groupLevel.Concat(new[] { childSchemeGroup.Name }), childSchemeGroup));
                }
            }
            return schemeIdList;
        }

        /// <summary>
        /// The loop condition for AutoSelectDependencies: true when any flag it processes is still
        /// raised, per-user flags included.
        /// </summary>
        private bool AnyFilterChanged(DataFilter filter)
        {
            bool value =
                filter.MaterialCostCategories.AddedItemsToInclude ||
                filter.MaterialLists.AddedItemsToInclude ||
                filter.OrgFilter.Providers.AddedItemsToInclude ||
                filter.OrgFilter.Settings.AddedItemsToInclude ||
                filter.SchemeSets.AddedItemsToInclude ||
                filter.SysFilter.Providers.AddedItemsToInclude ||
                filter.SysFilter.Settings.AddedItemsToInclude;

            if (!value)
            {
                foreach (PerUserFilter userFilter in filter.UserFilters)
                {
                    if (userFilter.Providers.AddedItemsToInclude || userFilter.Settings.AddedItemsToInclude)
                    {
                        value = true;
                        break;
                    }
                }
            }

            return value;
        }
        
        /// <summary>
        /// Walks the group tree, child groups before the group's own schemes, building paths the
        /// same way GatherSchemeDataIds does. Dependencies of each scheme the schemeset's filter
        /// includes are added, with the organization filter as the area-specific target.
        /// </summary>
        private void AutoSelectSchemeDependencies(SchemeSetData schemeset, IEnumerable<String> schemeNesting, SchemeGroupData group, DataFilter filter)
        {
            if (schemeNesting == null)
            {
                schemeNesting = Enumerable.Empty<String>();
            }

            if (group.ChildGroups != null)
            {
                foreach (SchemeGroupData childGroup in group.ChildGroups)
                {
                    var elements = schemeNesting.Concat(new string[] { childGroup.Name });
                    AutoSelectSchemeDependencies(schemeset, elements, childGroup, filter);
                }
            }
            if (group.Schemes != null)
            {
                foreach (SchemeData scheme in group.Schemes)
                {
                    SchemesetFilter schemesetFilter =
                        filter.SchemeSets.IncludedItems.FirstOrDefault(x => x.Item.Id == schemeset.SettingsId)?.Item;
                    bool isItemIncluded = false;
                    if (schemesetFilter != null)
                    {
                        var elements = schemeNesting.Concat(new[] { scheme.Name });
                        isItemIncluded = schemesetFilter.Schemes.IsItemIncluded(elements);
                    }
                    // scheme selection may be random so need to explictly check for either directly or indirectly via a ".*" rule
                    if (isItemIncluded)
                    {
                        AutoSelectDependenciesHelper(filter, scheme.Dependencies, filter.OrgFilter);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false for a null filter. Otherwise it returns what AddItem reports and raises
        /// the filter's flag only when that is true.
        /// </summary>
        private bool AddItemToFilter<T>(ItemFilter<T> filter, T item)
        {
            if (filter == null)
            {
                return false;
            }

            bool value = filter.AddItem(item, false);
            if (value)
            {
                filter.AddedItemsToInclude = true;
            }

            return value;
        }

        /// <summary>
        /// Collects ids into a temporary ItemFilter and returns its included items.
        /// </summary>
        private IEnumerable<string> GatherProviderDataIds(DataTransferGroupNode group)
        {
            var itemFilter = new ItemFilter<String>();
            GatherProviderDataIdsHelper(itemFilter, group);
            return itemFilter.IncludedItems.Select(x => x.Item);
        }

        private void GatherProviderDataIdsHelper(ItemFilter<String> filter, DataTransferGroupNode group)
        {
            if (group != null)
            {
                IEnumerable<String> ids = group.Items.Select(item => item.Id);
                // Adds the items of this group and then recurses into the subgroups, so ids from
                // the whole tree are collected.
                filter.AddItems(ids, true);

                foreach (DataTransferGroupNode subGroup in group.SubGroups)
                {
                    GatherProviderDataIdsHelper(filter, subGroup);
                }
            }
        }

        /// <summary>
        /// Searches depth-first, checking a group's own items before its subgroups; the first match
        /// wins, and a null group or an unknown id gives null.
        /// </summary>
        private static DataTransferItemNode FindProviderDataItem(DataTransferGroupNode group, string itemId)
        {
            if (group == null)
            {
                return null;
            }

            DataTransferItemNode item = group.Items.FirstOrDefault(item2 => item2.Id == itemId);
            if (item == null)
            {
                foreach (DataTransferGroupNode childGroup in group.SubGroups)
                {
                    item = FindProviderDataItem(childGroup, itemId);
                    if (item != null)
                    {
                        break;
                    }
                }
            }
            return item;
        }

        /// <summary>
        /// Rebuilds each ProviderData's GroupNode from its Blob using the provider with the same
        /// id. Provider data whose provider is not registered is left as it is, and any provider
        /// exception is rethrown wrapped.
        /// </summary>
        private static void SetProviderGroupNodes(ReplicaData data, IEnumerable<ProviderData> providerDatas, IEnumerable<IDataTransferProvider> providers)
        {
            foreach (ProviderData providerData in providerDatas)
            {
                IDataTransferProvider provider = providers.FirstOrDefault(item => item.ProviderId == providerData.Id);
                if (provider != null)
                {
                    try
                    {
                        providerData.GroupNode = provider.GetGroupNode(providerData.Blob, data.DBSchemaVersion);
                    }
                    catch (Exception ex)
                    {
                        throw Utilities.CreateProviderException(ex, provider);
                    }
                }
            }
        }

        /// <summary>
        /// Prunes bottom-up. Each child group is filtered first and then removed if it is left with
        /// neither child groups nor schemes, so groups emptied by the filter disappear. Both loops
        /// run backwards so RemoveAt keeps the remaining indexes valid, and the arrays are replaced
        /// at the end.
        /// </summary>
        private void FilterSchemes(IEnumerable<string> schemeNesting, SchemeGroupData group, ItemFilter<IEnumerable<string>> filter)
        {
            if (group.ChildGroups != null)
            {
                var childGroupList = new List<SchemeGroupData>(group.ChildGroups);
                for (int childIndex = childGroupList.Count - 1; childIndex >= 0; childIndex--)
                {
                    SchemeGroupData childGroup = childGroupList[childIndex];
                    var elements = schemeNesting.Concat(new string[] { childGroup.Name });
                    FilterSchemes(elements, childGroup, filter);
                    if ((childGroup.ChildGroups == null || childGroup.ChildGroups.Length == 0) &&
                        (childGroup.Schemes == null || childGroup.Schemes.Length == 0))
                    {
                        childGroupList.RemoveAt(childIndex);
                    }
                }
                group.ChildGroups = childGroupList.ToArray();
            }

            if (group.Schemes != null)
            {
                var schemeList = new List<SchemeData>(group.Schemes);
                for (int schemeIndex = schemeList.Count - 1; schemeIndex >= 0; schemeIndex--)
                {
                    SchemeData scheme = schemeList[schemeIndex];
                    var elements = schemeNesting.Concat(new string[] { scheme.Name });
                    // The path passed in is the same shape used when selecting schemes: parent
                    // group names followed by the scheme name.
                    if (!filter.IsItemIncluded(elements))
                    {
                        schemeList.RemoveAt(schemeIndex);
                    }
                }
                group.Schemes = schemeList.ToArray();
            }
        }

        /// <summary>
        /// A null filter removes every setting; otherwise only settings whose SettingsId the filter
        /// includes are kept, visited backwards for RemoveAt.
        /// </summary>
        private void FilterSettings(IList<SettingsData> settings, ItemFilter<Guid> filter)
        {
            if (filter == null)
            {
                settings.Clear();
            }
            else
            {
                for (int index = settings.Count - 1; index >= 0; index--)
                {
                    if (!filter.IsItemIncluded(settings[index].SettingsId))
                    {
                        settings.RemoveAt(index);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps only provider data with at least one selected id; both null and empty selections
        /// are removed.
        /// </summary>
        private void FilterProviderData(IList<ProviderData> providerDatas)
        {
            for (int index = providerDatas.Count - 1; index >= 0; index--)
            {
                ProviderData providerData = providerDatas[index];
                if (providerData.SelectedDataIds == null || !providerData.SelectedDataIds.Any())
                {
                    providerDatas.RemoveAt(index);
                }
            }
        }
        
        /// <summary>
        /// Chooses the target organization only when the data carries organization content. An
        /// unset target organization turns on matching inside Import. Empty organization data
        /// passes null and false, so no org import happens.
        /// </summary>
        private void DoImport(DataTransferOptions options, ReplicaData data)
        {
            IOrganization targetOrg = null;
            bool matchOrg = false;
            if (!data.Org.IsEmpty)
            {
                targetOrg = options.TargetContextInfo.Organization;
                matchOrg = targetOrg == null;
            }
            this.Import(options.TargetContextInfo.DataContext, data, options.ImportMode, targetOrg, matchOrg, options.ToUsers, options.DataFilter.IsSimplified, options.DataFilter);
        }

        /// <summary>
        /// Looks the source name up in the map without regard to case. When the name is missing and
        /// the container converts to a User, that user is replicated into context and cached under
        /// the name. A null conversion returns null. The map's values serve as the existing users
        /// for the id-clash check, including users created earlier in this import.
        /// </summary>
        private User FindOrCreateTargetUser(IDataContext context, UserContainer sourceUser, Dictionary<String, User> mapTargetUsers, bool useWindowsAuthentication)
        {
            User verifiedTargetUser;
            if (!mapTargetUsers.TryGetValue(sourceUser.Name, out verifiedTargetUser))
            {
                User user = sourceUser.ToUser();
                if (user != null)
                {
                    verifiedTargetUser = ReplicateUser(context, user, mapTargetUsers.Values, useWindowsAuthentication);
                    mapTargetUsers[sourceUser.Name] = verifiedTargetUser;
                }
            }
            return verifiedTargetUser;
        }

        #region ProviderImporterExporter class and derived classes

        /// <summary>
        /// Wraps a set of providers for one area. The area is organization, system or user.
        /// ExportData fills ProviderDatas with group nodes. LoadBlobs and ImportData run a
        /// processor over the ProviderDatas entries whose provider is registered. Each provider is
        /// configured through SetupProvider before it is called.
        /// </summary>
        private abstract class ProviderImporterExporter<T> where T : IDataTransferProvider
        {
            public abstract DependencyArea DependencyArea { get; }

            public IDataContext Context { get; set; }
            public IEnumerable<Guid> ExportOptionIds { get; set; }
            public IEnumerable<T> Providers
            {
                get 
                { 
                    // Returns the map's values, so each provider id appears at most once.
                    return _providerMap.Values; 
                }
                set
                {
                    // Assigning replaces the whole set; null leaves it empty, and providers with a
                    // duplicate ProviderId keep only the last one.
                    _providerMap.Clear();
                    if (value != null)
                    {
                        foreach (T provider in value)
                        {
                            _providerMap[provider.ProviderId] = provider;
                        }
                    }
                }
            }
            public ICollection<ProviderData> ProviderDatas { get; set; }

            private readonly Dictionary<Guid, T> _providerMap = new Dictionary<Guid, T>();

            /// <summary>
            /// Results are combined with OR, so a flag that came in true stays true.
            /// </summary>
            public List<ProviderError> ImportData(SchemaVersion dbVersion, ImportMode importMode, ref bool importedAnyDirtyBlobs)
            {
                var importer = new ProviderDataImporter(dbVersion, importMode);
                List<ProviderError> errors = ProcessData(importer);
                importedAnyDirtyBlobs = importedAnyDirtyBlobs || importer.ImportedAnyDirtyBlobs;

                return errors;
            }
            
            public void LoadBlobs()
            {
                var processor = new ProviderDataBlobLoader();
                ProcessData(processor);
            }

            /// <summary>
            /// Appends to ProviderDatas without clearing it; callers clear the target collection
            /// first. A provider returning a null group node adds nothing, and a provider exception
            /// is rethrown wrapped.
            /// </summary>
            public void ExportData() 
            {
                foreach (T provider in Providers)
                {
                    SetupProvider(provider);

                    DataTransferGroupNode groupNode;
                    try
                    {
                        groupNode = provider.GetGroupNode();
                    }
                    catch (Exception ex)
                    {
                        throw Utilities.CreateProviderException(ex, provider);
                    }
                    if (groupNode != null)
                    {
                        var providerData = new ProviderData
                        {
                            Id = provider.ProviderId, 
                            GroupNode = groupNode
                        };
                        ProviderDatas.Add(providerData);
                    }
                }
            }

            /// <summary>
            /// Called before every provider call, so a provider reused across organizations or
            /// users always picks up the current Context, export options and owner.
            /// </summary>
            protected virtual void SetupProvider(T provider)
            {
                provider.Context = Context;
                provider.SelectedExportOptionIds = ExportOptionIds;
            }

            /// <summary>
            /// Skips ProviderDatas entries whose provider id is not registered. It lets the
            /// processor order the remaining entries and collects errors from those it accepts.
            /// Data and Provider are set on the shared processor before each ProcessData.
            /// </summary>
            private List<ProviderError> ProcessData(ProviderDataProcessor processor)
            {
                var errors = new List<ProviderError>();

                processor.DependencyArea = DependencyArea;
                IEnumerable<ProviderData> matchingProviderDatas = 
                    ProviderDatas.Where(pd => _providerMap.ContainsKey(pd.Id));
                foreach (ProviderData providerData in processor.OrderProviderData(matchingProviderDatas))
                {
                    processor.Data = providerData;
                    if (processor.IsDataProcessable())
                    {
                        T provider = _providerMap[providerData.Id];
                        SetupProvider(provider);
                        processor.Provider = provider;
                        errors.AddRange(processor.ProcessData());
                    }
                }

                return errors;
            }
        }

        private class OrgProviderImporterExporter : ProviderImporterExporter<IOrgDataTransferProvider>
        {
            public IOrganization Org { get; set; }

            protected override void SetupProvider(IOrgDataTransferProvider provider)
            {
                base.SetupProvider(provider);
                // The organization is applied after the base setup, on every call.
                provider.Org = Org;
            }

            public override DependencyArea DependencyArea { get { return DependencyArea.Organization; } }
        }

        private class SysProviderImporterExporter : ProviderImporterExporter<ISystemDataTransferProvider>
        {
            public override DependencyArea DependencyArea { get { return DependencyArea.System; } }
        }

        private class UserProviderImporterExporter : ProviderImporterExporter<IUserDataTransferProvider>
        {
            public Guid UserId { get; set; }

            protected override void SetupProvider(IUserDataTransferProvider provider)
            {
                base.SetupProvider(provider);
                // Reassigned on every setup, so changing UserId between runs retargets the same
                // providers.
                provider.UserId = UserId;
            }

            public override DependencyArea DependencyArea { get { return DependencyArea.User; } }
        }

        /// <summary>
        /// Carries the current entry, provider and area between ProviderImporterExporter and the
        /// subclass. The default ordering returns the entries unchanged.
        /// </summary>
        private abstract class ProviderDataProcessor
        {
            public DependencyArea DependencyArea { get; set; }
            public ProviderData Data { get; set; }
            public IDataTransferProvider Provider { get; set; }

            public abstract bool IsDataProcessable();
            public abstract List<ProviderError> ProcessData();
            public virtual IEnumerable<ProviderData> OrderProviderData(IEnumerable<ProviderData> providerDataCollection)
            {
                return providerDataCollection;
            }
        }

        private class ProviderDataBlobLoader : ProviderDataProcessor
        {
            public override bool IsDataProcessable()
            {
                // Entries with no selected ids are not loaded, so no blob is fetched for them.
                return Data.SelectedDataIds != null && Data.SelectedDataIds.Any();
            }

            public override List<ProviderError> ProcessData()
            {
                try
                {
                    // The blob holds only the selected ids; a provider exception is rethrown
                    // wrapped.
                    Data.Blob = Provider.ExportData(Data.SelectedDataIds);
                    return new List<ProviderError>();
                }
                catch (Exception ex)
                {
                    throw Utilities.CreateProviderException(ex, Provider);
                }
            }
        }

        private class ProviderDataImporter : ProviderDataProcessor
        {
            private readonly SchemaVersion _dbVersion;
            private readonly ImportMode _importMode;
            private bool _importedAnyDirtyBlobs;

            public ProviderDataImporter(SchemaVersion dbVersion, ImportMode importMode)
            {
                _dbVersion = dbVersion;
                _importMode = importMode;
            }

            public bool ImportedAnyDirtyBlobs { get { return _importedAnyDirtyBlobs; } }

            public override bool IsDataProcessable()
            {
                // An entry is imported only when it has both a blob and a non-empty selection.
                return Data.Blob != null && Data.SelectedDataIds != null && Data.SelectedDataIds.Any();
            }

            public override List<ProviderError> ProcessData()
            {
                // Set before the import is attempted, so it stays set even if the provider then
                // throws.
                if (Provider.ImportsDirtyBlobs)
                {
                    _importedAnyDirtyBlobs = true;
                }

                try
                {
                    // clear errors before incrementally logging and displaying them for each provider
                    Provider.ErrorMessages.Clear();
                    Provider.ImportData(Data.Blob, _dbVersion, Data.SelectedDataIds, _importMode);
                    // Each message left by the provider becomes a ProviderError tagged with that
                    // provider's id and name.
                    return Provider.ErrorMessages
                                   .Select(x => new ProviderError
                                   {
                                       ProviderId = Provider.ProviderId,
                                       ProviderName = Provider.ProviderName,
                                       ErrorMessage = x
                                   })
                                   .ToList();
                }
                catch (Exception ex)
                {
                    throw Utilities.CreateProviderException(ex, Provider);
                }
            }

            #region ordering provider data due to dependencies

            /// <summary>
            /// One node of the dependency graph: every ProviderData for one provider id in input
            /// order, the ids of providers it depends on, and its visit state for the depth-first
            /// ordering.
            /// </summary>
            private class ProviderDataAndDependencies
            {
                private readonly Guid _providerId;
                private readonly LinkedList<ProviderData> _providerData;
                private readonly HashSet<Guid> _dependentProviderIds;
                private ProviderDependencyState _state;

                public ProviderDataAndDependencies(Guid providerId)
                {
                    _providerId = providerId;

                    _dependentProviderIds = new HashSet<Guid>();
                    _providerData = new LinkedList<ProviderData>();
                    _state = ProviderDependencyState.Unprocessed;
                }

                public Guid ProviderId { get { return _providerId; } }
                public LinkedList<ProviderData> ProviderData { get { return _providerData; } }
                public HashSet<Guid> DependentProviderIds { get { return _dependentProviderIds; } }

                public ProviderDependencyState State { get { return _state; } set { _state = value; } }
            }

            /// <summary>
            /// Processing marks a node whose dependencies are still being visited; meeting it again
            /// means a cycle.
            /// </summary>
            private enum ProviderDependencyState
            {
                Unprocessed,
                Processing,
                Processed
            }

            /// <summary>
            /// Build up dependency data for the providers from the DependencyData nodes that refer
            /// to other providers' usage (type: DependencyType.CustomData).
            /// Then order the data into a list in an approximate order for dependencies to be resolved.
            /// </summary>
            public override IEnumerable<ProviderData> OrderProviderData(IEnumerable<ProviderData> providerDataCollection)
            {
                // Groups the entries by provider id, keeping their input order within each group.
                var providerDataDependencies = new Dictionary<Guid, ProviderDataAndDependencies>();
                foreach (ProviderData providerData in providerDataCollection)
                {
                    ProviderDataAndDependencies providerDataDependency;
                    if (!providerDataDependencies.TryGetValue(providerData.Id, out providerDataDependency))
                    {
                        providerDataDependency = new ProviderDataAndDependencies(providerData.Id);
                        providerDataDependencies.Add(providerData.Id, providerDataDependency);
                    }
                    providerDataDependency.ProviderData.AddLast(providerData);

                    if (providerData.SelectedDataIds != null)
                    {
                        foreach (ISelectedItem<String> selectedDataId in providerData.SelectedDataIds)
                        {
                            DataTransferItemNode providerItem = FindProviderDataItem(providerData.GroupNode, selectedDataId.Item);
                            if (providerItem != null)
                            {
                                foreach (DependencyData dependency in providerItem.Dependencies.GetItems())
                                {
                                    if (dependency.DepType == DependencyType.CustomData)
                                    {
                                        // Only custom-data dependencies of this area, or with no
                                        // area, count as edges; a provider depending on itself is
                                        // ignored.
                                        if (dependency.DepArea == DependencyArea.Unspecified || dependency.DepArea == DependencyArea)
                                        {
                                            if (dependency.Id != providerData.Id)
                                            {
                                                providerDataDependency.DependentProviderIds.Add(dependency.Id);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // create an ordered list so that it will be roughly in order by class dependencies
                var orderedProviderIds = new List<Guid>();
                // Dependencies come before dependents. Example: A depends on B and B on C, giving
                // the order C, B, A. Dependencies on providers absent from this import are
                // ignored.
                foreach (Guid providerId in providerDataDependencies.Keys)
                {
                    AddProviderAndDependencies(providerDataDependencies, providerId, orderedProviderIds);
                }

                var sortedProviderDataList = new List<ProviderData>();
                foreach (Guid providerId in orderedProviderIds)
                {
                    sortedProviderDataList.AddRange(providerDataDependencies[providerId].ProviderData);
                }
                return sortedProviderDataList;
            }

            /// <summary>
            /// Visits depth-first and appends a provider after all of its dependencies. An
            /// Unprocessed node is marked Processing, its dependencies are visited, and it is then
            /// appended. A Processed node is skipped. Meeting a Processing node logs a cycle
            /// warning and stops that branch. Example: with A and B depending on each other,
            /// visiting A gives the order B, A.
            /// </summary>
            private static void AddProviderAndDependencies(IDictionary<Guid, ProviderDataAndDependencies> providerDataDependencies,
                Guid providerId, List<Guid> sortedList)
            {
                ProviderDataAndDependencies providerDataDependency;
                if (!providerDataDependencies.TryGetValue(providerId, out providerDataDependency))
                {
                    return;
                }

                switch (providerDataDependency.State)
                {
                    case ProviderDependencyState.Processing:
                        const string message = "Dependency cycle detected among data providers during an import! To avoid the possibility of foreign key exceptions, ensure that the data providers do not have cyclic dependencies.";
                        var tags = new Dictionary<String, Object>();
                        tags["Provider Id"] = providerDataDependency.ProviderId;
                        tags["Dependent Provider Ids"] = String.Join(", ", providerDataDependency.DependentProviderIds.Select(id => id.ToString()));
                        // Only a warning is logged; the ordering continues and each provider in
                        // the cycle is still appended exactly once.
                        SuiteLogger.Instance.WriteWarning(message, tags);
                        break;

                    case ProviderDependencyState.Unprocessed:
                        providerDataDependency.State = ProviderDependencyState.Processing;
                        foreach (Guid dependentProviderId in providerDataDependency.DependentProviderIds)
                        {
                            AddProviderAndDependencies(providerDataDependencies, dependentProviderId, sortedList);
                        }
                        providerDataDependency.State = ProviderDependencyState.Processed;
                        sortedList.Add(providerId);
                        break;
                }
            }
            #endregion
        }
        #endregion
    }
}
