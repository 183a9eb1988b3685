/*
 * Yields true only when the first bound value is non-null and is found by Contains in the second
 * value. It yields false when the second value is not an IList. Two bound values are required.
 */
using System;
using System.Collections;
using System.Globalization;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
    public class IsItemContainedConverter : OneWayToTargetMultiValueConverter
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            Object item = values[0];
            IList container = values[1] as IList;

            if((item != null) && (container != null))
            {
                return container.Contains(item);
            }

            return false;
        }
    }
}
