using System;
using System.ComponentModel;
using LormeNix.Foundation.Units;

namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
    #region Class

    /// <summary>
    /// This type is used to represent mass
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(MassConverter))]
    public class Mass : DisplayPropertiesTypeBase<MassMeasurementUnit>
    {
        /// <summary>
        /// A mass with no limits (one that is shown, not entered).
        /// </summary>
        public Mass(float value)
            : base(value, float.MinValue, float.MaxValue)
        {
        }

        /// <summary>
        /// This type is used to represent mass.
        /// </summary>
        /// <param name="value">Value of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum value of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum value of the measurement placed in type object.</param>
        public Mass(float value, float minValue, float maxValue)
            : base(value, minValue, maxValue)
        {
        }

        /// <summary>
        /// This type is used to represent mass.
        /// </summary>
        /// <param name="value">Value of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum value of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum value of the measurement placed in type object.</param>
        /// <param name="dataUnits">Measurement unit.</param>
        public Mass(float value, float minValue, float maxValue, MassMeasurementUnit dataUnits)
            : base(value, minValue, maxValue, dataUnits)
        {
        }
        /// <summary>
        /// Gets the display UnitSize string of the type object.
        /// </summary>
        public override string ExternalUnitType
        {
            get
            {
                // Always "Large"; Mass has no format option.
                return "Large";
            }
        }
    }
    #endregion Class

    #region Converter
    /// <summary>
    /// This class customizes the display of Mass.
    /// </summary>
    public class MassConverter : UnitsConverterBase<MassMeasurementUnit>
    {
        /// <summary>
        /// Creates the new Mass object given the information contained in the specified new value.
        /// </summary>
        /// <param name="context">Context information of the type converter.</param>
        /// <param name="newValue">User entered display value (in current units).</param>
        /// <returns>The new Mass object with the converted measurement unit.</returns>
        protected override object CreateNewMeasurementType(ITypeDescriptorContext context, string newValue)
        {
            // Null is returned for any out-of-range entry.
            Mass result = null;

            //Filter data from newValue string
            float data = MeasurementExpressionInterpreter<MassMeasurementUnit>.InterpretStringExpression(newValue, displayStyle);

            // Zero tolerance keeps both bounds inclusive and exact.
            const float TOLERANCE = 0f;

            // Checked in display units before conversion; NaN gives null.
            if (data >= minValue - TOLERANCE &&
                data <= maxValue + TOLERANCE)
            {
                if (convertFromMeasurementUnit)
                {
                    // Value and bounds are converted together to keep one unit system.
                    float inchesData = ConvertToExternal(data);
                    float minValueInches = ConvertToExternal(minValue);
                    float maxValueInches = ConvertToExternal(maxValue);

                    // The virtual factory lets a subclass return its own Mass type.
                    result = CreateNewMass(inchesData, minValueInches, maxValueInches, this.measurementUnit);
                }
                else
                {
                    result = new Mass(data, minValue, maxValue);
                }
            }

            return result;
        }

        /// <summary>
        /// A factory method for creating the new Mass with specified data, minValue, maxValue and measurementUnit.
        /// </summary>
        /// <param name="dataValue">Value data.</param>
        /// <param name="dataMinValue">Minimum Value data.</param>
        /// <param name="dataMaxValue">Maximum Value data.</param>
        /// <param name="measurementUnit">The measurement unit.</param>
        /// <returns>A valid Mass object.</returns>
        protected virtual Mass CreateNewMass(float dataValue, float dataMinValue, float dataMaxValue, MassMeasurementUnit measurementUnit)
        {
            return new Mass(dataValue, dataMinValue, dataMaxValue, measurementUnit);
        }
    }

    #endregion Converter

}
