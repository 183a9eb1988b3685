/*
 * Builds the setting group trees published to the scheme manager and the user-settings registrar
 * at component initialization. The constructor adds three dependent initializers, sets up the
 * assembly load path and registers a serialization binder. DoComponentInitialization sorts each
 * stored setting type that has type info into a bucket by kind: job, level, library, user settings
 * grouped by category attribute, or four style and template types. Facility settings and anything
 * unmatched are left out. Each setting is nested under its category path inside its bucket. The
 * buckets are then registered recursively through SettingGroup, which registers a group, then its
 * children, then its items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Libraries.BusinessManagers;
using LormeNix.Common.BusinessManagers;
using LormeNix.Materials.API;
using LormeNix.Foundation.Utilities;
using Daldaren;
using Daldaren.EntityManager;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceManager.SchemesTemplates;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using SettingTypeInfo = Daldaren.Shared.RuntimeSettingTypes.SettingTypeInfo;
using Daldaren.Serialization;
using Daldaren.Utilities;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Structure.InfrastructureAdapters.PlugIns
{
    public class SettingsDefaultInitializer : InitializerBase
    {
        #region Construction
        public SettingsDefaultInitializer()
        {
            AddInitializer<LormeNix.Common.BusinessManagers.Initializer>();
            AddInitializer<LormeNix.Materials.API.Initializer>();
            AddInitializer<LormeNix.Libraries.BusinessManagers.Initializer>();

            // Set up the assembly load path before anything else so that
            // assemblies don't get loaded from the old install directory.
            EnvironmentHelper.SetupAssemblyLoadPath();

            BinaryFormatterFactory.Instance.AddSerializationBinder(new UnknownAssemblyBinder(false));
        }
        #endregion

        #region Service overrides
        protected override void DoComponentInitialization()
        {
            // Receives only the four types accepted by IsUngroupedSettingsType.
            SettingGroup generalSettings = new SettingGroup("Templates and Building Styles");
            SettingGroup jobSettings = new SettingGroup(Strings.Text(Strings.ID.STRStructureJobSettings));
            SettingGroup levelSettings = new SettingGroup(Strings.Text(Strings.ID.STRSettingGroupLevel));
            SettingGroup libraryData = new SettingGroup(Strings.Text(Strings.ID.SettingsGroupDisplayName_Libraries));
            // One group is created lazily per distinct category and named by the category's
            // ToString().
            Dictionary<ProgramSettingsDataMoverCategory, SettingGroup> userSettingGroups = new Dictionary<ProgramSettingsDataMoverCategory, SettingGroup>();
            SettingGroup ungroupedUserSettings = new SettingGroup(Strings.Text(Strings.ID.SchemesGroupName_UngroupedUserSettings));
            foreach (var type in RuntimeSettingTypes.AllStoredSettingsTypes)
            {
                var settingInfo = RuntimeSettingTypes.GetSettingInfo(type);
                // Types for which no setting info is returned are skipped entirely.
                if (settingInfo != null)
                {
                    SettingGroup group;
                    // The checks run in order, so a type matching several predicates lands in the
                    // first matching bucket. For example, a type that is both job and user
                    // settings goes to jobSettings.
                    if (RuntimeSettingTypes.IsJobSettings(type))
                    {
                        group = jobSettings;
                    }
                    else if (RuntimeSettingTypes.IsLevelSettings(type))
                    {
                        group = levelSettings;
                    }
                    else if (RuntimeSettingTypes.IsLibraryData(type))
                    {
                        group = libraryData;
                    }
                    else if (RuntimeSettingTypes.IsUserSettings(type))
                    {
                        // Inherited attributes count, and only the first SettingCategoryAttribute
                        // found is used.
                        var attributes = type.GetCustomAttributes(typeof(SettingCategoryAttribute), true);
                        if (attributes.Length > 0)
                        {
                            var attribute = (SettingCategoryAttribute)attributes[0];
                            if (!userSettingGroups.TryGetValue(attribute.Category, out group))
                            {
                                group = new SettingGroup(attribute.Category.ToString());
                                userSettingGroups.Add(attribute.Category, group);
                            }
                        }
                        else
                        {
                            group = ungroupedUserSettings;
                        }
                    }
                    else if (RuntimeSettingTypes.IsFacilitySettings(type))
                    {
                        // Facility settings are not registered in any group here.
                        group = null;
                    }
                    else if (IsUngroupedSettingsType(type))
                    {
                        group = generalSettings;
                    }
                    else
                    {
                        group = null;
                    }
                    // A null group means the type is not registered at all.
                    if (group != null)
                    {
                        AddSettingInfoToGroup(group, settingInfo);
                    }

                }
            }

            var schemeManager = SchemeManager.Instance;
            // This one builder is reused for every group registration below. Its DisplayName is
            // overwritten before each RegisterGroup call.
            var groupBuilder = new RegisteredSchemesetGroupBuilder();
            groupBuilder.DisplayName = Strings.Text(Strings.ID.AllSchemesGroup);
            // The null parent makes this a top-level group. Job and level groups become its
            // children, while library data and general settings pass null and register at top
            // level beside it.
            IRegisteredSchemesetGroup rootGroup = schemeManager.RegisterGroup(groupBuilder, null);
            jobSettings.Register(schemeManager, groupBuilder, rootGroup);
            levelSettings.Register(schemeManager, groupBuilder, rootGroup);
            libraryData.Register(schemeManager, groupBuilder, null);
            generalSettings.Register(schemeManager, groupBuilder, null);

            var settingsGroupBuilder = new RegisteredSchemesetGroupBuilder();
            settingsGroupBuilder.DisplayName = Strings.Text(Strings.ID.SchemesGroupName_Settings);
            // User settings go to the SettingsRegistrar under their own root instead of the scheme
            // manager.
            IRegisteredSchemesetGroup settingsRootGroup = SettingsRegistrar.Instance.RegisterGroup(settingsGroupBuilder, null);
            ungroupedUserSettings.Register(SettingsRegistrar.Instance, groupBuilder, settingsRootGroup);
            // Each category group registers as a sibling of the ungrouped group under the settings
            // root.
            foreach (SettingGroup userCategory in userSettingGroups.Values)
            {
                userCategory.Register(SettingsRegistrar.Instance, groupBuilder, settingsRootGroup);
            }
        }
        #endregion

        #region Implementation details
        /// <summary>
        /// Uses exact type equality, so subclasses of these four types do not count as ungrouped.
        /// </summary>
        private bool IsUngroupedSettingsType(Type settingType)
        {
            bool isUngroupedType = false;
            if (settingType == typeof(JobStyle) ||
                settingType == typeof(LevelStyle) ||
                settingType == typeof(BuildingStyle) ||
                settingType == typeof(Template))
            {
                isUngroupedType = true;
            }
            return isUngroupedType;
        }

        /// <summary>
        /// Walks the category's nested names, creating any missing child group and descending into
        /// it. The setting is added to the deepest group. For names "A" then "B", it lands in
        /// parent/A/B, reusing A if it already exists. With no category, the setting goes straight
        /// into parentGroup.
        /// </summary>
        private void AddSettingInfoToGroup(SettingGroup parentGroup, SettingTypeInfo settingInfo)
        {
            SettingGroup group = parentGroup;
            if (settingInfo.Category != null)
            {
                // Add all the nested categories.
                foreach (string categoryName in settingInfo.Category.GetNestedCategoryNames())
                {
                    if (!group.ChildGroupExists(categoryName))
                    {
                        group.AddChildGroup(new SettingGroup(categoryName));
                    }
                    group = group.GetChildGroup(categoryName);
                }
            }
            group.Settings.Add(settingInfo);
        }

        #endregion

        #region Nested classes
        /// <summary>
        /// A named node holding child groups keyed by name and the setting infos placed directly in
        /// it.
        /// </summary>
        private class SettingGroup
        {
            #region Construction
            public SettingGroup(string name)
            {
                groupName = name;
            }
            #endregion

            #region Public interface
            public string Name
            {
                get
                {
                    return groupName;
                }
            }

            public bool ChildGroupExists(string name)
            {
                return ChildGroups.ContainsKey(name);
            }

            /// <summary>
            /// Returns null when no child has that name.
            /// </summary>
            public SettingGroup GetChildGroup(string name)
            {
                SettingGroup group = null;
                if (ChildGroupExists(name))
                {
                    group = childGroups[name];
                }
                return group;
            }

            public void AddChildGroup(SettingGroup group)
            {
                // Dictionary.Add throws on a duplicate name, which is why callers check
                // ChildGroupExists first.
                childGroups.Add(group.Name, group);
            }

            /// <summary>
            /// The group is registered before its children so they can use the returned handle as
            /// their parent. Its own items are registered after all child groups. A single item
            /// builder is reused, with DisplayName and SettingsId overwritten for each setting.
            /// </summary>
            public void Register(SchemeManager schemeManager, RegisteredSchemesetGroupBuilder groupBuilder, IRegisteredSchemesetGroup parentGroup)
            {
                groupBuilder.DisplayName = Name;
                var group = schemeManager.RegisterGroup(groupBuilder, parentGroup);
                
                foreach (SettingGroup childGroup in ChildGroups.Values)
                {
                    childGroup.Register(schemeManager, groupBuilder, group);
                }

                RegisteredSchemesetBuilder itemBuilder = new RegisteredSchemesetBuilder();
                foreach (SettingTypeInfo settingType in Settings)
                {
                    itemBuilder.DisplayName = settingType.Name;
                    itemBuilder.SettingsId = settingType.ID;
                    schemeManager.RegisterItem(itemBuilder, group);
                }
            }

            /// <summary>
            /// Same traversal as the SchemeManager overload, but against the SettingsRegistrar.
            /// Every item is also marked as a UserSetting.
            /// </summary>
            public void Register(SettingsRegistrar settingsRegistrar, RegisteredSchemesetGroupBuilder groupBuilder, IRegisteredSchemesetGroup parentGroup)
            {
                groupBuilder.DisplayName = Name;
                var group = settingsRegistrar.RegisterGroup(groupBuilder, parentGroup);

                foreach (SettingGroup childGroup in ChildGroups.Values)
                {
                    childGroup.Register(settingsRegistrar, groupBuilder, group);
                }

                RegisteredSchemesetBuilder itemBuilder = new RegisteredSchemesetBuilder();
                itemBuilder.RegType = RegisteredSchemesetTypes.UserSetting;
                foreach (SettingTypeInfo settingType in Settings)
                {
                    itemBuilder.DisplayName = settingType.Name;
                    itemBuilder.SettingsId = settingType.ID;
                    settingsRegistrar.RegisterItem(itemBuilder, group);
                }
            }
            #endregion

            #region Implementation details
            private Dictionary<string, SettingGroup> ChildGroups
            {
                get
                {
                    return childGroups;
                }
            }

            /// <summary>
            /// Mutated directly by AddSettingInfoToGroup. Items are registered in insertion order.
            /// </summary>
            public List<SettingTypeInfo> Settings
            {
                get
                {
                    return settings;
                }
            }
            #endregion

            #region Private data members
            private string groupName;
            /// <summary>
            /// Initialized with the field so lookups never see a null dictionary, even for groups
            /// that have no children.
            /// </summary>
            private Dictionary<string, SettingGroup> childGroups = new Dictionary<string, SettingGroup>();
            private List<SettingTypeInfo> settings = new List<SettingTypeInfo>();
            #endregion
        }
        #endregion
    }
}
