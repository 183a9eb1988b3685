/*
 * Angle holds an angle for display and entry, and AngleConverter turns typed text back into an
 * Angle. The converter parses the text with UnitsAPI in the current display style. It accepts the
 * result only inside the limits widened by a tenth of a degree. It then builds the Angle in the
 * data unit or in internal units, and returns null when parsing or the limit check fails.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using LormeNix.Foundation.Units;

namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
    [Serializable]
    [TypeConverter(typeof(AngleConverter))]
    public class Angle : DisplayPropertiesTypeBase<AngleMeasurementUnit>
    {
        /// <summary>
        /// An angle with no limits (part 312's model fixture angle).
        /// </summary>
        public Angle(float value) :
            base(value, float.MinValue, float.MaxValue)
        {
        }

        /// <summary>
        /// An angle with no limits, as part 330's shear panels cast a stored float.
        /// </summary>
        public static explicit operator Angle(float value)
        {
            return new Angle(value);
        }

        /// <summary>
        /// The single-value constructor passes float.MinValue and float.MaxValue straight to the
        /// base, but both bounded constructors first send the value through SnapToBoundedValues.
        /// </summary>
        public Angle(float value, float minValue, float maxValue) :
            base(SnapToBoundedValues(value, minValue, maxValue), minValue, maxValue)
        {
        }

        public Angle(float value, float minValue, float maxValue, AngleMeasurementUnit dataUnits) :
            base(SnapToBoundedValues(value, minValue, maxValue), minValue, maxValue, dataUnits)
        {
        }

        public override string ExternalUnitType
        {
            get
            {
                return "AngleRegular";
            }
        }
    }

    public class AngleConverter : UnitsConverterBase<AngleMeasurementUnit>
    {
        protected override object CreateNewMeasurementType(ITypeDescriptorContext context, string newValue)
        {
            Angle unitInput = null;

            float outValue;
            // Example: with a maximum of 90 degrees the accepted bound becomes 90.1 degrees, so
            // 90.05 degrees passes and 90.2 degrees is rejected.
            float tolerance = 0.1f * (float)Constants.Angle.OneDegree;

            if (UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(newValue, displayStyle, out outValue) &&
                // Check if the value is bounded
                outValue >= minValue - tolerance && outValue <= maxValue + tolerance)
            {
                // The value and both limits are converted out of internal units, so the new Angle
                // keeps all three in measurementUnit.
                if (convertFromMeasurementUnit == true)
                {
                    float externalValue = ConvertToExternal(outValue);
                    float externalMinValue = ConvertToExternal(minValue);
                    float externalMaxValue = ConvertToExternal(maxValue);

                    unitInput = CreateNewAngle(externalValue, externalMinValue, externalMaxValue, measurementUnit);
                }
                else
                {
                    unitInput = new Angle(outValue, minValue, maxValue);
                }
            }

            return unitInput;
        }

        /// <summary>
        /// Virtual so a derived converter can return its own Angle type; only the data-unit branch
        /// goes through it.
        /// </summary>
        protected virtual Angle CreateNewAngle(float dataValue, float dataMinValue, float dataMaxValue, AngleMeasurementUnit measurementUnit)
        {
            return new Angle(dataValue, dataMinValue, dataMaxValue, measurementUnit);
        }
    }
}
