/*
 * Exports, previews and imports facility-level settings as serialized arrays of transport records
 * keyed by setting-type GUID. Reading starts from the first facility found by a depth-first search
 * of the current organization tree. It walks the registered facility setting types and snapshots
 * each one's persisted properties along with a display name. Export and LoadData filter that
 * snapshot by selected IDs, compared as GUID strings, before serialization. GetGroupNode turns
 * records into selectable item nodes. ImportData deserializes a blob, keeps the selected records
 * and writes each non-null setting back through a factory bound to the facility.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common;
using LormeNix.Common.DataTransferLib;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Helpers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Settings;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using Daldaren.Utilities;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.DisplayProperties;


namespace LormeNix.DataTransfer.Provider.FacilitySettings
{
    public class FacilitySettingsDataTransferProvider : BaseOrgDataTransferProvider
    {
        #region IDataTransferProvider Implementation
        public override Guid ProviderId
        {
            get
            {
                return DataTransferProviderHelper.FacilitySettingsDataTransferProvider_ID;
            }
        }
        /// <summary>
        /// Selection IDs are matched against SettingId.ToString() with the default case-sensitive
        /// string comparer, so they must use the same GUID text form. Repeated selections collapse
        /// in the set.
        /// </summary>
        public override MemoryBlob ExportData(IEnumerable<ISelectedItem<string>> selectedIds)
        {
            HashSet<string> ids = new HashSet<string>( selectedIds.Select(x => x.Item) );
            PersistedFacilitySettingsTransportData[] data = GetAllFacilitySettings(base.Context).Where(item => ids.Contains(item.SettingId.ToString())).ToArray();
            return SerializationHelper.ToBlob(data);
        }
        public override DataTransferGroupNode GetGroupNode()
        {
            // Passing null as the selection makes LoadData include every facility setting.
            return CreateGroupNode(LoadData(null, true));
        }
        public override DataTransferGroupNode GetGroupNode(MemoryBlob blob, SchemaVersion dbVersion)
        {
            PersistedFacilitySettingsTransportData[] data = SerializationHelper.ToObject<PersistedFacilitySettingsTransportData[]>(blob);
            return CreateGroupNode(data);
        }
        public override void ImportData(MemoryBlob blob, SchemaVersion dbVersion, IEnumerable<ISelectedItem<string>> selectedIds, ImportMode importMode)
        {
            // Settings are written to the first facility in depth-first order under Org, the same
            // organization export reads from.
            IOrganization org = GetOrganization(Org);
            PersistedFacilitySettingsTransportData[] incomingData = SerializationHelper.ToObject<PersistedFacilitySettingsTransportData[]>(blob);
            // Records are kept only when their GUID text appears among the selected IDs.
            // Unselected records in the blob are ignored.
            var ids = selectedIds.Select(x => x.Item).ToArray();
            PersistedFacilitySettingsTransportData[] dataToImport = incomingData.Where(item => ids.Contains(item.SettingId.ToString())).ToArray();
            // When nothing selected is present in the blob, no factory is created and nothing is
            // written.
            if (dataToImport.Length > 0)
            {
                FacilitySettingsFactory facilitySettings = new FacilitySettingsFactory(org, Context);
                foreach (PersistedFacilitySettingsTransportData incomingSetting in dataToImport)
                {
                    // Records whose persisted properties are null are skipped rather than written.
                    if (incomingSetting.FacilitySetting != null)
                    {
                        facilitySettings.SetFacilitySetting(incomingSetting.SettingId, incomingSetting.FacilitySetting);
                    }
                }
            }
        }
        #endregion IDataTransferProvider Implementation

        #region Implementation
        private DataTransferGroupNode CreateGroupNode(PersistedFacilitySettingsTransportData[] data)
        {
            DataTransferGroupNode groupNode = new DataTransferGroupNode();
            // The group title depends on whether the Mi program configuration is active.
            groupNode.DisplayName = Strings.Text(Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Mi) ? Strings.ID.ProviderDisplayName_FacilitySettings_Mi : Strings.ID.ProviderDisplayName_FacilitySettings);

            // Records GUIDs so that each distinct SettingId gets its custom dependency only once.
            // Every record still gets its own item node. For ids A, A, B this produces three item
            // nodes but only two dependencies, on the first A and on B.
            List<Guid> added = new List<Guid>();
            // Empty data yields a group node with no items.
            if (data.Length > 0)
            {
                foreach (PersistedFacilitySettingsTransportData item in data)
                {
                    DataTransferItemNode itemNode = new DataTransferItemNode();
                    itemNode.Id = item.SettingId.ToString();
                    itemNode.DisplayName = item.FacilitySettingName;

                    if (!added.Contains(item.SettingId))
                    {
                        itemNode.Dependencies.AddCustomDependency(DependencyArea.StructureDatabase, DataTransferProviderHelper.FacilitySettingsDataTransferProvider_ID, item.SettingId);
                        added.Add(item.SettingId);
                    }

                    groupNode.Items.Add(itemNode);
                }
            }
            return groupNode;
        }
        private IEnumerable<PersistedFacilitySettingsTransportData> GetAllFacilitySettings(IDataContext context)
        {
            IOrganization org = GetOrganization(Org);
            return GetDisplayFacilitySettings(org, context);
        }
        /// <summary>
        /// Settings types whose ID is Guid.Empty are skipped. A setting is kept only when both the
        /// display setting and its persisted properties are non-null.
        /// </summary>
        private List<PersistedFacilitySettingsTransportData> GetDisplayFacilitySettings(IOrganization activeOrganization, IDataContext context)
        {
            IList<PersistedFacilitySettingsTransportData> allFacilitySettings = new List<PersistedFacilitySettingsTransportData>();
            FacilitySettingsFactory facilitySettings = new FacilitySettingsFactory(activeOrganization, context);
            foreach (Type type in RuntimeSettingTypes.FacilitySettingsTypes)
            {
                Guid id = RuntimeSettingTypes.GetSettingTypeID(type);
                if (id != Guid.Empty)
                {
                    var value = facilitySettings.GetDisplayFacilitySetting(type);
                    IPersistedProperties persistedFacilitySetting = value != null ? value.GetPersistedProperties() : null;
                    if (persistedFacilitySetting != null)
                    {
                        allFacilitySettings.Add(new PersistedFacilitySettingsTransportData(persistedFacilitySetting, id, value.DisplayPropertyName));
                    }
                }
            }
            // The cast succeeds because the list was created as a List on the first line.
            return (List<PersistedFacilitySettingsTransportData>)allFacilitySettings;
        }

        /// <summary>
        /// A null selection forces includeAll, so ids stays null but is never read; the filter
        /// short-circuits on includeAll.
        /// </summary>
        private PersistedFacilitySettingsTransportData[] LoadData(IEnumerable<ISelectedItem<string>> selectedIds, bool includeAll)
        {
            if (selectedIds == null)
                includeAll = true;

            HashSet<string> ids = includeAll ? null : new HashSet<string>(selectedIds.Select(x => x.Item));
            return GetAllFacilitySettings(Context).Where(item => includeAll || ids.Contains(item.SettingId.ToString())).ToArray();
        }

        // Helper function to find the first Facility in the Organization hierarchy
        private IOrganization GetOrganization(IOrganization org)
        {
            // Searches pre-order: the node itself, then each child subtree in order. Returns null
            // when no facility exists anywhere below.
            if (org.IsFacility)
                return org;

            foreach (IOrganization child in org.ChildOrganizations)
            {
                IOrganization orgFound = GetOrganization(child);
                if (orgFound != null)
                    return orgFound;
            }

            return null;
        }

        // Helper function to find the first Facility in the Organization hierarchy
        private Guid GetFacilityId(IOrganization org)
        {
            // Uses the same pre-order search as GetOrganization but returns the Id. Guid.Empty is
            // the not-found result, so a facility whose Id were Guid.Empty would look like no
            // match.
            if (org.IsFacility)
                return org.Id;

            foreach (IOrganization child in org.ChildOrganizations)
            {
                Guid id = GetFacilityId(child);
                if (id != Guid.Empty)
                    return id;
            }

            return Guid.Empty;
        }

        #endregion Implementation

        #region Transport Data
        /// <summary>
        /// Record serialized into MemoryBlobs by SerializationHelper. Its fields are set only by
        /// the constructor and exposed read-only, and they must remain serializable for export and
        /// import to round-trip.
        /// </summary>
        [LormeNix.Foundation.Utilities.Serialization.PersistentlySerializableAttribute, Serializable]
        private sealed class PersistedFacilitySettingsTransportData
        {
            public PersistedFacilitySettingsTransportData(LormeNix.DisplayProperties.IPersistedProperties persistedSetting, Guid id, string name)
            {
                _persistedFacilitySetting = persistedSetting;
                _settingId = id;
                _facilitySettingName = name;
            }

            public LormeNix.DisplayProperties.IPersistedProperties FacilitySetting
            {
                get
                {
                    return _persistedFacilitySetting;
                }
            }

            public Guid SettingId
            {
                get
                {
                    return _settingId;
                }
            }

            public string FacilitySettingName
            {
                get
                {
                    return _facilitySettingName;
                }
            }

            LormeNix.DisplayProperties.IPersistedProperties _persistedFacilitySetting;
            Guid _settingId;
            string _facilitySettingName;
        }
        #endregion Data Transport Classes
    }
}
