using System;
using System.Linq;

namespace LormeNix.Common.BusinessManagers.SystemConfiguration
{
    public static partial class OrgSettingsManagerBC
    {
        /// <summary>
        /// The id of the organization's costing configuration block, which owns its block-level
        /// settings and scheme sets; null where the organization has none.
        /// </summary>
        public static Guid? GetBlockId(IOrganization org)
        {
            if (org == null)
                throw new ArgumentNullException(nameof(org));

            return org.Blocks?.FirstOrDefault(block => block.BlockTypeId == ConfigurationBlockTypeIds.Costing)?.Id;
        }
    }
}
