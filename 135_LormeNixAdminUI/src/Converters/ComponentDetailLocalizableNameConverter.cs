using System;
using System.Globalization;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Fusion.Model;

namespace LormeNix.Admin.UI.Converters
{
    /// <summary>
    /// Shows a component detail mapping by the text it is shown and sorted by; anything else gives
    /// an empty text.
    /// </summary>
    public class ComponentDetailLocalizableNameConverter : OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ComponentDetailMappingHelper.GetLocalizedString(value as ComponentDetailMapping) ?? string.Empty;
        }
    }
}
