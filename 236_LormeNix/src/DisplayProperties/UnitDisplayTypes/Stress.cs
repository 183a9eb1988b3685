using System;
using System.ComponentModel;
using LormeNix.Foundation.Units;

namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
    #region Class

    /// <summary>
    ///  Stress represents force per unit area.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(StressConverter))]
    public class Stress : DisplayPropertiesTypeBase<PressureMeasurementUnit>
    {
        /// <summary>
        /// This type is used to represent the Stress.
        /// </summary>
        /// <param name="value">Value of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum value of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum value of the measurement placed in type object.</param>
        public Stress(float value, float minValue, float maxValue)
            : base(value, minValue, maxValue)
        {
        }

        /// <summary>
        /// This type is used to represent the Stress.
        /// </summary>
        /// <param name="value">Value of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum value of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum value of the measurement placed in type object.</param>
        /// <param name="dataUnits">Measurement unit.</param>
        public Stress(float value, float minValue, float maxValue, PressureMeasurementUnit dataUnits)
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
                // Uses the "PressureExtra001" format, which is separate from Pressure's "Medium"
                // even though both use the same unit type.
                return "PressureExtra001";
            }
        }
    }
    #endregion Class

    #region Converter
    /// <summary>
    /// This class customizes the display of Stress.
    /// </summary>
    public class StressConverter : UnitsConverterBase<PressureMeasurementUnit>
    {
        /// <summary>
        /// Creates the new Stress given the information contained in the specified new value.
        /// </summary>
        /// <param name="context">Context information of the type converter.</param>
        /// <param name="newValue">User entered display value (in current units).</param>
        /// <returns>The new Stress with the converted measurement unit.</returns>
        protected override object CreateNewMeasurementType(ITypeDescriptorContext context, string newValue)
        {
            // Null is returned for any out-of-range entry.
            Stress result = null;

            //Filter data from newValue string
            float data = MeasurementExpressionInterpreter<PressureMeasurementUnit>.InterpretStringExpression(newValue, displayStyle);

            // With zero tolerance both bounds are inclusive and exact.
            const float TOLERANCE = 0f;

            // Compared in display units before conversion; a NaN result gives null.
            if (data >= minValue - TOLERANCE &&
                data <= maxValue + TOLERANCE)
            {
                if (convertFromMeasurementUnit)
                {
                    // Value and bounds are converted together to keep one unit system.
                    float inchesData = ConvertToExternal(data);
                    float minValueInches = ConvertToExternal(minValue);
                    float maxValueInches = ConvertToExternal(maxValue);

                    // The virtual factory allows a derived Stress type.
                    result = CreateNewStress(inchesData, minValueInches, maxValueInches, this.measurementUnit);
                }
                else
                {
                    result = new Stress(data, minValue, maxValue);
                }
            }

            return result;
        }

        /// <summary>
        /// A factory method for creating the new Stress with specified data, minValue, maxValue and measurementUnit.
        /// </summary>
        /// <param name="dataValue">Value data.</param>
        /// <param name="dataMinValue">Minimum Value data.</param>
        /// <param name="dataMaxValue">Maximum Value data.</param>
        /// <param name="measurementUnit">The measurement unit.</param>
        /// <returns>A valid Stress object.</returns>
        protected virtual Stress CreateNewStress(float dataValue, float dataMinValue, float dataMaxValue, PressureMeasurementUnit measurementUnit)
        {
            return new Stress(dataValue, dataMinValue, dataMaxValue, measurementUnit);
        }

    }
    #endregion Converter
}
