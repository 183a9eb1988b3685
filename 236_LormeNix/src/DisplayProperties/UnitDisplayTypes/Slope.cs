/*
 * Slope holds an angle for display and entry, and SlopeConverter adds pitch handling when reading
 * and writing text. When reading, a "/10" or "/12" suffix is cut off if it matches the display
 * unit, and any other '/' throws FormatException. The rest is parsed; in pitch modes text of about
 * ±90 is snapped to exactly ninety degrees, and then the limits are checked with a
 * tenth-of-a-degree tolerance. When writing in pitch modes, values within a degree of ±90 show as
 * "90" or "-90". ConvertTo also copies the slope's settings into the converter's fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using LormeNix.Foundation.Units;

namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
    [Serializable]
    [TypeConverter(typeof(SlopeConverter))]
    public class Slope : DisplayPropertiesTypeBase<AngleMeasurementUnit>
    {
        /// <summary>
        /// A value with no limits (one that is shown, not entered).
        /// </summary>
        public Slope(float value)
            : base(value, float.MinValue, float.MaxValue)
        {
        }

        /// <summary>
        /// A slope with no limits, as a getter casts a stored float (part 204's truss header).
        /// </summary>
        public static explicit operator Slope(float value)
        {
            return new Slope(value);
        }

        /// <summary>
        /// Like Angle, the bounded constructors pass the value through SnapToBoundedValues, while
        /// the single-value form uses float.MinValue and float.MaxValue without it.
        /// </summary>
        public Slope(float value, float minValue, float maxValue) :
            base(SnapToBoundedValues(value, minValue, maxValue), minValue, maxValue)
        {
        }

        public Slope(float value, float minValue, float maxValue, AngleMeasurementUnit dataUnits) :
            base(SnapToBoundedValues(value, minValue, maxValue), minValue, maxValue, dataUnits)
        {
        }

        public override string ExternalUnitType
        {
            get
            {
                return "AngleSpecial";
            }
        }
    }

    public class SlopeConverter : UnitsConverterBase<AngleMeasurementUnit>
    {
        protected override object CreateNewMeasurementType(ITypeDescriptorContext context, string newValue)
        {
            Slope unitInput = null;

            // We don't want user to enter something incorrectly such as 6:12 in Radians mode
            if(newValue.IndexOf("/") > -1)
            {
                // Everything from the first "/10" to the end is removed. Example: in
                // PitchRiseOver10 mode "4/10" becomes "4" before parsing.
                if(displayStyle.MeasurementUnit == AngleMeasurementUnit.PitchRiseOver10 &&
                    newValue.IndexOf("/10") > -1)
                {
                    newValue = newValue.Remove(newValue.IndexOf("/10"), newValue.Length - newValue.IndexOf("/10"));
                }
                else if (displayStyle.MeasurementUnit == AngleMeasurementUnit.Pitch &&
                    newValue.IndexOf("/12") > -1)
                {
                    // Example: in Pitch mode "6/12" becomes "6"; any text after the suffix is
                    // dropped as well.
                    newValue = newValue.Remove(newValue.IndexOf("/12"), newValue.Length - newValue.IndexOf("/12"));
                }
                else
                {
                    // A slash that does not match the display unit ends conversion with an
                    // exception, while text that cannot be parsed returns null below.
                    throw new FormatException("The value entered must end in the correct pitch format or not be provided.");
                }
            }
            
            float outValue;
            // Input that cannot be parsed is rejected in the same way as a value outside the limits.
            if (!UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(newValue, displayStyle, out outValue))
            {
                return unitInput;
            }

            // Need special case code here to snap +/-90 special to +/- ninety degrees.
            // Basically, outValue is in Radians, but values entered by the user in this case
            // are in Special Angles.  Hence the need for the snap.
            //
            if (displayStyle.MeasurementUnit == AngleMeasurementUnit.Pitch || displayStyle.MeasurementUnit == AngleMeasurementUnit.PitchRiseOver10)
            {
                float tmp;
                // float.TryParse reads the stripped text, so "90" and "90.005" snap to the exact
                // constant, while "90.02" keeps its converted value.
                if (float.TryParse(newValue, out tmp) && Math.Abs(tmp - 90.0f) < 0.01f)
                {
                    outValue = (float)Constants.Angle.NinetyDegrees;
                }
                else if (float.TryParse(newValue, out tmp) && Math.Abs(tmp + 90.0f) < 0.01f)
                {
                    outValue = -(float)Constants.Angle.NinetyDegrees;
                }
            }

            // Example: with a minimum of -90 degrees, input of -90.05 degrees passes, because the
            // bound becomes -90.1 degrees.
            float tolerance = 0.1f * (float)Constants.Angle.OneDegree;

            if (outValue >= minValue - tolerance && outValue <= maxValue + tolerance)
            {
                if (convertFromMeasurementUnit == true)
                {
                    float externalValue = ConvertToExternal(outValue);
                    float externalMinValue = ConvertToExternal(minValue);
                    float externalMaxValue = ConvertToExternal(maxValue);

                    // The value and both limits are converted out of internal units, so the new
                    // Slope holds them in measurementUnit.
                    unitInput = CreateNewSlope(externalValue, externalMinValue, externalMaxValue, measurementUnit);
                }
                else
                {
                    unitInput = new Slope(outValue, minValue, maxValue);
                }
            }

            // Null when the value lies outside the widened limits.
            return unitInput;
        }

        protected virtual Slope CreateNewSlope(float dataValue, float dataMinValue, float dataMaxValue, AngleMeasurementUnit measurementUnit)
        {
            return new Slope(dataValue, dataMinValue, dataMaxValue, measurementUnit);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(System.String) && value is Slope)
            {
                Slope slope = (Slope) value;
                // displayStyle is taken from every Slope that is formatted, and the other fields
                // are copied only in the two pitch modes. This converter state is read by later
                // calls such as CreateNewMeasurementType.
                displayStyle = slope.DisplayStyle;
                if (displayStyle.MeasurementUnit == AngleMeasurementUnit.PitchRiseOver10 ||
                    displayStyle.MeasurementUnit == AngleMeasurementUnit.Pitch)
                {
                    measurementUnit = slope.DataMeasurementUnit;
                    convertFromMeasurementUnit = slope.ConvertFromMeasurementUnit;
                    minValue = slope.InternalMinValue;
                    maxValue = slope.InternalMaxValue;
                    // The pattern "0.#" writes the integers below as "90" and "-90".
                    String format = "{0:0.#}";

                    // The check is strict and uses a one-degree margin. Example: 89.5 degrees
                    // shows as "90", while 89 degrees goes to the base formatting.
                    if (Math.Abs(slope.InternalValue - (float)Constants.Angle.NinetyDegrees) < Constants.Angle.OneDegree)
                    {
                        return String.Format(format, 90);
                    }
                    if (Math.Abs(slope.InternalValue + (float)Constants.Angle.NinetyDegrees) < Constants.Angle.OneDegree)
                    {
                        return String.Format(format, -90);
                    }
                }
            }
            return base.ConvertTo(context, culture, value, destType);
        }
    }
}
