using System;
using System.Linq;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Admin.UI.Converters
{
    /// <summary>
    /// Shows the apply-to level of a constant's value as display text, and only for constants whose
    /// object type is WoodTruss.
    /// </summary>
    public class VariableConstantApplyToConverter : OneWayToTargetMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Expects the constant, its value collection and a single value, in that order; fewer
            // bindings give empty text, not an error.
            if (values.Length < 3)
                return string.Empty;

            var constant = values[0] as Constant;
            var constantValues = values[1] as System.Collections.Generic.IEnumerable<ConstantValue>;
            var constantValue = values[2] as ConstantValue;

            // Ensure constant, constantValues and constantValue are not null, then check the ObjectType
            if (constant != null && constantValues != null && constantValue != null && constant.ObjectType == ObjectType.WoodTruss)
            {
                // Find the matching constant value from the collection
                var comparingConstantValue = constantValues.FirstOrDefault(cv => cv.ConstantId == constant.Id);

                // The collection wins; the single value is used only when the collection has no
                // entry for this constant and the value belongs to it.
                if (comparingConstantValue == null && constantValue.ConstantId == constant.Id)
                {
                    comparingConstantValue = constantValue;
                }

                if (comparingConstantValue != null)
                {
                    // If a matching constant value is found, convert its ApplyToLevel to a display string
                    var targetConverter = new EnumToDisplayConverter();
                    return targetConverter.Convert(comparingConstantValue.ApplyToLevel, targetType, typeof(ApplyToLevel), culture) as string;
                }
            }

            // Return an empty string if conditions are not met or constantValue is null
            return string.Empty;
        }
    }
}
