/*
 * StringDistanceConverter reads and writes StringDistance text. It maps "Not Set" to -1 on the way
 * in, and a value of -1 to "Not Set" on the way out. All other text is parsed in the display style
 * and checked against the limits with half the length tolerance.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Units.Adapters;

namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
    public class StringDistanceConverter : DistanceConverter
    {
        protected override object CreateNewType(ITypeDescriptorContext context, string newValue)
        {
            StringDistance unitInput = null;

            // The match ignores case but not spacing, so "not set" becomes "-1.0" while " Not Set"
            // is parsed as given.
            string stringValue = newValue.ToUpper() == "NOT SET" ? "-1.0" : newValue;

            float outValue;
            float tolerance = 0.5f * UnitDisplayTypesUtility.GetToleranceDistance(displayStyle);

            // "-1.0" still has to pass the limit check. With a minimum of 0 the tolerance is far
            // below 1, so "Not Set" is rejected and null is returned.
            if (UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(stringValue, displayStyle, out outValue) &&
                // Check if the value is bounded
                outValue >= minValue - tolerance && outValue <= maxValue + tolerance)
            {
                if (convertFromMeasurementUnit == true)
                {
                    float externalValue = ConvertToExternal(outValue);
                    float externalMinValue = ConvertToExternal(minValue);
                    float externalMaxValue = ConvertToExternal(maxValue);

                    unitInput = CreateNewStringDistance(externalValue, externalMinValue, externalMaxValue, measurementUnit);
                }
                else
                {
                    unitInput = new StringDistance(outValue, minValue, maxValue);
                }
            }
            return unitInput;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            // Base formatting always runs first, and its result is replaced only when Value equals
            // -1 exactly.
            object val = base.ConvertTo(context, culture, value, destType);
            if (destType == typeof(System.String) && (value is StringDistance) &&
                ((StringDistance)value).Value == -1)
            {
                return "Not Set";
            }

            return val;
        }

        protected virtual StringDistance CreateNewStringDistance(float dataValue, float dataMinValue, float dataMaxValue, LengthMeasurementUnit measurementUnit)
        {
            return new StringDistance(dataValue, dataMinValue, dataMaxValue, measurementUnit);
        }
    }
}
