/*
 * Decides whether a block can be removed from an organization. This is the counterpart of the add
 * check. The answer is true only when the organization is not an operating company and holds a
 * configured block whose type id equals the block's group id. Every other case, including missing
 * inputs, answers false.
 */
using System;
using System.Globalization;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.ConfigurationBlockComponent.MetaData;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Admin.UI.Converters
{
    public class HierarchyCanRemoveBlockConverter : OneWayToTargetMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var organization = values[0] as Organization;
            var block = values[1] as Block;

            if (organization is null || block is null)
            {
                return false;
            }

            // An operating company never allows removal, whatever blocks it holds.
            if (organization is { IsOperatingCompany: true })
            {
                return false;
            }

            // Example: the block's group id matches one entry in Blocks, and the organization is
            // not an operating company, so the answer is true.
            foreach (var configBlock in organization.Blocks)
            {
                if (configBlock.BlockTypeId == block.GroupId)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
