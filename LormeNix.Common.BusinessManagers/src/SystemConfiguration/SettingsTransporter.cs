using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// Moves settings rows between databases for the data mover: the rows of the registered
    /// groups, owned by the system or by an organization's configuration block. A block's row
    /// whose data is a scheme tree (<see cref="SchemeGroupData"/>) is a scheme set, moved by
    /// <see cref="SchemeTransporter"/> instead.
    /// </summary>
    public sealed class SettingsTransporter
    {
        private SettingsTransporter()
        {
        }

        public static SettingsTransporter Instance { get; } = new SettingsTransporter();

        /// <summary>
        /// The system's rows of the registered system settings groups.
        /// </summary>
        public IEnumerable<SettingsData> ExportSettings(IDataContext context)
        {
            return GetRows(context, SettingsOwnerType.System, null).ToList();
        }

        /// <summary>
        /// The rows of the registered organization settings groups owned by the organization's
        /// costing block; none where it has no block.
        /// </summary>
        public IEnumerable<SettingsData> ExportSettings(IDataContext context, IOrganization org)
        {
            Guid? blockId = OrgSettingsManagerBC.GetBlockId(org);
            if (blockId == null)
                return Enumerable.Empty<SettingsData>();

            return GetRows(context, SettingsOwnerType.ConfigurationBlock, blockId).Where(row => !IsSchemeSet(row)).ToList();
        }

        /// <summary>
        /// Writes the rows of the given registered groups into the database, each under its own
        /// owner; rows of other groups are left out.
        /// </summary>
        public void ImportSettings(IDataContext context, SysInfo sysInfo, IEnumerable<SettingsData> settings, IEnumerable<IRegisteredSchemesetGroup> registrations)
        {
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));
            if (registrations == null)
                throw new ArgumentNullException(nameof(registrations));

            var registeredIds = new HashSet<Guid>(registrations.Select(group => group.SettingsId));
            SettingsManagerBC.Update(context, settings.Where(row => registeredIds.Contains(row.SettingsId)).ToList(), true);
        }

        /// <summary>
        /// Points the rows owned by a source block at the block that replaces it.
        /// </summary>
        public void TransformBlockIds(IEnumerable<SettingsData> settings, IDictionary<Guid, Guid> blockTransform)
        {
            foreach (SettingsData row in settings)
            {
                if (row.OwnerId.HasValue && blockTransform.TryGetValue(row.OwnerId.Value, out Guid targetBlockId))
                    row.OwnerId = targetBlockId;
            }
        }

        internal static IEnumerable<SettingsData> GetRows(IDataContext context, SettingsOwnerType ownerType, Guid? ownerId)
        {
            RegisteredSchemesetTypes type = ownerType == SettingsOwnerType.System
                ? RegisteredSchemesetTypes.SystemSettings
                : RegisteredSchemesetTypes.OrganizationSetting;
            return SettingsRegistrar.Instance.GetRegisteredSettingsIds(type)
                                    .SelectMany(id => SettingsManagerBC.GetSettingsByOwnerType(context, id, ownerType))
                                    .Where(row => row.OwnerId == ownerId);
        }

        internal static bool IsSchemeSet(SettingsData row)
        {
            return row.DataType == typeof(SchemeGroupData).FullName;
        }
    }
}
