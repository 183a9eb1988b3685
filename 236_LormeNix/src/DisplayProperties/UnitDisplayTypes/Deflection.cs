using System;
using System.ComponentModel;
using LormeNix.Foundation.Units;

namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
    #region Class

    /// <summary>
    /// Max deflection displacement
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(DeflectionConverter))]
    public class Deflection : DisplayPropertiesTypeBase<LengthMeasurementUnit>
    {
        /// <summary>
        /// This type is used to represent a deflection.
        /// </summary>
        /// <param name="value">Value of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum value of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum value of the measurement placed in type object.</param>
        public Deflection(float value, float minValue, float maxValue)
            : base(value, minValue, maxValue)
        {
        }

        /// <summary>
        /// This type is used to represent a deflection.
        /// </summary>
        /// <param name="value">Value of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum value of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum value of the measurement placed in type object.</param>
        /// <param name="dataUnits">Measurement unit.</param>
        public Deflection(float value, float minValue, float maxValue, LengthMeasurementUnit dataUnits)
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
                // Always the "LengthSpecial" format, not one of the size names used by the other
                // types.
                return "LengthSpecial";
            }
        }

    }
    #endregion Class

    #region Converter
    /// <summary>
    /// This class customizes the display of a Deflection.
    /// </summary>
    public class DeflectionConverter : UnitsConverterBase<LengthMeasurementUnit>
    {
        /// <summary>
        /// Creates the new Deflection object given the information contained in the specified new value.
        /// </summary>
        /// <param name="context">Context information of the type converter.</param>
        /// <param name="newValue">User entered display value (in current units).</param>
        /// <returns>The new Deflection object with the converted measurement unit.</returns>
        protected override object CreateNewMeasurementType(ITypeDescriptorContext context, string newValue)
        {
            // Null is returned whenever the entered deflection falls outside the range.
            Deflection result = null;

            //Filter data from newValue string
            float data = MeasurementExpressionInterpreter<LengthMeasurementUnit>.InterpretStringExpression(newValue, displayStyle);

            // Zero tolerance keeps both bounds inclusive and exact.
            const float TOLERANCE = 0f;

            // Checked in display units before conversion; NaN fails and gives null.
            if (data >= minValue - TOLERANCE &&
                data <= maxValue + TOLERANCE)
            {
                if (convertFromMeasurementUnit)
                {
                    // Value and bounds are converted together so the result's range matches its
                    // value.
                    float inchesData = ConvertToExternal(data);
                    float minValueInches = ConvertToExternal(minValue);
                    float maxValueInches = ConvertToExternal(maxValue);

                    // Built through the virtual factory so subclasses can return their own type.
                    result = CreateNewDeflection(inchesData, minValueInches, maxValueInches, this.measurementUnit);
                }
                else
                {
                    // Without conversion the unconverted bounds are kept and no unit is attached.
                    result = new Deflection(data, minValue, maxValue);
                }
            }

            return result;
        }

        /// <summary>
        /// A factory method for creating the new Deflection with specified data, minValue, maxValue and measurementUnit.
        /// </summary>
        /// <param name="dataValue">Value data.</param>
        /// <param name="dataMinValue">Minimum Value data.</param>
        /// <param name="dataMaxValue">Maximum Value data.</param>
        /// <param name="measurementUnit">The measurement unit.</param>
        /// <returns>A valid Deflection object.</returns>
        protected virtual Deflection CreateNewDeflection(float dataValue, float dataMinValue, float dataMaxValue, LengthMeasurementUnit measurementUnit)
        {
            return new Deflection(dataValue, dataMinValue, dataMaxValue, measurementUnit);
        }

    }

    #endregion Converter
}
