/*
 * Orders property descriptors by ascending sort order, and breaks ties by display name using a
 * case-sensitive invariant-culture comparison. Descriptors without a sort order get int.MaxValue,
 * so they follow any property with a smaller explicit value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
    internal class PropertyDisplaySettingComparer : IComparer<PropertyDescriptor>
    {
        public int Compare(PropertyDescriptor x, PropertyDescriptor y)
        {
            int xSortOrder = GetSortOrder(x);
            int ySortOrder = GetSortOrder(y);
            if (xSortOrder > ySortOrder)
            {
                return 1;
            }
            else if (ySortOrder > xSortOrder)
            {
                return -1;
            }

            return String.Compare(x.DisplayName, y.DisplayName, false, CultureInfo.InvariantCulture);
        }

        private int GetSortOrder(PropertyDescriptor pd)
        {
            // Display settings answer through their own attribute lookup; any other descriptor is
            // searched for the first SortOrderAttribute in its attribute collection.
            if (pd is PropertyDisplaySettingBase propertyDisplaySetting)
            {
                return propertyDisplaySetting.SortOrder;
            }

            var sortOrderAttribute = pd.Attributes.OfType<SortOrderAttribute>().FirstOrDefault();
            return sortOrderAttribute?.SortOrder ?? SortOrderAttribute.Default;
        }
    }
}
