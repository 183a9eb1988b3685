/*
 * Gives the header text for an Active column: the facility-use resource string when the bound bool
 * is true, the active string when it is false, and an empty string for anything else.
 */
using LormeNix.Administration.Resources;
using LormeNix.Foundation.Utilities.UI.Converters;
using System;
using System.Globalization;

namespace LormeNix.Admin.UI.Converters
{
    public class ActiveColumnHeaderConverter : OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool activeValue ? 
                (activeValue ? Resource.ActiveColumnHeader_FacilityUse : Resource.ActiveColumnHeader_Active) : string.Empty;
        }
    }
}
