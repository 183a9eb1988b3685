namespace LormeNix.Reporting.Helper.Settings
{
    #region Using Statements

    using System;
    using System.Collections.Generic;
    using System.Data.SqlTypes;
    using System.Globalization;
    using System.Text;

    using LormeNix.Foundation.Core.Globalization;
    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.Reporting.BusinessEntities.Output;
    using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
    using LormeNix.Reporting.BusinessEntities.Settings;
    using LormeNix.Reporting.BusinessManagers.Helpers;
    using LormeNix.Reporting.BusinessManagers.Output;
    using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
    using LormeNix.Reporting.BusinessManagers.Settings;
    using LormeNix.Reporting.Helper.ReportEngine;
    using LormeNix.Reporting.ReportEngine.Core;
    using LormeNix.Reporting.ReportEngine.CustomReportItems;
    using LormeNix.Reporting.ReportEngine.DataCollation;
    using LormeNix.Reporting.ReportEngine.DataProvider;
    using LormeNix.Reporting.Resources;

    #endregion

    /// <summary>
    /// Helper methods for loading, saving and summarising report definition settings.
    /// </summary>
    public static class ReportDefinitionSettingsHelper
    {
        #region Public Methods

        /// <summary>
        /// Clones the specified hierarchy of settings, resolving any inheritance along the way.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <returns>The cloned settings.</returns>
        public static IDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> CloneHierarchy
        (
            IEnumerable<KeyValuePair<ReportingSettingsOwnerType, ReportDefinitionSettings>> settings
        )
        {
            // Clone the hierarcy
            SortedDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> clonedSettings
                = new SortedDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings>();
            // Each value is cloned before inheritance is resolved, so the caller's settings
            // objects are never changed by this method.
            foreach (var entry in settings)
            {
                clonedSettings[entry.Key] = entry.Value.Clone() as ReportDefinitionSettings;
            }

            // Resolve all inheritance
            List<ReportingSettingsOwnerType> ownerTypeOrder = new List<ReportingSettingsOwnerType>(clonedSettings.Keys);
            // Sorting by the manager's comparer puts the broadest level first, so each narrower
            // level inherits from the one before it rather than in key order.
            ownerTypeOrder.Sort(ReportingSettingsManagerBC.CompareSettingsOwnerTypes);

            // This stays null for the first level, which has nothing to inherit from.
            ReportDefinitionSettings previousSettings = null;
            foreach (ReportingSettingsOwnerType ownerType in ownerTypeOrder)
            {
                ReportDefinitionSettings thisSettings;
                // The keys come from the dictionary itself, so this lookup always succeeds and
                // thisSettings is never left unassigned for the next iteration.
                if (clonedSettings.TryGetValue(ownerType, out thisSettings))
                {
                    // Apply the inheritance
                    if (previousSettings != null)
                    {
                        // Each level inherits only from the nearest broader level in the map. That
                        // level has already inherited from its own predecessor, so the effect
                        // accumulates down the chain.
                        thisSettings.Inherit(previousSettings);
                    }
                }

                // Record the previous settings for the next iteration
                previousSettings = thisSettings;
            }

            // The returned map is ordered by the owner type's default ordering, not by the
            // inheritance order used above.
            return clonedSettings;
        }

        /// <summary>
        /// Gets the current settings for the specified target.
        /// </summary>
        /// <param name="userId">The ID of the user to work as when retrieving the settings.</param>
        /// <param name="targetId">The ID of the target to retrieve the settings for.</param>
        /// <param name="targetType">The type of the target.</param>
        /// <param name="allowedOwnerTypes">The settings owners that the user is allowed to edit.</param>
        /// <returns>The settings.</returns>
        public static IDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> GetSettings
        (
            Guid userId,
            Guid targetId,
            SettingsTargetType targetType,
            IEnumerable<ReportingSettingsOwnerType> allowedOwnerTypes)
        {
            // Special case, this is for a cri
            if (targetType == SettingsTargetType.CriConfiguration)
            {
                // A custom report item target is treated as a scheme. It has no report definition,
                // defaults or scheme inheritance.
                return GetSchemeSettings(targetId, userId, allowedOwnerTypes);
            }

            // Retrieve the report definition and settings that will be used as defaults
            ReportSettings lormeNixDefaultSettings;
            CriSettings lormeNixDefaultCriSettings;

            // Both out values stay null when the target is neither a found report nor a found
            // definition. The load below then gives LormeNixDefault empty settings.
            ReportDefn reportDef = GetReportDefinitionFromTarget(targetType, targetId, out lormeNixDefaultSettings, out lormeNixDefaultCriSettings);

            ReportDefinitionSettings optionalInheritedSettings = null;

            // We need to inherit settings based upon the scheme settings
            if (targetType == SettingsTargetType.OutputReport)
            {
                // The report is read a second time here because the call above returns only the
                // loaded definition, not the report entity.
                OutputReport moduleReport = ManagerBCMapper.Instance.GetManagerBC<OutputReportManagerBC, OutputReport>().Get(targetId, null);
                if (moduleReport != null && moduleReport.ReportDefinition != null)
                {
                    // The scheme-level settings of the report's definition become the starting
                    // point for the report's own broadest level. This lets report settings inherit
                    // what was set on the definition.
                    optionalInheritedSettings = GetSettings(userId, moduleReport.ReportDefinition, reportDef, ReportingSettingsOwnerType.Scheme);
                }
            }

            // Now retrieve
            return GetSettings(userId, targetId, reportDef, lormeNixDefaultSettings, lormeNixDefaultCriSettings, allowedOwnerTypes, optionalInheritedSettings);
        }

        /// <summary>
        /// Gets the current settings for the specified target.
        /// </summary>
        /// <param name="userId">The ID of the user to work as when retrieving the settings.</param>
        /// <param name="target">The target.</param>
        /// <param name="optionalReport">The optional report.</param>
        /// <param name="ownerType">The owner type.</param>
        /// <returns>The settings.</returns>
        public static ReportDefinitionSettings GetSettings(Guid userId, BaseEntity target, ReportDefn optionalReport, ReportingSettingsOwnerType ownerType)
        {
            // This asks for a single owner type. The ranged load still reads every broader level
            // up to it, so the result already has those levels inherited.
            ReportingSettingsOwnerType[] ownerTypes = new ReportingSettingsOwnerType[] { ownerType };
            ReportDefinitionSettings settings;
            // A missing entry means no level could be loaded, for example when the owner type list
            // is empty. The caller then gets null.
            if (!GetSettings(userId, target, optionalReport, ownerTypes).TryGetValue(ownerType, out settings))
                settings = null;

            return settings;
        }

        /// <summary>
        /// Gets the current settings for the specified target.
        /// </summary>
        /// <param name="userId">The ID of the user to work as when retrieving the settings.</param>
        /// <param name="target">The target.</param>
        /// <param name="optionalReport">The optional report.</param>
        /// <param name="allowedOwnerTypes">The settings owners that the user is allowed to edit.</param>
        /// <returns>The settings.</returns>
        public static IDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> GetSettings
        (
            Guid userId,
            BaseEntity target,
            ReportDefn optionalReport,
            IEnumerable<ReportingSettingsOwnerType> allowedOwnerTypes
        )
        {
            // Special case, this is for a cri
            OutputScheme optionalScheme = target as OutputScheme;
            if (optionalScheme != null)
            {
                // An OutputScheme target goes through the scheme path. In that case optionalReport
                // is ignored.
                return GetSchemeSettings(optionalScheme, userId, allowedOwnerTypes);
            }

            // Retrieve the report definition and settings that will be used as defaults
            ReportDefinitionSettings optionalInheritedSettings = null;
            ReportSettings lormeNixDefaultSettings = null;
            CriSettings lormeNixDefaultCriSettings = null;

            ReportDefn reportDef = optionalReport;
            // Without a supplied definition, it is loaded from the entity along with the entity's
            // defaults. With one, only the defaults are taken from the entity, so the definition
            // is not loaded twice.
            if (reportDef == null)
            {
                reportDef = GetReportDefinitionFromEntity(target, out lormeNixDefaultSettings, out lormeNixDefaultCriSettings);

                OutputReport report = target as OutputReport;
                if (report != null && report.ReportDefinition != null)
                {
                    // For a report, the scheme-level settings of its definition are inherited.
                    // This matches the Guid-based overload.
                    optionalInheritedSettings = GetSettings(userId, report.ReportDefinition, reportDef, ReportingSettingsOwnerType.Scheme);
                }
            }
            else
            {
                OutputReport report = target as OutputReport;
                if (report == null)
                {
                    ReportDefinition definition = target as ReportDefinition;
                    if (definition != null)
                    {
                        // A plain definition has no broader inherited settings. Only its own
                        // stored values act as the defaults.
                        lormeNixDefaultSettings = definition.ReportSettings;
                        lormeNixDefaultCriSettings = definition.CustomReportItemSettings;
                    }
                }
                else
                {
                    // The supplied definition is reused here to build the inherited scheme
                    // settings, so it must describe the report's definition.
                    if (report.ReportDefinition != null)
                        optionalInheritedSettings = GetSettings(userId, report.ReportDefinition, reportDef, ReportingSettingsOwnerType.Scheme);
                    lormeNixDefaultSettings = report.ReportSettings;
                    lormeNixDefaultCriSettings = report.CustomReportItemSettings;
                }
            }

            // target must not be null here. Its Id is read even when neither cast matched.
            return GetSettings(userId, target.Id, reportDef, lormeNixDefaultSettings, lormeNixDefaultCriSettings, allowedOwnerTypes, optionalInheritedSettings);
        }

        /// <summary>
        /// Saves the specified changes to a settings target.
        /// </summary>
        /// <param name="targetId">The target id.</param>
        /// <param name="userId">The user if  of the user making the changes.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="ownedSettings">The changes to save.</param>
        /// <returns></returns>
        public static List<BrokenRule> SaveChanges
        (
            Guid targetId,
            Guid userId,
            SettingsTargetType targetType,
            IEnumerable<KeyValuePair<ReportingSettingsOwnerType, ReportDefinitionSettings>> ownedSettings
        )
        {
            // The default is a normal save, where only editable levels are written.
            return SaveChanges(targetId, userId, targetType, ownedSettings, false);//do not apply changes as a 'Save As'
        }

        /// <summary>
        /// Saves the specified changes to a settings target.
        /// </summary>
        /// <param name="targetId">The target id.</param>
        /// <param name="userId">The user if  of the user making the changes.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="ownedSettings">The changes to save.</param>
        /// <param name="isSaveAs">Need to do changes as a 'Save As'</param>
        /// <returns></returns>
        public static List<BrokenRule> SaveChanges
        (
            Guid targetId,
            Guid userId,
            SettingsTargetType targetType,
            IEnumerable<KeyValuePair<ReportingSettingsOwnerType, ReportDefinitionSettings>> ownedSettings,
            bool isSaveAs
        )
        {
            ChangedEntity[] changes
                = CalculateChanges(targetId, userId, targetType, ownedSettings, isSaveAs);

            // The manager is not called when nothing changed, and an empty rule list is returned
            // instead.
            if (changes.Length > 0)
            {
                return ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>().UpdateChanges(changes);
            }

            return new List<BrokenRule>();
        }

        /// <summary>
        /// Calculates the changes required to save the specified settings.
        /// </summary>
        /// <param name="targetId">The target id.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="ownedSettings">The changes.</param>
        /// <returns></returns>
        public static ChangedEntity[] CalculateChanges
        (
            Guid targetId,
            Guid userId,
            SettingsTargetType targetType,
            IEnumerable<KeyValuePair<ReportingSettingsOwnerType, ReportDefinitionSettings>> ownedSettings
        )
        {
            return CalculateChanges(targetId, userId, targetType, ownedSettings, false);//do not apply changes as a 'Save As'
        }

        /// <summary>
        /// Calculates the changes required to save the specified settings.
        /// </summary>
        /// <param name="targetId">The target id.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="ownedSettings">The changes.</param>
        /// <param name="isSaveAs">Need to do changes as a 'Save As'</param>
        /// <returns></returns>
        public static ChangedEntity[] CalculateChanges
        (
            Guid targetId,
            Guid userId,
            SettingsTargetType targetType,
            IEnumerable<KeyValuePair<ReportingSettingsOwnerType, ReportDefinitionSettings>> ownedSettings,
            bool isSaveAs
        )
        {
            List<ChangedEntity> changes = new List<ChangedEntity>();

            // Retrieve the existing settings
            ReportingSettingsManagerBC settingsManager = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>();
            // The capacity of 4 is only a sizing hint. The list grows if more levels are given.
            List<ReportingSettingsOwnerType> ownerIdsToLoad = new List<ReportingSettingsOwnerType>(4);

            //To do 'Save As' we do not need 'CanEdit' property as the settings are not stored into the Database.
            foreach (KeyValuePair<ReportingSettingsOwnerType, ReportDefinitionSettings> entry in ownedSettings)
            {
                // On a normal save only editable levels are loaded and written. A 'Save As' takes
                // every level supplied.
                if (isSaveAs || entry.Value.CanEdit)
                    ownerIdsToLoad.Add(entry.Key);
            }
            IDictionary<ReportingSettingsOwnerType, ReportingSettings> existing
                = settingsManager.GetByTargetAndOwnerTypes(targetId, userId, ownerIdsToLoad);
            EntityCache<ReportingSettings> cache = EntityCacheFactory.Instance.GetCache<ReportingSettings>();

            // Save each owner
            foreach (KeyValuePair<ReportingSettingsOwnerType, ReportDefinitionSettings> entry in ownedSettings)
            {
                //To do 'Save As' we do not need 'CanEdit' property as the settings are not stored into the Database.
                if (isSaveAs || entry.Value.CanEdit)
                {  
                    // Try and retrieve the existing settings for this owner (but only if it is for the same user_)
                    ReportingSettings currentSettings;
                    // The owner id is derived from the level and the user, so an existing record
                    // counts as this owner's only when its OwnerId matches.
                    Guid ownerId = LoggedInUserHelper.OwnerIdFromType(entry.Key, userId);
                    ReportingSettings updatedSettings;
                    // A stored record for the same level but a different owner is not reused. A
                    // new record is built instead, so another owner's entry is never overwritten.
                    if (existing.TryGetValue(entry.Key, out currentSettings) && currentSettings.OwnerId == ownerId)
                    {
                        // Make a copy to work upon
                        updatedSettings = currentSettings.Clone() as ReportingSettings;
                    }
                    else
                    {
                        // Can't use the existing, this is a new owner for this target
                        currentSettings = null;
                        // New records get a fresh id and are bound to this level, owner, target
                        // type and target.
                        updatedSettings = new ReportingSettings(Guid.NewGuid(), true, entry.Key, ownerId, targetType, targetId);
                    }

                    // Let the entry tell us what to save
                    if (entry.Value.Save(updatedSettings))
                    {
                        // A null currentSettings here means an insert. Otherwise the difference
                        // between the clone and the original becomes an update.
                        changes.AddRange(ManagerBCHelper.GetChanges(currentSettings, updatedSettings, cache));
                    }
                    else if (currentSettings != null)
                    {
                        // There are no settings left at this owner, delete the existing setting entry
                        updatedSettings = null;
                        // Passing a null new value asks for the existing record to be deleted,
                        // because Save reported nothing left to store at this level.
                        changes.AddRange(ManagerBCHelper.GetChanges(currentSettings, updatedSettings, cache));
                    }
                }
            }

            return changes.ToArray();
        }

        /// <summary>
        /// Summarises the specified settings
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <returns>A summary of the settings</returns>
        public static string SummariseSettings(IDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> settings)
        {
            // Build the owner list
            if (settings != null)
            {
                bool anyOwnersDefined = false;
                StringBuilder ownerList = new StringBuilder();

                // Sort the owners in display order
                List<ReportingSettingsOwnerType> ownerTypes = new List<ReportingSettingsOwnerType>(settings.Count);
                foreach (KeyValuePair<ReportingSettingsOwnerType, ReportDefinitionSettings> entry in settings)
                {
                    // Only levels the user may edit are listed. Non-editable levels never appear
                    // in the summary, even when they hold values.
                    if (entry.Value.CanEdit)
                    {
                        ownerTypes.Add(entry.Key);
                    }
                }
                ownerTypes.Sort(ReportingSettingsManagerBC.CompareSettingsOwnerTypes);

                foreach (ReportingSettingsOwnerType ownerType in ownerTypes)
                {
                    // Although not strictly correct, we will say a level is set if its NOT EMPTY
                    if (!settings[ownerType].IsEmpty)
                    {
                        anyOwnersDefined = true;

                        if (ownerList.Length > 0)
                        {
                            ownerList.Append(", ");
                        }
                        ownerList.Append(ReportingSettingsManagerBC.GetNameOfOwnerType(ownerType));
                    }
                }

                // Build the text to be displayed
                if (anyOwnersDefined)
                {
                    string format = ReportingResourceHelper.GetResourceString("ReportDefinitionSettings_SummaryFormat");
                    // The format resource receives the comma-separated level names as its only
                    // argument.
                    return string.Format(CultureInfo.CurrentUICulture, format, ownerList.ToString());
                }
            }

            // No custom settings
            return ReportingResourceHelper.GetResourceString("ReportDefinitionSettings_SummaryNone");
        }

        /// <summary>
        /// Summarises the specified settings.
        /// </summary>
        /// <param name="localSettings">The settings.</param>
        /// <param name="sharedSettings">The shared settings.</param>
        /// <param name="referencedSharedSettingIds">The ids of the shared settings that are currently referenced locally.</param>
        /// <returns>A summary of the settings</returns>
        public static string SummariseSplitSettings(
            IDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> localSettings,
            IDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> sharedSettings,
            HashSet<Guid> referencedSharedSettingIds)
        {
            // Build the owner list
            if (localSettings != null)
            {
                // sharedSettings must not be null when localSettings is not null, because it is
                // enumerated below.
                StringBuilder ownerList = new StringBuilder();

                // Sort the owners in display order
                HashSet<ReportingSettingsOwnerType> relevantOwners
                    = new HashSet<ReportingSettingsOwnerType>(localSettings.Keys);
                // All local levels are considered. Shared levels are added only when they are
                // editable and non-empty.
                foreach (KeyValuePair<ReportingSettingsOwnerType, ReportDefinitionSettings> entry in sharedSettings)
                {
                    if (!entry.Value.IsEmpty && entry.Value.CanEdit)
                    {
                        relevantOwners.Add(entry.Key);
                    }
                }
                List<ReportingSettingsOwnerType> ownerTypes = new List<ReportingSettingsOwnerType>(relevantOwners);
                ownerTypes.Sort(ReportingSettingsManagerBC.CompareSettingsOwnerTypes);

                foreach (ReportingSettingsOwnerType ownerType in ownerTypes)
                {
                    ReportDefinitionSettings ownerSettings;
                    bool ownerHasSettings = false;
                    // A local level that is editable and non-empty is enough. The shared check
                    // below is skipped for it, so a level is never counted twice.
                    if (localSettings.TryGetValue(ownerType, out ownerSettings) && ownerSettings.CanEdit)
                    {
                        // Ignore changes to the shared settings used by this report
                        // otherwise we get duplicate results when a shared setting record is the only one found for the owner
                        ownerHasSettings = !ownerSettings.IsEmpty;
                    }

                    if (!ownerHasSettings && sharedSettings.TryGetValue(ownerType, out ownerSettings) && ownerSettings.CanEdit)
                    {
                        // Shared settings count only when a setting referenced by this report is
                        // set. Changes to shared records this report does not use are ignored.
                        ownerHasSettings = ownerSettings.AnySet(referencedSharedSettingIds);
                    }

                    if (ownerHasSettings)
                    {
                        if (ownerList.Length > 0)
                        {
                            ownerList.Append(", ");
                        }
                        ownerList.Append(ReportingSettingsManagerBC.GetNameOfOwnerType(ownerType));
                    }
                }

                // Build the text to be displayed
                if (ownerList.Length > 0)
                {
                    string format = ReportingResourceHelper.GetResourceString("ReportDefinitionSettings_SummaryFormat");
                    return string.Format(CultureInfo.CurrentUICulture, format, ownerList.ToString());
                }
            }

            // No custom settings
            return ReportingResourceHelper.GetResourceString("ReportDefinitionSettings_SummaryNone");
        }

        /// <summary>
        /// Creates the settings definition for a single group, located at the specified path.
        /// </summary>
        /// <param name="itemPath">The report item path.</param>
        /// <param name="itemType">Type of the item.</param>
        /// <param name="settingsManager">The settings manager.</param>
        /// <param name="optionalSettingValues">The optional settings values.</param>
        /// <returns>The built settings group.</returns>
        public static ReportDefinitionSettings CreateSingleGroupSettings(
            string itemPath,
            String itemType,
            ICriSettingsManager settingsManager,
            CriSetting optionalSettingValues)
        {
            return
                CreateSingleGroupSettings(
                    itemPath,
                    itemType,
                    settingsManager,
                    optionalSettingValues,
                    null);
        }

        /// <summary>
        /// Creates the settings definition for a single group, located at the specified path.
        /// </summary>
        /// <param name="itemPath">The report item path.</param>
        /// <param name="itemType">Type of the item.</param>
        /// <param name="settingsManager">The settings manager.</param>
        /// <param name="optionalSettingValues">The optional settings values.</param>
        /// <param name="optionalDisplayName">Display name for the group.</param>
        /// <returns>
        /// The built settings group.
        /// </returns>
        public static ReportDefinitionSettings CreateSingleGroupSettings(
            string itemPath,
            String itemType,
            ICriSettingsManager settingsManager,
            CriSetting optionalSettingValues, string optionalDisplayName)
        {
            ReportDefinitionSettingGroup group =
                CreateSettingsGroup(
                    itemPath,
                    itemType,
                    settingsManager,
                    optionalSettingValues,
                    optionalDisplayName);

            // The result holds exactly one group, keyed by the item path.
            return new ReportDefinitionSettings(new KeyValuePair<string, ReportDefinitionSettingGroup>[] { new KeyValuePair<string, ReportDefinitionSettingGroup>(itemPath, group) });
        }

        /// <summary>
        /// Creates the settings group.
        /// </summary>
        /// <param name="itemPath">The item path.</param>
        /// <param name="itemType">Type of the item.</param>
        /// <param name="settingsManager">The settings manager.</param>
        /// <param name="optionalSettingValues">The optional setting values.</param>
        /// <returns></returns>
        internal static ReportDefinitionSettingGroup CreateSettingsGroup(
            string itemPath,
            String itemType,
            ICriSettingsManager settingsManager,
            CriSetting optionalSettingValues)
        {
            return
                CreateSettingsGroup(
                    itemPath,
                    itemType,
                    settingsManager,
                    optionalSettingValues,
                    null);
        }

        /// <summary>
        /// Creates the settings group.
        /// </summary>
        /// <param name="itemPath">The item path.</param>
        /// <param name="itemType">Type of the item.</param>
        /// <param name="settingsManager">The settings manager.</param>
        /// <param name="optionalSettingValues">The optional setting values.</param>
        /// <param name="optionalDisplayName">Display name for the group.</param>
        /// <returns></returns>
        internal static ReportDefinitionSettingGroup CreateSettingsGroup(
            string itemPath,
            String itemType,
            ICriSettingsManager settingsManager,
            CriSetting optionalSettingValues,string optionalDisplayName)
        {
            ReportDefinitionSettingGroup group = null;            

            // A blank or whitespace display name falls back to the constructor without a name.
            if (!string.IsNullOrWhiteSpace(optionalDisplayName))
            {
                group = new ReportDefinitionSettingGroup(itemPath, itemType, optionalDisplayName);
            }
            else
            {
                group = new ReportDefinitionSettingGroup(itemPath, itemType);
            }

            group.Description = settingsManager.GetCriDescription();

            List<CriSettingDefinition> settingDefinitions = settingsManager.GetSettingDefinitions();
            if (settingDefinitions != null && settingDefinitions.Count > 0)
            {
                for (int i = 0; i < settingDefinitions.Count; i++)
                {
                    CriSettingDefinition settingDefinition = settingDefinitions[i];
                    // Values are looked up by definition name. A missing or null value source
                    // gives a null value, so the setting is built from its definition alone.
                    CriSettingValue settingValue = optionalSettingValues == null ? null : optionalSettingValues[settingDefinition.Name];

                    // The list index is passed as each setting's position, so the order of the
                    // definitions decides the order of the settings.
                    ReportDefinitionSetting setting = new ReportDefinitionSetting(settingDefinition, settingValue, i);
                    group.AddSetting(setting);
                }

                // Compile runs only once settings were added. An item with no definitions returns
                // a group holding only its description.
                group.Compile();
            }

            return group;
        }

        /// <summary>
        /// Applies the processing settings to a processing command.
        /// This does not apply to any parameters passed in at this stage.
        /// If they exist then they will have been converted into CriSetting values;
        /// </summary>
        /// <param name="instanceId">The instance id.</param>
        /// <param name="command">The command to change the settings for.</param>
        /// <param name="settings">The settings.</param>
        /// <returns>The xml representation of the settings used, empty if no settings were found.</returns>
        public static string ApplyProcessingCommandSettings(Guid instanceId, ProcessingCommand command, CriSettings settings)
        {
            ICriSettingsManager settingManager = command as ICriSettingsManager;
            string settingsValueXml = string.Empty;

            if (settingManager != null)
            {
                // Stored CRI settings are keyed by the upper-case form of the instance id. A
                // differently cased key would not be found.
                string processingCommandId = instanceId.ToString().ToUpperInvariant();

                CriSetting settingsValue = settings[processingCommandId];
                Dictionary<string, object> settingsDictionary;
                if (settingsValue != null)
                {
                    // The raw stored value is returned as XML before it is converted for runtime
                    // use.
                    settingsValueXml = settingsValue.ToXml();

                    settingsDictionary = CriSettingsHelper.ProcessSettingValues(settingManager, RuntimeDataHelper.CreateRuntimeCriSetting(settingsValue));
                }
                else
                {
                    // When nothing is stored, an empty dictionary is still applied, so the command
                    // always receives an ApplySettings call.
                    settingsDictionary = new Dictionary<string, object>();
                }
                settingManager.ApplySettings(settingsDictionary);
            }

            return settingsValueXml;
        }

        /// <summary>
        /// Reindexes scheme settings by node, returning a dictionary that links node id to single group settings.
        /// This method is useful when using scheme level settings to configure CRIs.
        /// </summary>
        /// <param name="schemeSettings">The scheme settings.</param>
        /// <returns>The reindexed settings.</returns>
        public static IDictionary<String, ReportDefinitionSettings> ReindexSettingsByNode(ReportDefinitionSettings schemeSettings)
        {
            Dictionary<string, ReportDefinitionSettings> reIndexedSettings = new Dictionary<string, ReportDefinitionSettings>();

            // One array is reused for every group. This assumes the constructor does not keep a
            // reference to the array.
            KeyValuePair<string, ReportDefinitionSettingGroup>[] groupArray = new KeyValuePair<string, ReportDefinitionSettingGroup>[1];

            // For each group ...
            foreach (ReportDefinitionSettingGroup group in schemeSettings.Groups)
            {
                // Check if we already have settings for that node ...
                ReportDefinitionSettings settingsForNode;
                // Only the first group for each item path is kept. Later groups with the same path
                // are skipped.
                if (!reIndexedSettings.TryGetValue(group.ReportItemPath, out settingsForNode))
                {
                    // Make a single group settings for it ...
                    groupArray[0] = new KeyValuePair<string,ReportDefinitionSettingGroup>(group.ReportItemPath, group);
                    settingsForNode = new ReportDefinitionSettings(groupArray);

                    // And record it ...
                    reIndexedSettings.Add(group.ReportItemPath, settingsForNode);
                    // Each per-node settings object takes the editability of the whole scheme
                    // settings.
                    settingsForNode.CanEdit = schemeSettings.CanEdit;
                }
            }

            return reIndexedSettings;
        }

        /// <summary>
        /// Gets the simulated settings.
        /// The original report def is used to complete some definitions eg. formulas and data linking.
        /// </summary>
        /// <param name="originalReportDef">The original report def is used to complete some definitions eg. formulas and data linking.</param>
        /// <param name="definitions">The definitions.</param>
        /// <returns></returns>
        public static IDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> GetSimulatedSettings(
            ReportDefn originalReportDef,
            IEnumerable<ReportSettingDefinition> definitions)
        {

            // All simulated settings go into a single group with an empty path. They are returned
            // as scheme-level settings only.
            ReportDefinitionSettingGroup group = new ReportDefinitionSettingGroup(String.Empty);

            foreach (ReportSettingDefinition def in definitions)
            {
                // originalReportDef may be null. In that case the default setting mode is used.
                ReportDefinitionSetting setting = new ReportDefinitionSetting(def, null, DataProviderHelper.GetDataProvidersFromReport(originalReportDef), originalReportDef?.SettingAndParameterMode ?? SettingAndParameterMode.Extended);
                group.AddSetting(setting);
            }

            group.Compile();

            ReportDefinitionSettings settings = new ReportDefinitionSettings(new KeyValuePair<String, ReportDefinitionSettingGroup>[] { new KeyValuePair<String, ReportDefinitionSettingGroup>(String.Empty, group) });

            return new Dictionary<ReportingSettingsOwnerType, ReportDefinitionSettings>(1)
            {
                {ReportingSettingsOwnerType.Scheme, settings}
            };
        }

        /// <summary>
        /// Checks whether the settings include the specified group
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <param name="groupName">The groupName.</param>
        /// <returns>True if the group is found</returns>
        public static bool ContainsGroup(IDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> settings, String groupName)
        {
            if (settings != null)
            {
                foreach (ReportDefinitionSettings setting in settings.Values)
                {
                    // This returns at the first level that contains the group. A null map gives
                    // false.
                    if (setting.ContainsGroup(groupName))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the current settings for the specified target.
        /// </summary>
        /// <param name="userId">The ID of the user to work as when retrieving the settings.</param>
        /// <param name="targetId">The ID of the target to retrieve the settings for.</param>
        /// <param name="reportDef">The report def.</param>
        /// <param name="lormeNixDefaultSettings">The default settings.</param>
        /// <param name="lormeNixDefaultCriSettings">The default cri settings.</param>
        /// <param name="allowedOwnerTypes">The settings owners that the user is allowed to edit.</param>
        /// <param name="inheritedSettings">The inherited settings.</param>
        /// <returns>The settings.</returns>
        private static IDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> GetSettings
        (
            Guid userId,
            Guid targetId,
            ReportDefn reportDef,
            ReportSettings lormeNixDefaultSettings,
            CriSettings lormeNixDefaultCriSettings,
            IEnumerable<ReportingSettingsOwnerType> allowedOwnerTypes, ReportDefinitionSettings inheritedSettings
        )
        {
            // Load each level
            SortedDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> loadedLevels
                = new SortedDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings>();

            // Establish order for loading the settings owners
            ReportingSettingsOwnerType mostSpecificAllowedOwnerType;
            // When no owner types are allowed, nothing is loaded and an empty map is returned.
            if (TryGetMostSpecificOwnerType(allowedOwnerTypes, out mostSpecificAllowedOwnerType))
            {
                IComparer<ReportingSettingsOwnerType> ownerTypeComparer = ReportingSettingsManagerBC.CompareSettingsOwnerTypes;

                List<ReportingSettingsOwnerType> ownerTypeOrderToLoad
                    = new List<ReportingSettingsOwnerType>(ReportingSettingsManagerBC.GetOwnerTypesRange(mostSpecificAllowedOwnerType, false, true));
                ownerTypeOrderToLoad.Sort(ownerTypeComparer);

                // Retrieve the ones that currently exist
                IDictionary<ReportingSettingsOwnerType, ReportingSettings> ownerLevels
                    = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>().GetByTargetAndOwnerTypes(targetId, userId, ownerTypeOrderToLoad);

                // Build the settings cumulatively, taking into account allowed owner list
                List<ReportingSettingsOwnerType> allowedOwners = new List<ReportingSettingsOwnerType>(allowedOwnerTypes);
                // The list is sorted with the same comparer used by BinarySearch below. A search
                // on unsorted data would give wrong answers.
                allowedOwners.Sort(ownerTypeComparer);
                for (int loop = 0; loop < ownerTypeOrderToLoad.Count; loop++)
                {
                    ReportingSettingsOwnerType ownerType = ownerTypeOrderToLoad[loop];

                    // Start with something basic
                    ReportingSettings optionalEntity;
                    ReportDefinitionSettings loadedSettings;
                    if (ownerLevels.TryGetValue(ownerType, out optionalEntity))
                    {
                        // We have something, base the settings off it
                        loadedSettings = new ReportDefinitionSettings(reportDef, optionalEntity);
                    }
                    else
                    {
                        // There is no explicit entity
                        if (ownerType == ReportingSettingsOwnerType.LormeNix)
                        {
                            // This will load the defaults
                            loadedSettings
                                = new ReportDefinitionSettings(
                                    reportDef,
                                    lormeNixDefaultSettings,
                                    lormeNixDefaultCriSettings);
                        }
                        else
                        {
                            // This will load the empty settings
                            loadedSettings = new ReportDefinitionSettings(reportDef, null, null);
                        }
                    }

                    // Is it editable?
                    loadedSettings.CanEdit = allowedOwners.BinarySearch(ownerType, ownerTypeComparer) >= 0;

                    // Are we inheriting from the previous one?
                    ReportDefinitionSettings settings;
                    // By default the broadest level inherits from the caller's inherited settings,
                    // which are the definition's scheme settings for a report.
                    settings = inheritedSettings;

                    if (loop > 0)
                    {
                        // This walks back to the nearest earlier level already stored. Every
                        // earlier level is stored, so in practice it is always the one just
                        // before.
                        for (int loopInherited = loop - 1; loopInherited >= 0; loopInherited--)
                        {
                            ReportDefinitionSettings anInheritedSetting;
                            if (loadedLevels.TryGetValue(ownerTypeOrderToLoad[loopInherited], out anInheritedSetting))
                            {
                                //Found an inherited setting
                                settings = anInheritedSetting;
                                break;
                            }
                        }  
                    }

                    if (settings != null)
                    {
                        // Yes - resolve the inheritance
                        loadedSettings.Inherit(settings);
                    }

                    // Store for returning
                    loadedLevels[ownerType] = loadedSettings;
                }
            }

            // Levels narrower than the most specific allowed type are never part of the result.
            return loadedLevels;
        }

        /// <summary>
        /// Legacy method for creating a report definition from different entities.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="lormeNixDefaultSettings">The default settings.</param>
        /// <param name="lormeNixDefaultCriSettings">The default cri settings.</param>
        /// <returns></returns>
        private static ReportDefn GetReportDefinitionFromEntity(BaseEntity entity, out ReportSettings lormeNixDefaultSettings, out CriSettings lormeNixDefaultCriSettings)
        {
            // For any entity that is neither a report nor a definition, everything returned is
            // null.
            ReportDefn reportDef = null;
            lormeNixDefaultSettings = null;
            lormeNixDefaultCriSettings = null;

            OutputReport report = entity as OutputReport;
            if (report == null)
            {
                ReportDefinition definition = entity as ReportDefinition;
                if (definition != null)
                {
                    lormeNixDefaultSettings = definition.ReportSettings;
                    lormeNixDefaultCriSettings = definition.CustomReportItemSettings;
                    
                    reportDef = ReportEngineHelper.LoadReportDefinition(definition);
                }
            }
            else
            {
                lormeNixDefaultSettings = report.ReportSettings;
                lormeNixDefaultCriSettings = report.CustomReportItemSettings;
                // A report with no definition still supplies its defaults, but it returns a null
                // definition.
                if (report.ReportDefinition != null)
                {
                    reportDef = ReportEngineHelper.LoadReportDefinition(report.ReportDefinition);
                }
            }
            return reportDef;
        }

        /// <summary>
        /// Gets the report definition identified by the specified target.
        /// </summary>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="targetId">The target id.</param>
        /// <param name="lormeNixDefaultSettings">The default settings.</param>
        /// <param name="lormeNixDefaultCriSettings">The default cri settings.</param>
        /// <returns></returns>
        private static ReportDefn GetReportDefinitionFromTarget(SettingsTargetType targetType, Guid targetId, out ReportSettings lormeNixDefaultSettings, out CriSettings lormeNixDefaultCriSettings)
        {
            lormeNixDefaultSettings = null;
            lormeNixDefaultCriSettings = null;

            // Get the entity
            ReportDefinition definition = null;
            // Target types other than Report and Definition load nothing and give null defaults.
            if (targetType == SettingsTargetType.OutputReport)
            {
                OutputReport report = ManagerBCMapper.Instance.GetManagerBC<OutputReportManagerBC, OutputReport>().Get(targetId, null);
                if (report != null)
                {
                    lormeNixDefaultSettings = report.ReportSettings;
                    lormeNixDefaultCriSettings = report.CustomReportItemSettings;
                    definition = report.ReportDefinition;
                }
            }
            else if (targetType == SettingsTargetType.ReportDefinition)
            {
                definition = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().Get(targetId, null);
                if (definition != null)
                {
                    lormeNixDefaultSettings = definition.ReportSettings;
                    lormeNixDefaultCriSettings = definition.CustomReportItemSettings;
                }
            }

            // Load the definition
            if (definition != null)
            {
                return ReportEngineHelper.LoadReportDefinition(definition);
            }

            // We can't load anything
            return null;
        }

        /// <summary>
        /// Finds the most specific owner type (eg. the default is the least, the user level is the most)
        /// </summary>
        /// <param name="ownerTypes">The owner types.</param>
        /// <param name="ownerType">The most specific owner type.</param>
        /// <returns>True if an owner was found</returns>
        private static bool TryGetMostSpecificOwnerType(IEnumerable<ReportingSettingsOwnerType> ownerTypes, out ReportingSettingsOwnerType ownerType)
        {
            ReportingSettingsOwnerType? optionalHighest = null;
            IComparer<ReportingSettingsOwnerType> ownerTypeComparer = ReportingSettingsManagerBC.CompareSettingsOwnerTypes;

            foreach (ReportingSettingsOwnerType type in ownerTypes)
            {
                if (optionalHighest != null)
                {
                    // A comparer result below zero means the new type is more specific. Equal
                    // types keep the first one found.
                    int compareResult = ownerTypeComparer.Compare(optionalHighest.Value, type);
                    if (compareResult < 0)
                    {
                        optionalHighest = type;
                    }
                }
                else
                {
                    optionalHighest = type;
                }
            }

            // Did we get anything at all?
            if (optionalHighest != null)
            {
                ownerType = optionalHighest.Value;
                return true;
            }
            else
            {
                // The value Scheme is only a placeholder for the out parameter. Callers must check
                // the return value first.
                ownerType = ReportingSettingsOwnerType.Scheme;
                return false;
            }

        }

        /// <summary>
        /// Gets the settings for a scheme.
        /// </summary>
        /// <param name="schemeId">The scheme id.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="allowedOwnerTypes">The allowed owner types.</param>
        /// <returns></returns>
        private static IDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> GetSchemeSettings(
            Guid schemeId, 
            Guid userId,
            IEnumerable<ReportingSettingsOwnerType> allowedOwnerTypes)
        {
            return
                GetSchemeSettings(ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>().Get(schemeId, null), userId, allowedOwnerTypes);
        }

        /// <summary>
        /// Gets the settigns for a scheme.
        /// </summary>
        /// <param name="scheme">The scheme.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="allowedOwnerTypes">The allowed owner types.</param>
        /// <returns></returns>
        private static IDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> GetSchemeSettings(
            OutputScheme scheme, 
            Guid userId,
            IEnumerable<ReportingSettingsOwnerType> allowedOwnerTypes)
        {
            var context = new SchemeSettingsContext(scheme);

            var loadedSettings = new Dictionary<ReportingSettingsOwnerType, ReportDefinitionSettings>();

            // Establish order for loading the settings owners
            ReportingSettingsManagerBC settingsManager = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>();
            // Despite the name, this only means at least one allowed owner type was seen.
            bool allOwnerTypes = false;
            ReportingSettingsOwnerType maxOwnerType = ReportingSettingsOwnerType.Scheme;
            foreach (var ownerType in allowedOwnerTypes)
            {
                if (allOwnerTypes)
                {
                    // Up the limit
                    if (ReportingSettingsManagerBC.CompareSettingsOwnerTypes.Compare(maxOwnerType, ownerType) < 0)
                    {
                        maxOwnerType = ownerType;
                    }
                }
                else
                {
                    // First one
                    maxOwnerType = ownerType;
                    allOwnerTypes = true;
                }
            }

            if (allOwnerTypes)
            {
                //Get all of the settings for this scheme from the database.
                ReportingSettingsOwnerType[] ownerTypes =
                    ReportingSettingsManagerBC.GetOwnerTypesRange(maxOwnerType, false, true);
                // Unlike the report path, only levels that have a stored record are created here.
                // No inheritance is applied.
                var dbSettings = settingsManager.GetByTargetAndOwnerTypes(scheme.Id, userId, ownerTypes);

                // Build the settings cumulatively, taking into account allowed owner list
                var allowedOwners = new HashSet<ReportingSettingsOwnerType>(allowedOwnerTypes);
                foreach (var ownerType in dbSettings)
                {
                    ReportDefinitionSettings settings = context.CreateSettings(ownerType.Value);
                    settings.CanEdit = allowedOwners.Contains(ownerType.Key);
                    loadedSettings[ownerType.Key] = settings;
                }

                // Add a null entry for the ownerTypes that weren't found in the database.
                foreach (var ownerType in allowedOwnerTypes)
                {
                    ReportDefinitionSettings settings;
                    // Each allowed level with no stored record gets an empty, editable entry. A
                    // level whose record is stored keeps its editability from the allowed set.
                    if (!loadedSettings.TryGetValue(ownerType, out settings))
                    {
                        // A null entity makes the context build empty settings for the scheme.
                        settings = context.CreateSettings(null);
                        settings.CanEdit = true;
                        loadedSettings[ownerType] = settings;
                    }
                }
            }
            
            // When no owner types are allowed, an empty map is returned without reading the
            // database.
            return loadedSettings;
        }

        #endregion
    }
}
