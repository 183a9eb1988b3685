using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using LormeNix.Foundation.Units;

namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
    /// <summary>
    /// Length value for the property grid, displayed with the "Small" external unit type. Equality
    /// is tolerance-based and depends on the display style.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(DistanceConverter))]
    [Editor(typeof(CalculatorEditor), typeof(UITypeEditor))]
    public class Distance : DisplayPropertiesTypeBase<LengthMeasurementUnit>, IEquatable<Distance>
    {
        /// <summary>
        /// A length with no limits (one that is shown, not entered).
        /// </summary>
        public Distance(float value) :
            base(value, float.MinValue, float.MaxValue)
        {
        }

        /// <summary>
        /// A length with no limits, as the grids' getters cast a stored float.
        /// </summary>
        public static explicit operator Distance(float value)
        {
            return new Distance(value);
        }

        public Distance(float value, float minValue, float maxValue) :
            base(value, minValue, maxValue)
        {
        }

        public Distance(float value, float minValue, float maxValue, LengthMeasurementUnit dataUnits) :
            base(value, minValue, maxValue, dataUnits)
        {
        }

        public override bool Equals(object obj)
        {
            if ((obj != null) && (GetType() == obj.GetType()))
            {
                return Equals(obj as Distance);
            }
            return false;
        }

        public bool Equals(Distance other)
        {
            if (other == null)
            {
                return false;
            }
            // Equality uses the tolerance from this instance's DisplayStyle only, so a.Equals(b)
            // and b.Equals(a) can differ when their styles differ.
            return Math.Abs(InternalValue - other.InternalValue) < UnitDisplayTypesUtility.GetToleranceDistance(DisplayStyle);
        }

        /// <summary>
        /// Returns a constant, because tolerance-based equality is not transitive and cannot be
        /// hashed more finely while staying consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        public override string ExternalUnitType
        {
            get
            {
                return "Small";
            }
        }
    }

    public class DistanceConverter: UnitsConverterBase<LengthMeasurementUnit>
    {
        /// <summary>
        /// The grid item is tagged "Invalid Input" first and cleared only on success. An
        /// out-of-range value leaves the tag set and returns null.
        /// </summary>
        protected override object CreateNewMeasurementType(ITypeDescriptorContext context, string newValue)
        {
            Distance unitInput = null;

            // Mark the input as invalid until it has been converted successfully
            if (context is GridItem)
            {
                ((GridItem)context).Tag = "Invalid Input";
            }

            // *** No validation done here to check for valid input.  The validation is done at a lower level.
            // The MeasurementExpressionInterpreter supplies the validation.  If it returns 0, we know the
            // string is invalid. ***
            float internalValue = MeasurementExpressionInterpreter<LengthMeasurementUnit>.InterpretStringExpression(newValue,
                displayStyle.MeasurementUnit, GetUserInputFormats());
            // Half the display tolerance lets a value that rounds onto a limit still pass. For
            // example, with precision 2 a limit of 10 accepts anything up to 10.0005.
            float tolerance = 0.5f * UnitDisplayTypesUtility.GetToleranceDistance(displayStyle);

            // Check if the value is bounded
            if (internalValue >= minValue - tolerance && internalValue <= maxValue + tolerance)
            {
                // When the property keeps its data in a measurement unit, the value and limits are
                // converted back to that unit, so the new instance matches the original's storage.
                if (convertFromMeasurementUnit == true)
                {
                    float externalValue = ConvertToExternal(internalValue);
                    float externalMinValue = ConvertToExternal(minValue);
                    float externalMaxValue = ConvertToExternal(maxValue);

                    unitInput = CreateNewDistance(externalValue, externalMinValue, externalMaxValue, measurementUnit);
                }
                else
                {
                    unitInput = new Distance(internalValue, minValue, maxValue);
                }
                // Successful conversion from string - so remove error, if there was one
                if (context is GridItem)
                {
                    ((GridItem)context).Tag = null;
                }
            }

            return unitInput;
        }

        protected virtual Distance CreateNewDistance(float dataValue, float dataMinValue, float dataMaxValue, LengthMeasurementUnit measurementUnit)
        {
            return new Distance(dataValue, dataMinValue, dataMaxValue, measurementUnit);
        }

        protected virtual System.Collections.Generic.IEnumerable<UnitFormat> GetUserInputFormats()
        {
            return UnitsAPI.Instance.GetValidInputFormats(displayStyle);
        }
    }
}
