/*
 * Ignores the bound value. It reads the management license manager's IsFullyLicensed flag on each
 * conversion and maps it to a Visibility through a BooleanToVisibilityConverter, passing along the
 * target type, parameter and culture.
 */
using System;
using System.Globalization;
using System.Windows;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Administration.BusinessManagers;

namespace LormeNix.Admin.UI.Converters
{
    public class ManagementLiteLicensingToVisibilityConverter : OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new BooleanToVisibilityConverter().Convert(LormeNix.Administration.BusinessManagers.LicenseManager.ManagementLicenseManager.Instance.IsFullyLicensed, targetType, parameter, culture);
        }
    }
}
