/*
 * Hands out settings managers per design standard, each bound to a fixed set of GUID keys under
 * which its plating settings are stored. The static constructor builds one shared object and a
 * list with two managers, NorthAmerica and Ontario, and the indexer picks one by standard. Most
 * manager getters first ask a facility settings factory for the plate settings defaults of a
 * facility and fall back to organization settings, or to a built-in default, when that record or
 * its sub-list is null. The shared object also caches whether the suite runs as the Canadian
 * version and derives a user level from license state.
 */
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.Common;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Defaults;
using LormeNix.EngineeringApp;
using LormeNix.EngineeringApp.Interfaces;
using LormeNix.EngineeringInterfaces;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.PlateSettings.Objects;
using LormeNix.Settings;
using LormeNix.Settings.EngineeringPlateSettings;
using Daldaren.SuiteHelpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Utilities.Defaults
{
    /// <summary>
    /// Exercises the settings manager of a design standard.
    /// </summary>
    public class Test
    {
        private void Method(IOrganization org)
        {
            // The indexer returns null for a standard with no registered manager, so this works
            // only because NorthAmerica is one of the two standards RegisterManagers adds; every
            // result below is discarded.
            IDesignStandardBasedSettingsManager manager = EngineeringSettingsManager.Instance[DesignStandard.NorthAmerica];
            manager.GetAlmedexDefinedMinimumBites();
            manager.GetAlmedexDefinedMinimumPlateSizes();
            manager.GetMinimumBites(org);
            manager.GetMinimumPlateSizes(org);
            manager.GetPlatingJointTypeDefaults(org);
            manager.GetPlatingJointTypeRules();
        }
    }

    /// <summary>
    /// Singleton helper class for managing the settings that influence the engineering of the design.
    /// </summary>
    public class EngineeringSettingsManager
    {
        /// <summary>
        /// Set once by RegisterManagers during static construction; nothing shown replaces it
        /// afterwards.
        /// </summary>
        private static EngineeringSettingsManager _instance;
        /// <summary>
        /// One manager per registered standard; the indexer returns the first match, so list order
        /// decides which manager wins if a standard is ever added twice.
        /// </summary>
        private static List<IDesignStandardBasedSettingsManager> _managers;
        private static Guid _templateId;
        internal static string _systemSchemeName;
        private static string _customSettingsSchemeName;
        private static string _defaultSchemeName;

        /// <summary>
        /// Null means the answer has not been worked out yet; IsCanadianVersion fills it on first
        /// read and keeps it for the life of the instance.
        /// </summary>
        private bool? _isCanadianVersion;

        /// <summary>
        /// Static constructor, inits statics and registers available managers.
        /// </summary>
        static EngineeringSettingsManager()
        {
            // RegisterManagers creates the instance before the scheme names are assigned, which is
            // harmless because the instance constructor only clears the Canadian cache and reads
            // none of these fields.
            RegisterManagers();
            _systemSchemeName = "<System>";
            _customSettingsSchemeName = "<Custom Settings>";
            _defaultSchemeName = "Default";
            _templateId = Guid.Parse("88918a41-e67a-4422-baa6-86e700af944e");
        }

        /// <summary>
        /// Protected, so outside code uses Instance; the static constructor makes the shared
        /// object.
        /// </summary>
        protected EngineeringSettingsManager()
        {
            _isCanadianVersion = null;
        }

        /// <summary>
        /// The static instance of the DesignSettingsManager.
        /// </summary>
        public static EngineeringSettingsManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Gets the default scheme name.
        /// </summary>
        /// <value>The default scheme name.</value>
        public static string DefaultSchemeName
        {
            get { return _defaultSchemeName; }
        }

        /// <summary>
        /// Read by SchemeTemplateUtils.SetAllSchemesToCustom, which writes this name into every job
        /// scheme slot of a template.
        /// </summary>
        public static string CustomSettingsSchemeName
        {
            get { return _customSettingsSchemeName; }
        }

        /// <summary>
        /// Gets the UserLevel based on current permissions.
        /// </summary>
        public UserLevel UserLevel
        {
            get
            {
                // Starts at Standard and becomes Expert only when IsRunningSeals is false and the
                // license reports an expert user; an expert license with IsRunningSeals true still
                // yields Standard. Worked out again on every read, with no caching.
                UserLevel policyUserLevel = UserLevel.Standard;
                if (!LormeNix.Settings.ApplicationSettings.IsRunningSeals)
                {
                    if (ProfessionalLicense.IsExpertEngineeringUser)
                    {
                        policyUserLevel = UserLevel.Expert;
                    }
                }
                return policyUserLevel;
            }
        }

        /// <summary>
        /// Gets whether or not the running suite is the Canadian version.
        /// </summary>
        public bool IsCanadianVersion
        {
            get
            {
                // Only the first read queries system info from the default data context; later
                // reads return the cached answer, so a region or dataset change after that first
                // read is not seen.
                if (_isCanadianVersion == null)
                {
                    var sysInfo = SysInfoManagerBC.GetSysInfo(DataContextBuilder.DefaultContext);
                    // Both conditions must hold: region Canada with dataset CA or US_CA gives
                    // true, while region Canada with any other dataset, or dataset CA with another
                    // region, gives false.
                    if (sysInfo.Region == RegionType.Canada
                        && (sysInfo.Dataset == Infrastructure.ProductInfo.DatasetType.CA
                        || sysInfo.Dataset == Infrastructure.ProductInfo.DatasetType.US_CA))
                    {
                        _isCanadianVersion = true;
                    }
                    else
                    {
                        _isCanadianVersion = false;
                    }
                }

                return _isCanadianVersion.Value;
            }
        }

        /// <summary>
        /// Retrieves the specific design settings version, based on controlling standard.
        /// </summary>
        /// <param name="standard">The standard associated with the manager.</param>
        /// <returns>A manager given the specific design standard.</returns>
        public IDesignStandardBasedSettingsManager this[DesignStandard standard]
        {
            // Linear search over the registered managers; gives null for any standard other than
            // NorthAmerica or Ontario, so callers must handle a null manager.
            get { return _managers.FirstOrDefault(m => m.DesignStandard == standard); }
        }

        /// <summary>
        /// True only for the two standards that RegisterManagers registers managers for.
        /// </summary>
        private static bool ValidateStandard(DesignStandard standard)
        {
            if (standard == DesignStandard.Ontario || standard == DesignStandard.NorthAmerica)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Registers design settings manager, and creates list of managers.
        /// </summary>
        private static void RegisterManagers()
        {
            // Creating the instance here, inside the static constructor's call, means _instance
            // and _managers are both set before any static member can be read.
            _instance = new EngineeringSettingsManager();
            _managers = new List<IDesignStandardBasedSettingsManager>();
            // Ten keys passed in constructor parameter order: plate options, joint type rules,
            // joint type defaults, minimum plate sizes, defined minimum plate sizes, minimum
            // bites, defined minimum bites, plating rules, rule descriptions and plate settings
            // defaults. Swapping two would make the getters read the wrong stored setting.
            DesignStandardBasedSettingsIdentities naIdentifiers = new DesignStandardBasedSettingsIdentities(
              Guid.Parse("C8F534FA-6A9B-4E87-8F1D-C7B660B5263D"),
              Guid.Parse("2fb1f80e-e374-4959-b5a5-8166b24a17ec"),
              Guid.Parse("23089fd4-210a-4073-8778-b34e116123ee"),
              Guid.Parse("51110a4a-4557-450f-857c-d803017d7096"),
              Guid.Parse("1bf84e61-1406-40f9-8485-2dbf2f5563d2"),
              Guid.Parse("e8bec79c-31a4-4b6d-ae2a-038508bfa860"),
              Guid.Parse("c79ad092-55af-4dc0-bef4-d685ef38b2f9"),
              Guid.Parse("25F53F3C-563A-4BAD-B5A7-ADF652A1C755"),
              Guid.Parse("44980954-4C61-4A97-A9C1-86FBDE33ECCE"),
              Guid.Parse("49B7D382-7971-4167-983F-F57AAAF80BA7"));
            _managers.Add(new DesignStandardSettingsManager(DesignStandard.NorthAmerica, naIdentifiers));
            // Ontario gets its own ten keys in the same order, so the two standards keep separate
            // stored settings.
            DesignStandardBasedSettingsIdentities ontIdentifiers = new DesignStandardBasedSettingsIdentities(
              Guid.Parse("9AE54772-D9E6-426A-AB36-7390B2C1FBAD"),
              Guid.Parse("00651733-d029-4b93-92eb-484a7f6b494f"),
              Guid.Parse("b5c8ef81-20d8-419a-abe6-9cc0981ddfed"),
              Guid.Parse("084a5619-f8e2-49ef-b844-9e24a646b771"),
              Guid.Parse("6dd68780-ba0b-4df1-8dcd-1898fd5a4784"),
              Guid.Parse("ebf15ab2-4f71-46a8-bcb3-c69eaa810335"),
              Guid.Parse("706dc281-e105-4701-82e2-88de6fee821d"),
              Guid.Parse("3D1D5A6D-ED18-413E-8E55-642305A3E6DC"),
              Guid.Parse("4E0FF8EC-AE2C-4203-A863-40BD6CBE98F3"),
              Guid.Parse("604D51C0-95E4-49A9-9A65-CC7665871CBF"));
            _managers.Add(new DesignStandardSettingsManager(DesignStandard.Ontario, ontIdentifiers));
        }

        #region Methods

        /// <summary>
        /// Sets the facility setting.
        /// </summary>
        /// <param name="facSetting">The fac setting.</param>
        public static bool SetFacilitySetting(ICommonFacilitySettings facSetting)
        {
            // Picks the first facility whose name is exactly "Facility" (ordinal, case-sensitive
            // match); with none found it returns false and writes nothing.
            IOrganization orgFac = Facilities.AllFacilities.FirstOrDefault(org => org.Name == @"Facility");
            if (orgFac == null)
            {
                return false;
            }

            FacilitySettingsFactory factory = new FacilitySettingsFactory(orgFac);
            return factory.SetFacilitySetting(facSetting);
        }
        #endregion Methods

        /// <summary>
        /// Holds the ten setting keys of one standard; they are fixed at construction and exposed
        /// only through getters.
        /// </summary>
        protected class DesignStandardBasedSettingsIdentities :
            IDesignStandardBasedSettingsIdentities
        {
            private readonly Guid _platingOptionsId;
            private readonly Guid _platingJointTypeDefaultsId;
            private readonly Guid _platingJointTypeRulesId;
            private readonly Guid _minimumPlateSizesId;
            private readonly Guid _almedexDefinedMinimumPlateSizesId;
            private readonly Guid _minimumBitesId;
            private readonly Guid _almedexDefinedMinimumBitesId;
            private readonly Guid _platingRulesId;
            private readonly Guid _platingRuleDescriptionId;
            private readonly Guid _plateSettingsDefaultsID;

            /// <summary>
            /// Parameter order differs from field order (joint type rules come before joint type
            /// defaults here); fields are assigned by name, so callers must follow parameter order.
            /// </summary>
            public DesignStandardBasedSettingsIdentities(Guid plateOptionsId,
              Guid jointTypeRulesId,
              Guid jointTypeDefaultsId,
              Guid minimumPlateSizesId,
              Guid almedexDefinedMinimumPlateSizesId,
              Guid minimumBitesId,
              Guid almedexDefinedMinimumBitesId,
              Guid platingRulesId,
              Guid platingRuleDescriptionsId,
              Guid plateSettingsDefaultsID)
            {
                this._platingOptionsId = plateOptionsId;
                this._platingJointTypeRulesId = jointTypeRulesId;
                this._platingJointTypeDefaultsId = jointTypeDefaultsId;
                this._minimumPlateSizesId = minimumPlateSizesId;
                this._almedexDefinedMinimumPlateSizesId = almedexDefinedMinimumPlateSizesId;
                this._minimumBitesId = minimumBitesId;
                this._almedexDefinedMinimumBitesId = almedexDefinedMinimumBitesId;
                this._platingRulesId = platingRulesId;
                this._platingRuleDescriptionId = platingRuleDescriptionsId;
                this._plateSettingsDefaultsID = plateSettingsDefaultsID;
            }

            public Guid PlatingOptionsId { get { return this._platingOptionsId; } }
            public Guid PlatingRulesId { get { return _platingRulesId; } }
            public Guid PlatingRuleDescriptionsId { get { return _platingRuleDescriptionId;} }
            public Guid PlatingJointTypeDefaultsId { get { return this._platingJointTypeDefaultsId; } }
            public Guid PlatingJointTypeRulesId { get { return this._platingJointTypeRulesId; } }
            public Guid MinimumPlateSizesId { get { return this._minimumPlateSizesId; } }
            public Guid AlmedexDefinedMinimumPlateSizesId { get { return this._almedexDefinedMinimumPlateSizesId; } }
            public Guid MinimumBitesId { get { return this._minimumBitesId; } }
            public Guid AlmedexDefinedMinimumBitesId { get { return this._almedexDefinedMinimumBitesId; } }
            public Guid PlateSettingsDefaultsId { get { return this._plateSettingsDefaultsID; } }
        }

        /// <summary>
        /// Binds one standard to its keys; no result is cached, so every getter call reads the
        /// stores again.
        /// </summary>
        private class DesignStandardSettingsManager : IDesignStandardBasedSettingsManager
        {
            private DesignStandard _designStandard;
            private DesignStandardBasedSettingsIdentities _identifiers;

            public DesignStandard DesignStandard { get { return _designStandard; } }

            protected internal DesignStandardSettingsManager(DesignStandard standard, DesignStandardBasedSettingsIdentities identifiers)
            {
                _designStandard = standard;
                _identifiers = identifiers;
            }

            public PlatingRules GetPlatingRules(IOrganization org)
            {
                // Reads only the organization setting for the plating rules key; unlike the
                // getters below, no facility plate settings are consulted.
                PlatingRules rules = OrgSettingsManagerBC.Get<PlatingRules>(this._identifiers.PlatingRulesId, org);

                return rules;
            }

            public JointTypeRules[] GetPlatingJointTypeRules()
            {
                // Read without an organization, so every organization gets the same rules; each
                // stored element must be a JointTypeRules, or Cast throws InvalidCastException.
                return OrgSettingsManagerBC.Get<IJointTypeRules[]>(_identifiers.PlatingJointTypeRulesId).Cast<JointTypeRules>().ToArray();
            }

            public JointTypeDefaults[] GetPlatingJointTypeDefaults(IOrganization org)
            {
                // A facility override wins: if the facility's plate settings exist and carry
                // JointTypeDefaults, those are returned; a record with null JointTypeDefaults
                // falls through to the organization setting.
                IOrganization firstFacility = GetFirstFacility(org);
                FacilitySettingsFactory factory = new FacilitySettingsFactory(firstFacility);
                // A null result passes the cast and leads to the fallback, but a stored object of
                // another type makes the cast throw.
                PlateSettingsDefaults plateSettings =
                  (PlateSettingsDefaults)factory.GetFacilitySetting(_identifiers.PlateSettingsDefaultsId);
                if (plateSettings != null && plateSettings.JointTypeDefaults != null)
                {
                    return plateSettings.JointTypeDefaults;
                }
                else
                {
                    return OrgSettingsManagerBC.Get<IJointTypeDefaults[]>(_identifiers.PlatingJointTypeDefaultsId, org).Cast<JointTypeDefaults>().ToArray();
                }
            }

            public MinimumGroupList<MinimumPlateSize> GetMinimumPlateSizes(IOrganization org)
            {
                // Same order as joint type defaults: facility MinPlates first, then the
                // organization setting under the minimum plate sizes key.
                IOrganization firstFacility = GetFirstFacility(org);
                FacilitySettingsFactory factory = new FacilitySettingsFactory(firstFacility);
                PlateSettingsDefaults plateSettings =
                  (PlateSettingsDefaults)factory.GetFacilitySetting(_identifiers.PlateSettingsDefaultsId);
                if (plateSettings != null && plateSettings.MinPlates != null)
                {
                    return plateSettings.MinPlates;
                }
                else
                {
                    return OrgSettingsManagerBC.Get<MinimumGroupList<MinimumPlateSize>>(_identifiers.MinimumPlateSizesId, org);
                }
            }

            /// <summary>
            /// Read without an organization, so one list serves every organization and no facility
            /// override applies.
            /// </summary>
            public MinimumGroupList<MinimumPlateSize> GetAlmedexDefinedMinimumPlateSizes()
            {
                return OrgSettingsManagerBC.Get<MinimumGroupList<MinimumPlateSize>>(_identifiers.AlmedexDefinedMinimumPlateSizesId);
            }
            public MinimumGroupList<float> GetMinimumBites(IOrganization org)
            {
                // Facility MinBites wins when present; otherwise the organization setting under
                // the minimum bites key is returned.
                IOrganization firstFacility = GetFirstFacility(org);
                FacilitySettingsFactory factory = new FacilitySettingsFactory(firstFacility);
                PlateSettingsDefaults plateSettings =
                  (PlateSettingsDefaults)factory.GetFacilitySetting(_identifiers.PlateSettingsDefaultsId);
                if (plateSettings != null && plateSettings.MinBites != null)
                {
                    return plateSettings.MinBites;
                }
                else
                {
                    return OrgSettingsManagerBC.Get<MinimumGroupList<float>>(_identifiers.MinimumBitesId, org);
                }
            }

            /// <summary>
            /// Like the defined plate sizes, this list is read without an organization and ignores
            /// facility settings.
            /// </summary>
            public MinimumGroupList<float> GetAlmedexDefinedMinimumBites()
            {
                return OrgSettingsManagerBC.Get<MinimumGroupList<float>>(_identifiers.AlmedexDefinedMinimumBitesId);
            }

            /// <summary>
            /// Returns the organization itself when it is a facility; any other organization maps
            /// to the root organization, wherever it sits in the tree. A null organization throws
            /// on IsFacility.
            /// </summary>
            private static IOrganization GetFirstFacility(IOrganization org)
            {
                if (org.IsFacility)
                {
                    return org;
                }
                else
                {
                    return ManagerBCMapper.Instance.GetManagerBC<Common.ConfigurationBlockComponent.Logic.OrganizationManagerBC, Common.BusinessEntities.BusinessOrganizationConfiguration.Organization>().GetRootOrganization();
                }
            }

            /// <summary>
            /// Facility CustomJoints win when present; otherwise a freshly created default is
            /// returned rather than a stored organization setting.
            /// </summary>
            public CustomJointLocations GetCustomJointSettings(IOrganization org)
            {
                IOrganization firstFacility = GetFirstFacility(org);
                FacilitySettingsFactory factory = new FacilitySettingsFactory(firstFacility);
                PlateSettingsDefaults plateSettings = (PlateSettingsDefaults)factory.GetFacilitySetting(_identifiers.PlateSettingsDefaultsId);
                if (plateSettings != null && plateSettings.CustomJoints != null)
                {
                    return plateSettings.CustomJoints;
                }
                else
                {
                    return CustomJointLocations.CreateDefaultCustomJointSettings();
                }
            }
        }
    }
}
