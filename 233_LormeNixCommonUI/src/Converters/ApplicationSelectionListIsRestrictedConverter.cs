/*
 * Maps a restriction-flags value to a boolean for one-way bindings. The flag test itself is done
 * by the IsRestricted extension on ApplicationSelectionListItemRestrictions, with the converter
 * parameter as the flags to check.
 */
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Utilities.UI.Converters;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace LormeNix.Common.UI.Converters
{
    /// <summary>
    /// IsRestricted checks a bitwise list the parameter to LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItemRestrictions
    /// see it's extension method IsRestricted for details.
    /// </summary>
    [ValueConversion(typeof(ApplicationSelectionListItemRestrictions), typeof(bool))]
    public sealed class ApplicationSelectionListIsRestrictedConverter : OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both operands must already be of the enum type. A ConverterParameter written as
            // plain text in XAML arrives as a string, fails this test and yields false, so the
            // parameter has to be supplied as a typed enum value.
            if (value is ApplicationSelectionListItemRestrictions && parameter is ApplicationSelectionListItemRestrictions)
            {
                var valueFlags = (ApplicationSelectionListItemRestrictions)value;
                var parmFlags = (ApplicationSelectionListItemRestrictions)parameter;

                return valueFlags.IsRestricted(parmFlags);
            }

            return false;
        }
    }
}
