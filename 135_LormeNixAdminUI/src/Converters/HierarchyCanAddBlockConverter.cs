/*
 * Decides whether a block can still be added to an organization's hierarchy. The multi-binding
 * supplies an organization and a block. The answer is true unless the organization already holds a
 * configured block whose type id equals the block's group id.
 */
using System;
using System.Globalization;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.ConfigurationBlockComponent.MetaData;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Admin.UI.Converters
{
    public class HierarchyCanAddBlockConverter : OneWayToTargetMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var organization = values[0] as Organization;
            var block = values[1] as Block;

            // If either value is missing or has another type, the answer defaults to allowing the
            // add.
            if (organization is null || block is null)
            {
                return true;
            }

            // The loop stops at the first configured block with a matching type id.
            foreach (var configBlock in organization.Blocks)
            {
                if (configBlock.BlockTypeId == block.GroupId)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
