using System;
using System.ComponentModel;
using System.Globalization;
using LormeNix.Foundation.Units;

namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
    public class BigDistanceConverter : UnitsConverterBase<LengthMeasurementUnit>
    {
        private bool huge = false;

        /// <summary>
        /// Unlike DistanceConverter, this does not set a GridItem error tag. Input out of range
        /// returns null.
        /// </summary>
        protected override object CreateNewMeasurementType(ITypeDescriptorContext context, string newValue)
        {
            BigDistance unitInput = null;
            bool useHuge = huge;
            BigDistance current = (context != null && context.PropertyDescriptor != null && context.Instance != null)
                ? context.PropertyDescriptor.GetValue(context.Instance) as BigDistance : null;
            if (current != null)
            {
                useHuge = current.UseHugeDistanceFormat;
            }


            // *** No validation done here to check for valid input.  The validation is done at a lower level. The
            // MeasurementExpressionInterpreter supplies the validation.  If it returns 0, we know the string
            // is invalid. ***
            float internalValue = MeasurementExpressionInterpreter<LengthMeasurementUnit>.InterpretStringExpression(newValue, displayStyle);
            float tolerance = 0.5f * UnitDisplayTypesUtility.GetToleranceDistance(displayStyle);

            // Check if the value is bounded
            if (internalValue >= minValue - tolerance && internalValue <= maxValue + tolerance)
            {
                if (convertFromMeasurementUnit == true)
                {
                    float externalValue = ConvertToExternal(internalValue);
                    float externalMinValue = ConvertToExternal(minValue);
                    float externalMaxValue = ConvertToExternal(maxValue);

                    unitInput = CreateNewBigDistance(externalValue, externalMinValue, externalMaxValue, measurementUnit);
                    // Carries over the format flag of the edited instance (or, without one, the flag
                    // captured by the last ConvertTo), so a parsed value keeps the huge or large display style.
                    unitInput.UseHugeDistanceFormat = useHuge;
                }
                else
                {
                    unitInput = new BigDistance(internalValue, minValue, maxValue);
                    unitInput.UseHugeDistanceFormat = useHuge;
                }
            }

            return unitInput;
        }

        /// <summary>
        /// Records the instance's format flag as converter state before formatting.
        /// CreateNewMeasurementType falls back to that state when the context gives no
        /// edited instance.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(System.String) && value is BigDistance)
            {
                huge = ((BigDistance)value).UseHugeDistanceFormat;
            }

            return base.ConvertTo(context, culture, value, destType);
        }

        protected virtual BigDistance CreateNewBigDistance(float dataValue, float dataMinValue, float dataMaxValue, LengthMeasurementUnit measurementUnit)
        {
            return new BigDistance(dataValue, dataMinValue, dataMaxValue, measurementUnit);
        }
    }
}
