using System;
using System.ComponentModel;
using LormeNix.Foundation.Units;

namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
    #region Class

    /// <summary>
    ///  ElasticityModulus represents the elasticity modulus.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ElasticityModulusConverter))]
    public class ElasticityModulus : DisplayPropertiesTypeBase<PressureMeasurementUnit>
    {
        /// <summary>
        /// This type is used to represent ElasticityModulus.
        /// </summary>
        /// <param name="value">Value of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum value of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum value of the measurement placed in type object.</param>
        public ElasticityModulus(float value, float minValue, float maxValue)
            : base(value, minValue, maxValue)
        {
        }

        /// <summary>
        /// This type is used to represent ElasticityModulus.
        /// </summary>
        /// <param name="value">Value of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum value of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum value of the measurement placed in type object.</param>
        /// <param name="dataUnits">Measurement unit.</param>
        public ElasticityModulus(float value, float minValue, float maxValue, PressureMeasurementUnit dataUnits)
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
                // Always "Large", even though this type shares its unit type with Pressure and
                // Stress.
                return "Large";
            }
        }
    }
    #endregion Class

    #region Converter
    /// <summary>
    /// This class customizes the display of ElasticityModulus.
    /// </summary>
    public class ElasticityModulusConverter : UnitsConverterBase<PressureMeasurementUnit>
    {
        /// <summary>
        /// Creates the new ElasticityModulus given the information contained in the specified new value.
        /// </summary>
        /// <param name="context">Context information of the type converter.</param>
        /// <param name="newValue">User entered display value (in current units).</param>
        /// <returns>The new ElasticityModulus with the converted measurement unit.</returns>
        protected override object CreateNewMeasurementType(ITypeDescriptorContext context, string newValue)
        {
            // Remains null when the entry is outside the range.
            ElasticityModulus result = null;

            //Filter data from newValue string
            float data = MeasurementExpressionInterpreter<PressureMeasurementUnit>.InterpretStringExpression(newValue, displayStyle);

            // Zero tolerance makes the range check exact and inclusive.
            const float TOLERANCE = 0f;

            // Checked in display units before conversion; NaN gives null.
            if (data >= minValue - TOLERANCE &&
                data <= maxValue + TOLERANCE)
            {
                if (convertFromMeasurementUnit)
                {
                    // Value and bounds are converted together so they share units.
                    float inchesData = ConvertToExternal(data);
                    float minValueInches = ConvertToExternal(minValue);
                    float maxValueInches = ConvertToExternal(maxValue);

                    // Goes through the virtual factory so a derived type can be returned.
                    result = CreateNewElasticityModulus(inchesData, minValueInches, maxValueInches, this.measurementUnit);
                }
                else
                {
                    result = new ElasticityModulus(data, minValue, maxValue);
                }
            }

            return result;
        }

        /// <summary>
        /// A factory method for creating the new ElasticityModulus with specified data, minValue, maxValue and measurementUnit.
        /// </summary>
        /// <param name="dataValue">Value data.</param>
        /// <param name="dataMinValue">Minimum Value data.</param>
        /// <param name="dataMaxValue">Maximum Value data.</param>
        /// <param name="measurementUnit">The measurement unit.</param>
        /// <returns>A valid ElasticityModulus object.</returns>
        protected virtual ElasticityModulus CreateNewElasticityModulus(float dataValue, float dataMinValue, float dataMaxValue, PressureMeasurementUnit measurementUnit)
        {
            return new ElasticityModulus(dataValue, dataMinValue, dataMaxValue, measurementUnit);
        }

    }
    #endregion Converter

}
