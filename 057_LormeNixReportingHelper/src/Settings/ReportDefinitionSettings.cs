/*
 * Builds, filters, merges and saves the settings of a report definition. The settings are held as
 * groups in one sorted map keyed by report item path. The empty path holds the main report,
 * backslash-joined paths hold subreports, CRI paths hold custom report item settings, an
 * upper-case GUID holds a prerequisite command's settings, and a resource-string key holds the
 * shared settings. Constructors walk a report definition, its subreports, CRIs and prerequisite
 * command to create groups, fill each setting from stored values, and then compile the groups.
 * Filter, split and combine methods return new instances built from group clones, while Merge,
 * Inherit, Update and AddGroups change this instance in place. Save turns initialised settings
 * back into report, CRI and prerequisite-command sections of a settings entity, and
 * WritePackageXml writes the definitions to a package grouped by kind.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;

using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessLogic.Settings;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Packaging;
using LormeNix.Reporting.Resources;
using PackageWriter = LormeNix.Reporting.ReportEngine.Packaging.PackageWriter;

namespace LormeNix.Reporting.Helper.Settings
{
    public class ReportDefinitionSettings : ICloneable
    {
        #region Fields
        /// <summary>
        /// Key of the shared settings group in the group map, read once from resources. It is also
        /// passed to the shared group's constructor in CreateSharedSettingGroup.
        /// </summary>
        private static readonly string SharedSettingsGroupId;
        /// <summary>
        /// Display name given to the prerequisite command's settings group when that group is first
        /// created.
        /// </summary>
        private static readonly string PrerequisiteSettingsDisplayName;

        /// <summary>
        /// Groups keyed by report item path and kept sorted by key, so Groups, ReportItemPaths and
        /// every loop over the map see the same order. Keys are unique: Add throws on a duplicate,
        /// while indexer assignment replaces the earlier group.
        /// </summary>
        private SortedDictionary<string, ReportDefinitionSettingGroup> _reportItemSettings;
        /// <summary>
        /// Whether the settings may be edited. It starts true, is copied into the instances
        /// returned by Clone and the Filter methods, and is cleared by Merge when the parent is not
        /// editable.
        /// </summary>
        private bool _canEdit;
        #endregion

        #region Properties
        /// <summary>
        /// True when no group has an initialised setting, which includes an empty map. The scan
        /// stops at the first group that has one.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                foreach (var itemSettings in _reportItemSettings.Values)
                {
                    if (itemSettings.HasInitialisedSettings)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public bool CanEdit
        {
            get { return _canEdit; }
            set { _canEdit = value; }
        }

        /// <summary>
        /// Keys of the group map in sorted order; the empty string stands for the main report.
        /// </summary>
        public IEnumerable<string> ReportItemPaths
        {
            get { return _reportItemSettings.Keys; }
        }

        public IEnumerable<ReportDefinitionSettingGroup> Groups
        {
            get { return _reportItemSettings.Values; }
        }

        /// <summary>
        /// Returns null rather than throwing when no group has this key. A null key still throws,
        /// because SortedDictionary does not accept null keys.
        /// </summary>
        public ReportDefinitionSettingGroup this[string groupName]
        {
            get
            {
                ReportDefinitionSettingGroup reportDefinitionSettingGroup;
                if (!_reportItemSettings.TryGetValue(groupName, out reportDefinitionSettingGroup))
                {
                    reportDefinitionSettingGroup = null;
                }

                return reportDefinitionSettingGroup;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Reads the resource strings once, when the type is first used, so every instance uses the
        /// same shared-group key.
        /// </summary>
        static ReportDefinitionSettings()
        {
            SharedSettingsGroupId = ReportingResourceHelper.GetResourceString("ReportSettings_SharedSettings");
            PrerequisiteSettingsDisplayName = ReportingResourceHelper.GetResourceString("PrerequisiteCommandSettings_DisplayName");
        }

        /// <summary>
        /// Starting point for every other constructor: an empty group map with editing allowed.
        /// </summary>
        private ReportDefinitionSettings()
        {
            _reportItemSettings = new SortedDictionary<string, ReportDefinitionSettingGroup>();
            _canEdit = true;
        }

        /// <summary>
        /// Copy used by Clone and the filter methods. Each group is replaced by its own Clone under
        /// the same key, and the editing flag is carried over.
        /// </summary>
        private ReportDefinitionSettings(ReportDefinitionSettings settingsToClone) : this()
        {
            foreach (var itemToClone in settingsToClone._reportItemSettings)
            {
                _reportItemSettings.Add(itemToClone.Key, itemToClone.Value.Clone() as ReportDefinitionSettingGroup);
            }

            _canEdit = settingsToClone.CanEdit;
        }

        /// <summary>
        /// Takes the groups as given, without cloning, so the new instance holds the caller's group
        /// objects. A repeated key makes Add throw, and editing stays allowed.
        /// </summary>
        internal ReportDefinitionSettings(IEnumerable<KeyValuePair<string, ReportDefinitionSettingGroup>> groupsByPath) : this()
        {
            foreach (var entry in groupsByPath)
            {
                _reportItemSettings.Add(entry.Key, entry.Value);
            }
        }

        /// <summary>
        /// Combines the settings of several report items into one instance by re-keying each group
        /// under its report item name (see AddReportItemSettings). If any input is not editable,
        /// the combined result is not editable either.
        /// </summary>
        public ReportDefinitionSettings(IEnumerable<KeyValuePair<string, ReportDefinitionSettings>> settingsByReportItem) : this()
        {
            foreach (var reportItemAndSettings in settingsByReportItem)
            {
                AddReportItemSettings(reportItemAndSettings.Key, reportItemAndSettings.Value);
                if (!reportItemAndSettings.Value.CanEdit)
                {
                    _canEdit = false;
                }
            }
        }

        /// <summary>
        /// Builds the groups from the definition with no stored values, then merges the given
        /// settings into the groups with matching paths. Editing is allowed only when no settings
        /// are given or the given settings allow it.
        /// </summary>
        public ReportDefinitionSettings(ReportDefn reportDef, ReportDefinitionSettings settings) : this()
        {
            InitialiseSettings(reportDef, null, null, null);

            if (settings != null)
            {
                Merge(settings);
            }

            _canEdit = settings == null || settings.CanEdit;
        }

        /// <summary>
        /// Builds the groups from the definition and fills the report and CRI settings from the
        /// stored values. The prerequisite command group, if any, starts with no stored values.
        /// </summary>
        public ReportDefinitionSettings(ReportDefn reportDef, ReportSettings settings, CriSettings criSettings) : this()
        {
            InitialiseSettings(reportDef, settings, criSettings, null);
        }

        /// <summary>
        /// Reads the report, CRI and prerequisite command sections out of the entity's settings XML
        /// and builds the groups from them. The prerequisite section is read as CriSettings under
        /// its own entity name. With a null entity, every setting starts without a stored value.
        /// </summary>
        public ReportDefinitionSettings(ReportDefn reportDef, ReportingSettings settingsEntity) : this()
        {
            ReportSettings reportSettings = null;
            CriSettings criSettings = null;
            CriSettings prerequisiteCommandSettings = null;

            if (settingsEntity != null)
            {
                reportSettings = new ReportSettings(ReportingSettingsBC.GetSectionXml(settingsEntity, ReportSettings.RootEntityName));
                criSettings = new CriSettings(ReportingSettingsBC.GetSectionXml(settingsEntity, CriSettings.RootEntityName));
                prerequisiteCommandSettings = new CriSettings(ReportingSettingsBC.GetSectionXml(settingsEntity, CriSettings.PrerequisiteCommandSettingsEntityName)); 
            }

            InitialiseSettings(reportDef, reportSettings, criSettings, prerequisiteCommandSettings);
        }

        /// <summary>
        /// Writes all three sections into the entity, replacing any existing ones, even when a
        /// section holds no values. Returns whether the entity's settings XML ends up non-blank.
        /// </summary>
        public bool Save(ReportingSettings settingsEntity)
        {
            CriSettings criSettings;
            CriSettings prerequisiteCommandSettings;
            ReportSettings reportSettings;
            Save(out reportSettings, out criSettings, out prerequisiteCommandSettings);
            prerequisiteCommandSettings.IsPrerequisiteCommandSettings = true;
            ReportingSettingsBC.AddOrReplaceSection(settingsEntity, reportSettings.ToXml());
            ReportingSettingsBC.AddOrReplaceSection(settingsEntity, criSettings.ToXml());
            ReportingSettingsBC.AddOrReplaceSection(settingsEntity, prerequisiteCommandSettings.ToXml());
            return !string.IsNullOrWhiteSpace(settingsEntity.SettingsXml);
        }

        /// <summary>
        /// Merges groups into this instance by report item path. A group already present is updated
        /// in place and keeps its object. A new path gets a clone of the incoming group rather than
        /// the caller's object.
        /// </summary>
        public void AddGroups(IEnumerable<ReportDefinitionSettingGroup> groups)
        {
            foreach (var group in groups)
            {
                ReportDefinitionSettingGroup existingGroup;
                if (_reportItemSettings.TryGetValue(group.ReportItemPath, out existingGroup))
                {
                    // Update settings instead of replacing (cloning) group.
                    existingGroup.Update(group);
                }
                else
                {
                    var groupClone = group.Clone() as ReportDefinitionSettingGroup;
                    _reportItemSettings.Add(groupClone.ReportItemPath, groupClone);
                }
            }
        }

        /// <summary>
        /// Returns the settings of one report item as if it were a report of its own. A null or
        /// empty item gives a full copy. Otherwise the item's own group becomes the main group
        /// under the empty key, renamed to the main-settings display name, and descendant groups
        /// lose the item prefix. For "Sub1", the key "Sub1\\Chart" becomes "Chart", while "Sub10"
        /// is left out because the prefix includes the backslash. All other groups are dropped.
        /// </summary>
        public ReportDefinitionSettings FilterGroups(string reportItem)
        {
            if (string.IsNullOrEmpty(reportItem))
            {
                return new ReportDefinitionSettings(this);
            }

            var newSettings = new ReportDefinitionSettings();
            newSettings.CanEdit = _canEdit;
            var reportItemPrefix = reportItem + "\\";
            foreach (var group in _reportItemSettings)
            {
                // Report Item's settings group, then move settings to "Main Settings" group and change its report item path to empty string.
                if (group.Key == reportItem)
                {
                    var newGroup = group.Value.Clone() as ReportDefinitionSettingGroup;
                    newGroup.ReportItemPath = string.Empty;
                    newGroup.UpdateDisplayName(ReportingResourceHelper.GetResourceString("ReportSettings_MainSettings"));
                    newSettings._reportItemSettings.Add(string.Empty, newGroup);
                }
                else if (group.Key.StartsWith(reportItemPrefix))
                {
                    // Report Item's sub-item settings, change its report item path to remove the report item prefix.
                    var newGroup = group.Value.Clone() as ReportDefinitionSettingGroup;
                    newGroup.ReportItemPath = group.Key.Substring(reportItemPrefix.Length);
                    newSettings._reportItemSettings.Add(newGroup.ReportItemPath, newGroup);
                }
            }

            return newSettings;
        }

        /// <summary>
        /// Returns an instance holding only a main group under the empty key, restricted to the
        /// named settings. When the name set is empty or there is no main group, a new empty main
        /// group is used instead, so the result always holds exactly one group.
        /// </summary>
        public ReportDefinitionSettings FilterLocalSettings(HashSet<string> allowedSettingNames)
        {
            ReportDefinitionSettings newSettings = new ReportDefinitionSettings() { CanEdit = _canEdit };
            ReportDefinitionSettingGroup mainGroup;
            if (allowedSettingNames.Count > 0 && _reportItemSettings.TryGetValue(string.Empty, out mainGroup))
            {
                mainGroup = (mainGroup.Clone() as ReportDefinitionSettingGroup);
                mainGroup.FilterSettings(allowedSettingNames);
            }
            else
            {
                mainGroup = new ReportDefinitionSettingGroup(string.Empty);
            }

            newSettings._reportItemSettings.Add(string.Empty, mainGroup);
            return newSettings;
        }

        /// <summary>
        /// Follows the same pattern as FilterLocalSettings, but for the shared group. The result
        /// holds a clone restricted to the allowed shared ids, or a fresh empty shared group when
        /// the id set is empty or no shared group exists.
        /// </summary>
        public ReportDefinitionSettings FilterSharedSettings(HashSet<Guid> allowedSettingIds)
        {
            ReportDefinitionSettings newSettings = new ReportDefinitionSettings() { CanEdit = _canEdit };
            ReportDefinitionSettingGroup sharedGroup;
            if (allowedSettingIds.Count > 0 && _reportItemSettings.TryGetValue(SharedSettingsGroupId, out sharedGroup))
            {
                sharedGroup = (sharedGroup.Clone() as ReportDefinitionSettingGroup);
                sharedGroup.FilterSettings(allowedSettingIds);
            }
            else
            {
                sharedGroup = CreateSharedSettingGroup();
            }

            newSettings._reportItemSettings.Add(SharedSettingsGroupId, sharedGroup);
            return newSettings;
        }

        /// <summary>
        /// Builds a single shared group covering the given shared definitions plus every shared
        /// setting already present. Settings from groups flagged as shared are collected first, by
        /// shared definition id, so existing settings keep their values; when an id appears twice,
        /// the later group in key order wins. A null definition list means all shared settings from
        /// the data provider. Definitions without a shared id are skipped. Ids not yet present get
        /// a new setting in extended mode with no stored value. The group is compiled before it is
        /// returned.
        /// </summary>
        public ReportDefinitionSettings FilterSharedSettings(IEnumerable<ReportSettingDefinition> settingDefs)
        {
            // Create new group, preserving current state of the settings map!!!
            Dictionary<Guid, ReportDefinitionSetting> sharedSettingsById = new Dictionary<Guid, ReportDefinitionSetting>();
            ReportDefinitionSettingGroup group = null;
            
            // Add existing settings, which are already owned
            foreach (ReportDefinitionSettingGroup existingGroup in _reportItemSettings.Values)
            {
                if (existingGroup.IsSharedSettings)
                {
                    foreach (ReportDefinitionSetting setting in existingGroup.Settings)
                    {
                        if (setting.Definition.SharedDefinitionId.HasValue)
                        {
                            sharedSettingsById[setting.Definition.SharedDefinitionId.Value] = setting;
                        }
                    }
                }
            }

            if (settingDefs == null)
            {
                settingDefs = ReportingDataProvider.GetAllSharedSettings(false).Values;
            }

            // Add any new settings
            foreach (ReportSettingDefinition settingDef in settingDefs)
            {
                if (settingDef.SharedSettingDefinitionId.HasValue)
                {
                    if (!sharedSettingsById.ContainsKey(settingDef.SharedSettingDefinitionId.Value))
                    {
                        ReportDefinitionSetting setting = new ReportDefinitionSetting(settingDef, null, null, SettingAndParameterMode.Extended);
                        sharedSettingsById.Add(settingDef.SharedSettingDefinitionId.Value, setting);
                    }
                }
            }

            group = CreateSharedSettingGroup();
            foreach (ReportDefinitionSetting setting in sharedSettingsById.Values)
            {
                group.AddSetting(setting);
            }
            group.Compile();

            // The group is added through a collection initializer on the map created by the
            // parameterless constructor, so the result holds exactly this one group.
            return new ReportDefinitionSettings()
            {
                _reportItemSettings = 
                { 
                    { SharedSettingsGroupId, group }
                },
                CanEdit = _canEdit
            };
        }

        /// <summary>
        /// Separates the shared group from the rest. When a shared group exists, shared receives a
        /// compiled clone of it and local receives a full clone without it. When none exists,
        /// shared is an empty instance carrying this instance's editing flag, and local is this
        /// very instance rather than a copy, so changes to local also change this object.
        /// </summary>
        public void Split(out ReportDefinitionSettings sharedSettings, out ReportDefinitionSettings localSettings)
        {
            ReportDefinitionSettingGroup sharedGroup;
            if (_reportItemSettings.TryGetValue(SharedSettingsGroupId, out sharedGroup))
            {
                sharedSettings = new ReportDefinitionSettings();
                sharedGroup = sharedGroup.Clone() as ReportDefinitionSettingGroup;
                sharedGroup.Compile();
                sharedSettings._reportItemSettings.Add(SharedSettingsGroupId, sharedGroup);

                localSettings = Clone() as ReportDefinitionSettings;
                localSettings._reportItemSettings.Remove(SharedSettingsGroupId);
            }
            else
            {
                sharedSettings = new ReportDefinitionSettings();
                sharedSettings.CanEdit = _canEdit;
                localSettings = this;
            }
        }

        /// <summary>
        /// Applies a parent's settings group by group; parent groups with no matching path here are
        /// ignored. The |= operator makes every matching group merge even after one has reported a
        /// change, and the method returns true when any group did. A non-editable parent makes this
        /// instance non-editable, but an editable parent never restores editing.
        /// </summary>
        public bool Merge(ReportDefinitionSettings parentSettings)
        {
            bool mergedChangedSetting = false;
            foreach (var parentGroup in parentSettings.Groups)
            {
                ReportDefinitionSettingGroup childGroup;
                if (_reportItemSettings.TryGetValue(parentGroup.ReportItemPath, out childGroup))
                {
                    mergedChangedSetting |= childGroup.MergeSettings(parentGroup);
                }
            }

            if (!parentSettings.CanEdit)
            {
                _canEdit = false;
            }

            return mergedChangedSetting;
        }

        /// <summary>
        /// Passes each parent group to the child group with the same path through InheritSettings.
        /// Unlike Merge, it returns nothing and leaves the editing flag alone.
        /// </summary>
        public void Inherit(ReportDefinitionSettings parentSettings)
        {
            foreach (var parentGroup in parentSettings.Groups)
            {
                ReportDefinitionSettingGroup childGroup;
                if (_reportItemSettings.TryGetValue(parentGroup.ReportItemPath, out childGroup))
                {
                    childGroup.InheritSettings(parentGroup);
                }
            }
        }

        /// <summary>
        /// Updates only groups that already exist here, each from the group with the same key in
        /// updateValues. Groups that exist only in updateValues are ignored, whereas AddGroups adds
        /// them.
        /// </summary>
        public void Update(ReportDefinitionSettings updateValues)
        {
            foreach (var existingGroup in _reportItemSettings)
            {
                ReportDefinitionSettingGroup groupToUpdate;
                if (updateValues._reportItemSettings.TryGetValue(existingGroup.Key, out groupToUpdate))
                {
                    existingGroup.Value.Update(groupToUpdate);
                }
            }
        }

        /// <summary>
        /// Returns a copy of this instance in which its own shared group is replaced by the shared
        /// group of shared, restricted to the allowed ids. When the id set is empty or shared has
        /// no shared group, the copy has no shared group at all and is made non-editable if shared
        /// is not editable.
        /// </summary>
        public ReportDefinitionSettings CombineWithShared(ReportDefinitionSettings shared, HashSet<Guid> allowedSharedSettingIds)
        {
            ReportDefinitionSettingGroup sharedGroup;
            var combinedSettings = new ReportDefinitionSettings(this);
            combinedSettings._reportItemSettings.Remove(SharedSettingsGroupId);
            if (allowedSharedSettingIds.Count > 0 && shared._reportItemSettings.TryGetValue(SharedSettingsGroupId, out sharedGroup))
            {
                sharedGroup = sharedGroup.Clone() as ReportDefinitionSettingGroup;
                sharedGroup.FilterSettings(allowedSharedSettingIds);
                combinedSettings._reportItemSettings.Add(SharedSettingsGroupId, sharedGroup);
                return combinedSettings;
            }
            else
            {
                // Rebuilding from this puts this instance's own shared group back, so it is
                // removed again.
                combinedSettings = new ReportDefinitionSettings(this);
                combinedSettings._reportItemSettings.Remove(SharedSettingsGroupId);
                if (!shared.CanEdit)
                {
                    combinedSettings.CanEdit = false;
                }
                return combinedSettings;
            }
        }

        /// <summary>
        /// True only when the shared group holds an initialised setting whose shared definition id
        /// is in the allowed set. An empty set, a missing shared group, or settings without a
        /// shared id all give false.
        /// </summary>
        public bool AnySet(HashSet<Guid> allowedSettingIds)
        {
            ReportDefinitionSettingGroup sharedGroup;
            if (allowedSettingIds.Count > 0 && _reportItemSettings.TryGetValue(SharedSettingsGroupId, out sharedGroup))
            {
                foreach (ReportDefinitionSetting setting in sharedGroup.Settings)
                {
                    if (setting.IsInitialised)
                    {
                        if (setting.Definition.SharedDefinitionId.HasValue)
                        {
                            if (allowedSettingIds.Contains(setting.Definition.SharedDefinitionId.Value))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Links settings in every group, the shared group included, to the shared setting named by
        /// their controlling setting id. Only the first group flagged as shared is searched. Only
        /// settings whose controlling setting is still unset and whose definition names one are
        /// touched. When nothing matches, null is assigned again, so a later call tries that
        /// setting once more.
        /// </summary>
        public void UpdateSharedControllingSettings()
        {
            ReportDefinitionSettingGroup sharedGroup = null;

            foreach (ReportDefinitionSettingGroup group in Groups)
            {
                if (group.IsSharedSettings)
                {
                    sharedGroup = group;
                    break;
                }
            }

            if (sharedGroup != null)
            {
                foreach (ReportDefinitionSettingGroup group in Groups)
                {
                    foreach (ReportDefinitionSetting setting in group.Settings)
                    {
                        if (setting.ControllingSetting == null)
                        {
                            if (!string.IsNullOrEmpty(setting.Definition.ControllingSettingId))
                            {
                                ReportDefinitionSetting controllingSetting = FindControllingSharedSetting(setting, sharedGroup);
                                setting.ControllingSetting = controllingSetting;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks up by key, so the shared group is found with SharedSettingsGroupId and the main
        /// group with the empty string.
        /// </summary>
        public bool ContainsGroup(string groupName)
        {
            return _reportItemSettings.ContainsKey(groupName);
        }

        /// <summary>
        /// Writes every group's setting definitions to the package through one definitions writer,
        /// which is disposed at the end. Groups are written by kind in a fixed order: main,
        /// subreports, shared, CRI, then prerequisite commands.
        /// </summary>
        public void WritePackageXml(PackageWriter packageWriter)
        {
            using (PackageWriter.SettingDefinitionsWriter settingsDefinitionsWriter = packageWriter
                .CreateWriter<PackageWriter.SettingDefinitionsWriter>())
            {
                ReportDefinitionSettingGroup mainSettingsGroup, sharedSettingsGroup;
                List<ReportDefinitionSettingGroup> criGroups, commandGroups, subreportGroups;
                SplitGroups(out mainSettingsGroup, out sharedSettingsGroup, out criGroups, out commandGroups,
                    out subreportGroups);
                WriteMainSettingsGroup(settingsDefinitionsWriter, mainSettingsGroup);
                WriteSubreportSettingsGroups(settingsDefinitionsWriter, subreportGroups);
                WriteSharedSettingsGroup(settingsDefinitionsWriter, sharedSettingsGroup);
                WriteCriSettingsGroups(settingsDefinitionsWriter, criGroups);
                WriteCommandSettingsGroups(settingsDefinitionsWriter, commandGroups);
            }
        }

        /// <summary>
        /// Asks every group to set up its UI localisation from the given report definition.
        /// </summary>
        public void InitialiseUiLocalization(ReportDefn reportDefinition)
        {
            foreach (ReportDefinitionSettingGroup group in _reportItemSettings.Values)
            {
                group.InitialiseUiLocalization(reportDefinition);
            }
        }

        public void ClearUiLocalization()
        {
            foreach (ReportDefinitionSettingGroup group in _reportItemSettings.Values)
            {
                group.ClearUiLocalization();
            }
        }
        #endregion
        #region Initialisation Methods
        /// <summary>
        /// Report settings are created first, then CRI settings, then the prerequisite command. The
        /// later two number their new groups from the count of groups already present, so they
        /// depend on this order. Groups are compiled only after every setting has been added.
        /// </summary>
        private void InitialiseSettings(ReportDefn reportDef, ReportSettings settings, CriSettings criSettings, CriSettings prerequisiteCommandSettings)
        {
            InitialiseReportSettings(reportDef, settings, DataProviderHelper.GetDataProvidersFromReport(reportDef));
            InitialiseCriSettings(reportDef, criSettings);
            InitialisePrerequisiteCommandSettings(reportDef, prerequisiteCommandSettings);

            foreach (ReportDefinitionSettingGroup group in _reportItemSettings.Values)
            {
                group.Compile();
            }
        }

        /// <summary>
        /// Creates the shared group, plus one group per report or subreport that defines settings,
        /// and fills each setting from the stored values.
        /// </summary>
        private void InitialiseReportSettings(ReportDefn reportDef, ReportSettings reportSettings, IEnumerable<IOutputDataProvider> dataProviders)
        {
            List<string> groupIndices = reportDef.SettingsItemNames;
            IDictionary<string, ReportDefnDescriptor> reportDefs = GetReportDefinitions(reportDef);
            // Stored values are keyed the way they are looked up below. A shared setting uses its
            // shared id's text, a main-report setting its bare name, and any other setting its
            // subreport path, a backslash and its name, e.g. "Sales\\Region" for setting Region of
            // subreport Sales. A later stored value with the same key replaces an earlier one.
            SortedDictionary<string, ReportSetting> reportSettingsValues = new SortedDictionary<string, ReportSetting>();
            if (reportSettings != null)
            {
                foreach (ReportSetting reportSetting in reportSettings.Settings)
                {    
                    string newName;
                    if (reportSetting.SharedSettingId.HasValue)
                    {
                        newName = reportSetting.SharedSettingId.ToString();
                    }
                    else if (string.IsNullOrEmpty(reportSetting.AssociatedSubreport))
                    {
                        newName = reportSetting.Name;
                    }
                    else
                    {
                        newName = reportSetting.AssociatedSubreport + "\\" + reportSetting.Name;
                    }

                    reportSettingsValues[newName] = reportSetting;
                }
            }

            // Compile shared settings group
            if (reportDef.SharedSettingIdsReferenced != null && reportDef.SharedSettingIdsReferenced.Count > 0)
            {
                ReportParameterDefinitionManagerBC mgr = ManagerBCMapper.Instance.GetManagerBC<ReportParameterDefinitionManagerBC, ReportParameterDefinition>();
                ReportDefinitionSettingGroup sharedParameterGroup = null;
                foreach (Guid settingId in reportDef.SharedSettingIdsReferenced)
                {
                    ReportParameterDefinition shared = mgr.Get(settingId, null, false);
                    if (shared != null)
                    {
                        ReportSettingDefinition def = new ReportSettingDefinition(shared.Id, shared.Name, shared.Definition);
                        ReportSetting reportSetting;
                        if (!reportSettingsValues.TryGetValue(settingId.ToString(), out reportSetting))
                        {
                            reportSetting = null;
                        }

                        if (sharedParameterGroup == null)
                        {
                            if (!_reportItemSettings.TryGetValue(SharedSettingsGroupId, out sharedParameterGroup))
                            {
                                sharedParameterGroup = CreateSharedSettingGroup();
                                sharedParameterGroup.SortOrder = groupIndices.Count;
                                _reportItemSettings.Add(SharedSettingsGroupId, sharedParameterGroup);
                            }
                        }

                        sharedParameterGroup.AddSetting(new ReportDefinitionSetting(def, reportSetting, null, reportDef.SettingAndParameterMode));
                        // Runs after each added setting and sets the shared group's mode to
                        // Extended, regardless of the report's own mode.
                        sharedParameterGroup.InitialiseSettingAndParameterMode(SettingAndParameterMode.Extended);
                    }
                }
            }

            // Creating the rest of the groups
            int sortOrder = groupIndices.Count + 1;
            foreach (KeyValuePair<string, ReportDefnDescriptor> reportDefItem in reportDefs)
            {
                string key = reportDefItem.Key;
                ReportDefn subReportDef = reportDefItem.Value.ReportDefinition;

                if (subReportDef.ExSections != null && subReportDef.ExSections.ReportSettingDefinitions != null && subReportDef.ExSections.ReportSettingDefinitions.Count > 0)
                {
                    ReportSettingDefinitions settingDefs = subReportDef.ExSections.ReportSettingDefinitions;

                    ReportDefinitionSettingGroup group;
                    // An existing group for this path is reused. A new group takes the root
                    // report's description, not the subreport's.
                    if (!_reportItemSettings.TryGetValue(key, out group))
                    {
                        group = new ReportDefinitionSettingGroup(key);
                        group.Description = reportDef.Description;
                        _reportItemSettings[key] = group;
                    }

                    // Sort the group display name and item path
                    string groupDisplayName = string.Empty;
                    string groupPrefix;
                    // The main report's group sorts first at -1 and looks up its values by bare
                    // setting name. Other groups use the descriptor's joined display name and look
                    // up values by path plus backslash.
                    if (string.IsNullOrEmpty(key))
                    {
                        groupPrefix = string.Empty;
                        group.SortOrder = -1; // always make the report's main Settings Group appear at the front
                        groupDisplayName = ReportingResourceHelper.GetResourceString("ReportSettings_MainSettings");
                    }
                    else
                    {
                        groupDisplayName = reportDefItem.Value.SettingsDisplayName;
                        groupPrefix = key + "\\";

                        int index = groupIndices.IndexOf(key);
                        if (index < 0)
                        {
                            group.SortOrder = sortOrder;
                            ++sortOrder;
                        }
                        else
                        {
                            group.SortOrder = index;
                        }
                    }

                    group.UpdateDisplayName(groupDisplayName);
                    group.InitialiseSettingAndParameterMode(subReportDef);
                    
                    // Settings that have no stored value are created with a null stored value.
                    foreach (ReportSettingDefinition settingDef in settingDefs)
                    {
                        string settingName = groupPrefix + settingDef.Name;
                        ReportSetting reportSetting;
                        if (!reportSettingsValues.TryGetValue(settingName, out reportSetting))
                        {
                            reportSetting = null;
                        }
                        group.AddSetting(new ReportDefinitionSetting(settingDef, reportSetting, dataProviders, subReportDef.SettingAndParameterMode));
                    }
                }
            }
        }

        /// <summary>
        /// Creates an empty shared group; each caller decides its sort order and where it is
        /// stored.
        /// </summary>
        private static ReportDefinitionSettingGroup CreateSharedSettingGroup()
        {
            ReportDefinitionSettingGroup group = new ReportDefinitionSettingGroup(SharedSettingsGroupId, "Shared Settings", SharedSettingsGroupId);
            group.Description = ReportingResourceHelper.GetResourceString("ReportSettings_SharedSettingsDescription");
            return group;
        }

        /// <summary>
        /// Collects every report definition in the subreport tree that defines settings, keyed by
        /// item path: the root under the empty string, subreports under backslash-joined names.
        /// </summary>
        private static IDictionary<string, ReportDefnDescriptor> GetReportDefinitions(ReportDefn reportDef)
        {
            // path, display name
            SortedDictionary<string, ReportDefnDescriptor> reportDefs = new SortedDictionary<string, ReportDefnDescriptor>();
            EnumerateSettingDefinitions(new ReportDefnDescriptor(reportDef, string.Empty), string.Empty, reportDefs, string.Empty);
            return reportDefs;
        }

        /// <summary>
        /// Recursive step of GetReportDefinitions. A definition is added only when it has setting
        /// definitions, but its subreports are always visited, so a subreport without settings can
        /// still contribute nested ones. Paths and display names grow one level at a time: the
        /// root's child "Sales" gets path "Sales", its child "Detail" gets "Sales\\Detail", and
        /// display names are joined the same way. Two subreports ending up with the same path make
        /// Add throw.
        /// </summary>
        private static void EnumerateSettingDefinitions(ReportDefnDescriptor reportDefDescriptor, string prefix, IDictionary<string, ReportDefnDescriptor> reportDefs, string parentDisplayName)
        {
            if (reportDefDescriptor != null && reportDefDescriptor.ReportDefinition != null)
            {
                ReportDefn reportDef = reportDefDescriptor.ReportDefinition;

                // Prepend '\' to prefix, allowing the root report def's custom report item to be not prepended with a '\'
                string prefixWithSeparator;
                if (string.IsNullOrEmpty(prefix))
                {
                    prefixWithSeparator = string.Empty;
                }
                else
                {
                    prefixWithSeparator = prefix + "\\";
                }

                string parentDisplayNameWithSeparator;
                if (string.IsNullOrWhiteSpace(parentDisplayName))
                {
                    parentDisplayNameWithSeparator = string.Empty;
                }
                else
                {
                    parentDisplayNameWithSeparator = parentDisplayName + "\\";
                }

                if (reportDef.ExSections != null && reportDef.ExSections.ReportSettingDefinitions != null &&
                    reportDef.ExSections.ReportSettingDefinitions.Count > 0)
                {
                    reportDefs.Add(prefix, reportDefDescriptor);
                }

                foreach (Subreport subReport in reportDef.ContainedSubReports)
                {
                    string subReportName = subReport.Name.ToString();
                    string subReportSettingsDisplayName = parentDisplayNameWithSeparator +
                                                          ReportDefinitionSettingGroup.DefineDisplayName(subReport.SettingsDisplayName, subReportName);

                    EnumerateSettingDefinitions(new ReportDefnDescriptor(subReport.ReportDefn, subReportSettingsDisplayName), prefixWithSeparator + subReportName, reportDefs,
                        subReportSettingsDisplayName);
                }
            }
        }

        /// <summary>
        /// Creates one group per customizable CRI whose type supports settings and fills it from
        /// the stored CRI values.
        /// </summary>
        private void InitialiseCriSettings(ReportDefn reportDef, CriSettings criSettings)
        {
            List<string> groupIndices = reportDef.SettingsItemNames;
            SortedDictionary<string, ICustomReportItem> cris = new SortedDictionary<string, ICustomReportItem>();
            // One CRI instance is created per type and cached, even when creation fails, so a
            // failing type is tried only once. The finally block disposes every cached instance
            // whether or not building the groups succeeds.
            try
            {
                IDictionary<string, string> subreportSettingsDisplayNames = GetSubreportSettingsDisplayNames(reportDef);
                // Unlisted CRI groups are numbered after the groups created so far.
                int sortOrder = _reportItemSettings.Count + 1;

                SortedDictionary<string, CriSetting> criSettingsValues = new SortedDictionary<string, CriSetting>();
                if (criSettings != null)
                {
                    foreach (CriSetting criSetting in criSettings.Settings)
                    {
                        criSettingsValues[criSetting.CriName] = criSetting;
                    }
                }

                foreach (KeyValuePair<string, CustomReportItem> customReportItem in reportDef.CustomizableCris)
                {
                    String criPath = customReportItem.Key;
                    CustomReportItem customizableCri = customReportItem.Value;

                    CriSetting criSetting;
                    // A stored value is used only when it has this path and its recorded type
                    // matches the CRI's current type. Otherwise an empty setting for the current
                    // type replaces it, so stale values are dropped.
                    if (!criSettingsValues.TryGetValue(criPath, out criSetting) || criSetting.CriType != customizableCri.Type)
                    {
                        criSetting = new CriSetting(criPath, customizableCri.Type);
                    }

                    ICustomReportItem cri;
                    if (!cris.TryGetValue(customizableCri.Type, out cri))
                    {
                        try
                        {
                            cri = (ICustomReportItem)EntityCustomReportItemHelper.CreateCustomReportItem(customizableCri.Type);
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine("Error creating " + customizableCri.Type + " CRI instance: " + ex.Message);
                            cri = null;
                        }
                        cris.Add(customizableCri.Type, cri);
                    }

                    // Ignore cri's that don't support ICriSettingsManager
                    ICriSettingsManager set = cri as ICriSettingsManager;
                    // A null cached after a failed creation also fails this cast, so such CRIs get
                    // no group.
                    if (set != null)
                    {
                        ReportDefinitionSettingGroup group;
                        // A new group's display name puts the display names of the subreports on
                        // its path before the CRI's own name (see
                        // BuildCompleteSettingsDisplayName). Its sort order comes from the listed
                        // item names or from the running counter.
                        if (!_reportItemSettings.TryGetValue(criPath, out group))
                        {
                            string groupItemDisplayName = ReportDefinitionSettingGroup.DefineDisplayName(customizableCri.SettingsDisplayName, customizableCri.Name.Nm);
                            string groupDisplayName = BuildCompleteSettingsDisplayName(criPath, groupItemDisplayName, subreportSettingsDisplayNames);
                            group = new ReportDefinitionSettingGroup(criPath, customizableCri.Type, groupDisplayName);
                            group.Description = set.GetCriDescription();

                            int index = groupIndices.IndexOf(criPath);
                            if (index < 0)
                            {
                                group.SortOrder = sortOrder;
                                ++sortOrder;
                            }
                            else
                            {
                                group.SortOrder = index;
                            }

                            _reportItemSettings[criPath] = group;
                        }

                        // Settings are numbered in the order the CRI returns its definitions.
                        int i = 0;
                        foreach (CriSettingDefinition settingDef in set.GetSettingDefinitions())
                        {
                            CriSettingValue criSettingValue = criSetting[settingDef.Name];
                            if (criSettingValue == null)
                            {
                                criSettingValue = null;
                            }
                            group.AddSetting(new ReportDefinitionSetting(settingDef, criSettingValue, i++));
                        }

                        // Runs for every CRI, including one whose group already existed.
                        group.InitialiseSettingAndParameterMode(reportDef);
                    }
                }
            }
            finally
            {
                foreach (ICustomReportItem cri in cris.Values)
                {
                    if (cri != null)
                    {
                        cri.Dispose();
                    }
                }
                cris.Clear();
            }
        }

        /// <summary>
        /// Adds a settings group for the report's prerequisite command, keyed by the command id as
        /// upper-case text. This happens only when the report names a command and that command
        /// supports settings. Only the first stored prerequisite setting is considered, and its
        /// values are used only when its name equals that key; otherwise the group starts without
        /// values.
        /// </summary>
        private void InitialisePrerequisiteCommandSettings(ReportDefn reportDef, CriSettings prerequisiteCommandSettings)
        {
            if (reportDef.ExSections != null)
            {
                Guid prerequisiteCommandId = reportDef.ExSections.PrerequisiteCommandId;
                if (prerequisiteCommandId != Guid.Empty)
                {
                    // Symbol used to identify the group
                    string prerequisiteCommandIdText = prerequisiteCommandId.ToString().ToUpperInvariant();
                    ICriSettingsManager set;
                    if (ProcessingCommandUsesSettings(reportDef, prerequisiteCommandId, out set))
                    {
                        CriSetting criSetting = null;

                        if (prerequisiteCommandSettings == null || prerequisiteCommandSettings.Settings.Count <= 0 ||
                            prerequisiteCommandSettings.Settings[0].CriName != prerequisiteCommandIdText)
                        {
                            criSetting = new CriSetting(prerequisiteCommandIdText, "ProcessingCommand");
                        }
                        else
                        {
                            criSetting = prerequisiteCommandSettings.Settings[0];
                        }

                        ReportDefinitionSettingGroup group;
                        if (!_reportItemSettings.TryGetValue(prerequisiteCommandIdText, out group))
                        {
                            group = new ReportDefinitionSettingGroup(prerequisiteCommandIdText, "ProcessingCommand",
                                PrerequisiteSettingsDisplayName);
                            group.Description = set.GetCriDescription();
                            // The sort order is one more than the number of groups present at this
                            // point.
                            group.SortOrder = _reportItemSettings.Count + 1;
                            _reportItemSettings[prerequisiteCommandIdText] = group;
                            group.InitialiseSettingAndParameterMode(reportDef);
                        }

                        int i = 0;
                        foreach (CriSettingDefinition settingDef in set.GetSettingDefinitions())
                        {
                            CriSettingValue criSettingValue = criSetting[settingDef.Name];
                            if (criSettingValue == null)
                            {
                                criSettingValue = null;
                            }
                            group.AddSetting(new ReportDefinitionSetting(settingDef, criSettingValue, i++));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches the report's context managers for the command with the given id. The first
        /// manager that returns the command decides the result without asking the rest: true with
        /// its settings manager when the command supports settings, false otherwise. A report
        /// without data sources gives false.
        /// </summary>
        private bool ProcessingCommandUsesSettings(ReportDefn reportDef, Guid commandId, out ICriSettingsManager settingsManager)
        {
            settingsManager = null;
            if (reportDef.DataSourcesDefn != null)
            {
                // Get the IContextManagers present in the report definition
                Dictionary<string, IContextManager> contextManagers = new Dictionary<string, IContextManager>();
                DataProviderHelper.GetContextManagersMapFromReport(reportDef, contextManagers);

                // Look for a command that matches the prerequisite command of this report.
                foreach (var item in contextManagers)
                {
                    ProcessingCommand processingCommand = item.Value.GetProcessingCommand(commandId);
                    if (processingCommand != null)
                    {
                        ICriSettingsManager set = processingCommand as ICriSettingsManager;
                        if (set != null)
                        {
                            settingsManager = set;
                            return true;
                        }

                        return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Maps each subreport path, at every depth, to that subreport's own display name, not
        /// joined with its parents' names. BuildCompleteSettingsDisplayName joins them later.
        /// </summary>
        private IDictionary<string, string> GetSubreportSettingsDisplayNames(ReportDefn reportDefn)
        {
            Dictionary<string, string> subreportSettingsDisplayNames = new Dictionary<string,string>();
            DefineSubreportSettingsDisplayNames(reportDefn, string.Empty, subreportSettingsDisplayNames);
            return subreportSettingsDisplayNames;
        }

        private void DefineSubreportSettingsDisplayNames(ReportDefn reportDefn, string path, Dictionary<string, string> subreportSettingsDisplayNames)
        {
            if (reportDefn != null)
            {
                string pathWithSeparator;
                if (string.IsNullOrEmpty(path))
                {
                    pathWithSeparator = string.Empty;
                }
                else
                {
                    pathWithSeparator = path + "\\";
                }

                foreach (Subreport subReport in reportDefn.ContainedSubReports)
                {
                    string subReportName = subReport.Name.ToString();

                    string subReportItemPath = pathWithSeparator + subReportName;
                    string subReportItemDisplayName =
                        ReportDefinitionSettingGroup.DefineDisplayName(subReport.SettingsDisplayName, subReportName);
                    subreportSettingsDisplayNames[subReportItemPath] = subReportItemDisplayName;

                    DefineSubreportSettingsDisplayNames(subReport.ReportDefn, subReportItemPath, subreportSettingsDisplayNames);
                }
            }
        }

        /// <summary>
        /// Puts the display names of the subreports on an item's path before the item's display
        /// name. For "Sales\\Detail\\Chart1" it looks up "Sales" and "Sales\\Detail" in the map and
        /// gives e.g. "Sales Report\\Detail\\&lt;item name&gt;". A segment missing from the map
        /// falls back to DefineDisplayName with an empty name and the raw segment. A one-segment
        /// path, a blank path or a blank result yields the item display name alone.
        /// </summary>
        private string BuildCompleteSettingsDisplayName(string itemPath, string itemDisplayName, IDictionary<string, string> subreportSettingDisplayNames )
        {
            // Determine the display name
            string displayName = string.Empty;
            if (!string.IsNullOrWhiteSpace(itemPath))
            {
                string[] itemPathSegments = itemPath.Split(new[]{"\\"}, StringSplitOptions.None);
                if (itemPathSegments.Length > 1)
                {
                    StringBuilder itemPathBuilder = new StringBuilder();
                    StringBuilder displayNameBuilder = new StringBuilder();
                    for(int i = 0; i < (itemPathSegments.Length - 1); i++)
                    {
                        string itemPathSegment = itemPathSegments[i];
                        if (i > 0)
                        {
                            itemPathBuilder.Append("\\");
                            displayNameBuilder.Append("\\");
                        }
                        itemPathBuilder.Append(itemPathSegment);

                        string segmentDisplayName;
                        if (!subreportSettingDisplayNames.TryGetValue(itemPathBuilder.ToString(), out segmentDisplayName))
                        {
                            segmentDisplayName = ReportDefinitionSettingGroup.DefineDisplayName(string.Empty, itemPathSegment);
                        }

                        displayNameBuilder.Append(segmentDisplayName);
                    }

                    displayNameBuilder.Append("\\");
                    displayNameBuilder.Append(itemDisplayName);
                    displayName = displayNameBuilder.ToString();
                }
            }

            if (string.IsNullOrWhiteSpace(displayName))
            {
                displayName = itemDisplayName;
            }

            return displayName;
        }

        /// <summary>
        /// Copies the groups of one report item's settings under that item's name. The main group
        /// (empty path) becomes the item name itself, and other paths get the name plus a backslash
        /// in front, e.g. "Chart" under item "Page1" becomes "Page1\\Chart". Assignment by key
        /// means a later group with the same resulting path replaces an earlier one.
        /// </summary>
        private void AddReportItemSettings(string reportItemName, ReportDefinitionSettings settings)
        {
            // Prepend the report's name to the settings' report item path
            foreach (var group in settings.Groups)
            {
                var groupClone = group.Clone() as ReportDefinitionSettingGroup;
                string key;
                if (string.IsNullOrEmpty(group.ReportItemPath))
                {
                    key = reportItemName;
                }
                else
                {
                    key = reportItemName + "\\" + group.ReportItemPath;
                }

                groupClone.ReportItemPath = key;
                _reportItemSettings[key] = groupClone;
            }
        }
        #endregion
        #region Save Methods
        /// <summary>
        /// Gathers only initialised settings. Report settings go to the report section. CRI
        /// settings go to the prerequisite-command section when their group type is
        /// "ProcessingCommand" and to the CRI section otherwise. Returns true when any section
        /// received a value.
        /// </summary>
        private bool Save(out ReportSettings reportSettings, out CriSettings criSettings, out CriSettings prerequisiteCommandSettings)
        {
            criSettings = new CriSettings();
            prerequisiteCommandSettings = new CriSettings();
            reportSettings = new ReportSettings();
            foreach(ReportDefinitionSettingGroup group in _reportItemSettings.Values)
            {
                foreach (ReportDefinitionSetting setting in group.Settings)
                {
                    if (setting.IsInitialised)
                    {
                        if (setting.Source == ReportDefinitionSettingType.ReportSetting)
                        {
                            SaveReportSetting(group, setting, reportSettings);
                        }
                        else if (setting.Source == ReportDefinitionSettingType.CriSetting)
                        {
                            if (group.GroupType == "ProcessingCommand")
                            {
                                SaveCriSetting(group, setting, prerequisiteCommandSettings);
                            }
                            else
                            {
                                SaveCriSetting(group, setting, criSettings);
                            }
                        }
                    }
                }
            }

            return (reportSettings.Settings.Count > 0 || criSettings.Settings.Count > 0 || prerequisiteCommandSettings.Settings.Count > 0);
        }

        /// <summary>
        /// Stores shared settings by shared id alone, main-report settings by category and id, and
        /// subreport settings with the group's path as well, so the three kinds stay
        /// distinguishable when read back. The mergeable flag records whether the data provider
        /// setting supports merging.
        /// </summary>
        private void SaveReportSetting(ReportDefinitionSettingGroup group, ReportDefinitionSetting setting, ReportSettings settings)
        {
            ReportSetting reportSetting;
            if (setting.Definition.SharedDefinitionId.HasValue)
            {
                reportSetting = new ReportSetting(setting.Definition.SharedDefinitionId.Value, setting.Value);
            }
            else if (string.IsNullOrEmpty(group.ReportItemPath))
            {
                reportSetting = new ReportSetting(setting.Definition.Category, setting.Definition.Id, setting.Value);
            }
            else
            {
                reportSetting = new ReportSetting(setting.Definition.Category, setting.Definition.Id, setting.Value, group.ReportItemPath);
            }

            reportSetting.IsMergeable = setting.Definition.DataProviderSetting is IDataProviderReportSettingMergeable;
            settings.GetEditableSettings().Add(reportSetting);
        }

        /// <summary>
        /// All values of one group go into a single CriSetting keyed by the group's path. That
        /// CriSetting is created, with the group's type, when the first value arrives.
        /// </summary>
        private void SaveCriSetting(ReportDefinitionSettingGroup group, ReportDefinitionSetting setting, CriSettings settings)
        {
            CriSetting criSetting = settings[group.ReportItemPath];
            if (criSetting == null)
            {
                criSetting = new CriSetting(group.ReportItemPath, group.GroupType);
                settings.GetEditableSettings().Add(criSetting);
            }

            CriSettingValue criSettingValue = new CriSettingValue(setting.Definition.Category, setting.Definition.Id, setting.Value);
            criSettingValue.IsMergeable = setting.Definition.DataProviderSetting is IDataProviderReportSettingMergeable;
            criSetting.GetEditableSettingValues().Add(criSettingValue);
        }
        #endregion
        #region Shared Setting Methods
        /// <summary>
        /// Returns the first setting in the group whose definition text equals the controlling
        /// setting id. It returns null when the setting already has a controller, names none, or no
        /// definition matches.
        /// </summary>
        private ReportDefinitionSetting FindControllingSharedSetting(ReportDefinitionSetting setting, ReportDefinitionSettingGroup group)
        {
            string controllingSettingId = setting.Definition.ControllingSettingId;
            if (setting.ControllingSetting == null)
            {
                if (!string.IsNullOrEmpty(controllingSettingId))
                {
                    foreach (ReportDefinitionSetting testSetting in group.Settings)
                    {
                        if (testSetting.Definition.ToString() == controllingSettingId)
                        {
                            return testSetting;
                        }
                    }
                }
            }

            return null;
        }
        #endregion
        #region Packaging Methods
        /// <summary>
        /// Sorts groups for packaging. Any group flagged as shared becomes the shared group, and
        /// the last one wins if there are several. A "Report Settings" group is the main group when
        /// its path is empty and a subreport group otherwise. "ProcessingCommand" groups are
        /// command groups, and everything else is treated as a CRI group. Main and shared stay null
        /// when absent.
        /// </summary>
        private void SplitGroups(out ReportDefinitionSettingGroup mainSettingsGroup,
            out ReportDefinitionSettingGroup sharedSettingsGroup,
            out List<ReportDefinitionSettingGroup> criGroups,
            out List<ReportDefinitionSettingGroup> commandGroups,
            out List<ReportDefinitionSettingGroup> subreportGroups)
        {
            mainSettingsGroup = null;
            sharedSettingsGroup = null;
            criGroups = new List<ReportDefinitionSettingGroup>();
            commandGroups = new List<ReportDefinitionSettingGroup>();
            subreportGroups = new List<ReportDefinitionSettingGroup>();
            foreach (ReportDefinitionSettingGroup settingGroup in _reportItemSettings.Values)
            {
                if (settingGroup.IsSharedSettings)
                {
                    sharedSettingsGroup = settingGroup;
                }
                else if (settingGroup.GroupType == "Report Settings")
                {
                    if (string.IsNullOrEmpty(settingGroup.ReportItemPath))
                    {
                        mainSettingsGroup = settingGroup;
                    }
                    else
                    {
                        subreportGroups.Add(settingGroup);
                    }
                }
                else if (settingGroup.GroupType == "ProcessingCommand")
                {
                    commandGroups.Add(settingGroup);
                }
                else // Settings contained in CriSettings
                {
                    criGroups.Add(settingGroup);
                }
            }
        }

        /// <summary>
        /// Writes nothing when there is no main group; each setting is added under its definition
        /// id.
        /// </summary>
        private static void WriteMainSettingsGroup(PackageWriter.SettingDefinitionsWriter settingsWriter,
            ReportDefinitionSettingGroup mainSettingsGroup)
        {
            if (mainSettingsGroup != null)
            {
                using (PackageWriter.MainReportSettingsWriter settingWriter =
                    settingsWriter.CreateMainReportSettingsWriter(mainSettingsGroup.DisplayName))
                {
                    foreach (ReportDefinitionSetting setting in mainSettingsGroup.Settings)
                    {
                        settingWriter.AddReportSetting(setting.Definition.Id, setting.Definition);
                    }
                }
            }
        }

        private static void WriteSubreportSettingsGroups(PackageWriter.SettingDefinitionsWriter settingsWriter, List<ReportDefinitionSettingGroup> subreportGroups)
        {
            foreach (ReportDefinitionSettingGroup subreportGroup in subreportGroups)
            {
                using (PackageWriter.SubreportSettingsWriter settingWriter =
                    settingsWriter.CreateSubreportSettingsWriter(subreportGroup.ReportItemPath, subreportGroup.DisplayName))
                {
                    foreach (ReportDefinitionSetting setting in subreportGroup.Settings)
                    {
                        settingWriter.AddReportSetting(setting.Definition.Id, setting.Definition);
                    }
                }
            }
        }

        /// <summary>
        /// Each shared setting is written with its definition text and its shared definition id, so
        /// every setting in this group needs a shared id.
        /// </summary>
        private static void WriteSharedSettingsGroup(PackageWriter.SettingDefinitionsWriter settingsWriter,
            ReportDefinitionSettingGroup sharedSettingsGroup)
        {
            if (sharedSettingsGroup != null)
            {
                using (PackageWriter.SharedSettingsWriter settingWriter = settingsWriter.CreateSharedSettingsWriter(sharedSettingsGroup.DisplayName))
                {
                    foreach (ReportDefinitionSetting setting in sharedSettingsGroup.Settings)
                    {
                        // Insert shared setting into setting definition
                        settingWriter.AddSharedSetting(setting.Definition.ToString(), setting.Definition.SharedDefinitionId.Value, setting.Definition);
                    }
                }
            }
        }

        /// <summary>
        /// Each CRI group gets its own writer, which carries the group's path, type and display
        /// name.
        /// </summary>
        private static void WriteCriSettingsGroups(PackageWriter.SettingDefinitionsWriter settingsWriter, List<ReportDefinitionSettingGroup> criGroups)
        {
            foreach (ReportDefinitionSettingGroup criGroup in criGroups)
            {
                using (PackageWriter.CriSettingsWriter settingWriter =
                    settingsWriter.CreateCriSettingsWriter(criGroup.ReportItemPath, criGroup.GroupType, criGroup.DisplayName))
                {
                    foreach (ReportDefinitionSetting setting in criGroup.Settings)
                    {
                        settingWriter.AddReportSetting(setting.Definition.Id, setting.Definition);
                    }
                }
            }
        }

        /// <summary>
        /// The command id is parsed back from the group's path; a group whose path is not a GUID is
        /// not written.
        /// </summary>
        private static void WriteCommandSettingsGroups(PackageWriter.SettingDefinitionsWriter settingsWriter, List<ReportDefinitionSettingGroup> commandGroups)
        {
            foreach (ReportDefinitionSettingGroup commandGroup in commandGroups)
            {
                Guid commandId;
                if (Guid.TryParse(commandGroup.ReportItemPath, out commandId))
                {
                    using (PackageWriter.CommandSettingsWriter settingWriter =
                        settingsWriter.CreateCommandSettingsWriter(commandId, commandGroup.DisplayName))
                    {
                        foreach (ReportDefinitionSetting setting in commandGroup.Settings)
                        {
                            settingWriter.AddReportSetting(setting.Definition.Id, setting.Definition);
                        }
                    }
                }
            }
        }
        #endregion
        #region ToString
        /// <summary>
        /// Formats the total number of settings across all groups with a localised format string
        /// under the invariant culture.
        /// </summary>
        public override string ToString()
        {
            int settingCount = 0;
            foreach (ReportDefinitionSettingGroup group in _reportItemSettings.Values)
            {
                settingCount += group.Count;
            }

            return String.Format(CultureInfo.InvariantCulture, ReportingResourceHelper.GetResourceString("ReportSettings_ToString_Format"), settingCount);
        }
        #endregion

        #region ICloneable Members
        /// <summary>
        /// Goes through the copy constructor, so every group is cloned and the editing flag is
        /// copied.
        /// </summary>
        public object Clone()
        {
            return new ReportDefinitionSettings(this);
        }
        #endregion

        /// <summary>
        /// Pairs a report definition with the backslash-joined display name of its place in the
        /// subreport tree, as built by EnumerateSettingDefinitions; the root's name is empty.
        /// </summary>
        internal class ReportDefnDescriptor
        {
            private readonly string _settingsDisplayName;
            private readonly ReportDefn _reportDefinition;

            public string SettingsDisplayName
            {
                get { return _settingsDisplayName; }
            }

            public ReportDefn ReportDefinition
            {
                get { return _reportDefinition; }
            }

            public ReportDefnDescriptor(ReportDefn reportDefinition, string settingsDisplayName)
            {
                _reportDefinition = reportDefinition;
                _settingsDisplayName = settingsDisplayName;
            }
        }
    }
}
