/*
 * Returns the ConverterType of a ComponentDetailMapping. Any other input, or a mapping whose
 * converter type is null or empty, gives null.
 */
using System;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Admin.UI.Converters
{
    public class VariableLeftToTemplateTypeConverter : OneWayToTargetValueConverter
    {
        #region Methods
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is ComponentDetailMapping mapping && !string.IsNullOrEmpty((mapping).ConverterType))
            {
                return (mapping).ConverterType;
            }

            return null;
        }
        #endregion
    }
}
