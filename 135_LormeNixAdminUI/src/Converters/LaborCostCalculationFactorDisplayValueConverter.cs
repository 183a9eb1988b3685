/*
 * Turns a labor cost calculation's factor into display text and parses edited text back into a
 * factor. For input-value factors the text is the stored number itself. For other factor types,
 * the factor id is looked up in the provider's values, formulas or matrices, and the result is
 * shown as "TypeName.FactorName", with the type name taken from the enum display converter.
 * Missing inputs, an unset factor or a name that cannot be resolved all display as empty text.
 * ConvertBack writes only the third binding source.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using LormeNix.Admin.UI.Dialogs.Costing;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Admin.UI.Converters
{
    public class LaborCostCalculationFactorDisplayValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            LaborCostCalculation calculation = values[0] as LaborCostCalculation;
            ILaborCostCalculationFactorProvider factorProvider = values[1] as ILaborCostCalculationFactorProvider;
            // Both the calculation and the factor provider must be present. Otherwise the result
            // is empty text.
            if (calculation != null && factorProvider != null)
            {
                // An input-value calculation stores its number directly in Factor. For example,
                // Factor 1.5 displays as "1.5", and a null Factor displays as empty.
                if (calculation.FactorType == FactorType.InputValue)
                {
                    if (calculation.Factor.HasValue)
                    {
                        return calculation.Factor.Value.ToString();
                    }
                }
                else
                {
                    // Every non-input factor type needs an id to look up. Without one the result
                    // is empty text.
                    if (calculation.FactorId.HasValue)
                    {
                        string factorName = GetName(factorProvider, calculation);
                        if (!string.IsNullOrWhiteSpace(factorName))
                        {
                            // Example: a Formula factor named "Overtime" shows as the Formula
                            // display name, a dot, then "Overtime".
                            string factorTypeName = GetFactorTypeName(calculation.FactorType, culture);

                            return $"{factorTypeName}.{factorName}";
                        }
                    }
                }
            }
            return string.Empty;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Text that does not parse as a decimal leaves the factor null, which clears the
            // stored factor.
            decimal? factor = default(decimal?);
            if (decimal.TryParse(value.ToString(), out decimal result))
            {
                factor = result;
            }

            // Binding.DoNothing leaves the first, second and fourth sources untouched. The
            // multi-binding must therefore place the factor third of four.
            return new object[]
            {
                System.Windows.Data.Binding.DoNothing,
                System.Windows.Data.Binding.DoNothing,
                factor,
                System.Windows.Data.Binding.DoNothing
            };
        }

        /// <summary>
        /// Called only after FactorId has been checked to hold a value. Constant and Variable
        /// factors are both searched in Values. The first matching name is returned, or null when
        /// nothing matches or the factor type has no case here.
        /// </summary>
        private string GetName(ILaborCostCalculationFactorProvider factorProvider, LaborCostCalculation calculation)
        {
            Guid factorId = calculation.FactorId.Value;
            switch (calculation.FactorType)
            {
                case FactorType.Constant:
                case FactorType.Variable:
                    return factorProvider.Values.Where(value => value.Id == factorId).Select(value => value.Name).FirstOrDefault();
                case FactorType.Formula:
                    return factorProvider.Formulas.Where(formula => formula.Id == factorId).Select(formula => formula.Name).FirstOrDefault();
                case FactorType.Matrix:
                    return factorProvider.Matrices.Where(matrix => matrix.Id == factorId).Select(matrix => matrix.Name).FirstOrDefault();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Delegates to EnumToDisplayConverter, passing the enum type as the parameter. A
        /// non-string result comes back as null.
        /// </summary>
        private string GetFactorTypeName(FactorType factorType, CultureInfo culture)
        {
            return new EnumToDisplayConverter().Convert(factorType, typeof(string), typeof(FactorType), culture) as string;
        }
    }
}
