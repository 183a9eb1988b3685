/*
 * Shows a cost output element only for the ComponentData and DiscreteComponentData types,
 * collapsing it for ApplySizeSelection and every other ComponentDataType; a value that isn't that
 * enum throws on the cast.
 */
using System;
using System.Globalization;
using System.Windows;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Projects.UI.Converters
{
    public class CostOutputVisibilityConverter : OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var part = (ComponentDataType) value;
            return part == ComponentDataType.DiscreteComponentData || part == ComponentDataType.ComponentData ? Visibility.Visible : Visibility.Collapsed; 
        }
    }

}
