using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// Moves an organization's scheme sets between databases for the data mover. A scheme set is
    /// a row of a registered organization settings group, owned by the organization's costing
    /// block, whose data is the scheme tree (<see cref="SchemeGroupData"/>).
    /// </summary>
    public sealed class SchemeTransporter
    {
        private SchemeTransporter()
        {
        }

        public static SchemeTransporter Instance { get; } = new SchemeTransporter();

        public IEnumerable<SchemeSetData> ExportSchemes(IDataContext context, IOrganization org)
        {
            Guid? blockId = OrgSettingsManagerBC.GetBlockId(org);
            if (blockId == null)
                return Enumerable.Empty<SchemeSetData>();

            return SettingsTransporter.GetRows(context, SettingsOwnerType.ConfigurationBlock, blockId)
                                      .Where(SettingsTransporter.IsSchemeSet)
                                      .Select(row => new SchemeSetData
                                      {
                                          ConfigurationBlocksId = blockId.Value,
                                          SettingsId = row.SettingsId,
                                          Group = row.Blob.ToObject<SchemeGroupData>()
                                      })
                                      .ToList();
        }

        /// <summary>
        /// Writes the scheme sets under their blocks. A set the target block already holds is
        /// kept when the mode only fills what is empty, or when the set is among
        /// dependencyOnlyIds (sets included only because selected data needs them).
        /// </summary>
        public void ImportSchemes(IDataContext context, SysInfo sysInfo, IEnumerable<SchemeSetData> schemesets, ImportMode importMode, IEnumerable<Guid> dependencyOnlyIds)
        {
            if (schemesets == null)
                throw new ArgumentNullException(nameof(schemesets));

            var keepExistingIds = new HashSet<Guid>(dependencyOnlyIds ?? Enumerable.Empty<Guid>());
            foreach (SchemeSetData schemeset in schemesets)
            {
                if (importMode == ImportMode.PopulateEmpty || keepExistingIds.Contains(schemeset.SettingsId))
                {
                    bool exists = SettingsManagerBC.GetSettingsByOwnerType(context, schemeset.SettingsId, SettingsOwnerType.ConfigurationBlock)
                                                   .Any(row => row.OwnerId == schemeset.ConfigurationBlocksId);
                    if (exists)
                        continue;
                }

                SettingsManagerBC.Update(context, schemeset.SettingsId, SettingsOwnerType.ConfigurationBlock, schemeset.ConfigurationBlocksId, schemeset.Group);
            }
        }

        /// <summary>
        /// Points the scheme sets of a source block at the block that replaces it.
        /// </summary>
        public void TransformBlockIds(IEnumerable<SchemeSetData> schemesets, IDictionary<Guid, Guid> blockTransform)
        {
            foreach (SchemeSetData schemeset in schemesets)
            {
                if (blockTransform.TryGetValue(schemeset.ConfigurationBlocksId, out Guid targetBlockId))
                    schemeset.ConfigurationBlocksId = targetBlockId;
            }
        }
    }
}
