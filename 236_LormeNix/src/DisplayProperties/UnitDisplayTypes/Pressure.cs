using System;
using System.ComponentModel;
using LormeNix.Foundation.Units;

namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
    #region Class

    /// <summary>
    ///  Pressure represents a measure of force per unit area that is exerted in all directions.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(PressureConverter))]
    public class Pressure : DisplayPropertiesTypeBase<PressureMeasurementUnit>
    {
        /// <summary>
        /// This type is used to represent the pressure.
        /// </summary>
        /// <param name="value">Value of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum value of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum value of the measurement placed in type object.</param>
        public Pressure(float value, float minValue, float maxValue)
            : base(value, minValue, maxValue)
        {
        }

        /// <summary>
        /// This type is used to represent the pressure.
        /// </summary>
        /// <param name="value">Value of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum value of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum value of the measurement placed in type object.</param>
        /// <param name="dataUnits">Measurement unit.</param>
        public Pressure(float value, float minValue, float maxValue, PressureMeasurementUnit dataUnits)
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
                // Always "Medium"; Pressure has no format option.
                return "Medium";
            }
        }
    }
    #endregion Class

    #region Converter
    /// <summary>
    /// This class customizes the display of Pressure.
    /// </summary>
    public class PressureConverter : UnitsConverterBase<PressureMeasurementUnit>
    {
        /// <summary>
        /// Creates the new Pressure given the information contained in the specified new value.
        /// </summary>
        /// <param name="context">Context information of the type converter.</param>
        /// <param name="newValue">User entered display value (in current units).</param>
        /// <returns>The new Pressure with the converted measurement unit.</returns>
        protected override object CreateNewMeasurementType(ITypeDescriptorContext context, string newValue)
        {
            // Stays null unless the entry is within range.
            Pressure result = null;

            //Filter data from newValue string
            float data = MeasurementExpressionInterpreter<PressureMeasurementUnit>.InterpretStringExpression(newValue, displayStyle);

            // Zero tolerance: the range check is exact and inclusive.
            const float TOLERANCE = 0f;

            // Checked in display units before conversion; NaN fails and returns null.
            if (data >= minValue - TOLERANCE &&
                data <= maxValue + TOLERANCE)
            {
                if (convertFromMeasurementUnit)
                {
                    // The bounds are converted with the value so the range stays consistent.
                    float inchesData = ConvertToExternal(data);
                    float minValueInches = ConvertToExternal(minValue);
                    float maxValueInches = ConvertToExternal(maxValue);

                    // Built through the virtual factory so subclasses can return a derived type.
                    result = CreateNewPressure(inchesData, minValueInches, maxValueInches, this.measurementUnit);
                }
                else
                {
                    result = new Pressure(data, minValue, maxValue);
                }
            }

            return result;
        }

        /// <summary>
        /// A factory method for creating the new Pressure with specified data, minValue, maxValue and measurementUnit.
        /// </summary>
        /// <param name="dataValue">Value data.</param>
        /// <param name="dataMinValue">Minimum Value data.</param>
        /// <param name="dataMaxValue">Maximum Value data.</param>
        /// <param name="measurementUnit">The measurement unit.</param>
        /// <returns>A valid Pressure object.</returns>
        protected virtual Pressure CreateNewPressure(float dataValue, float dataMinValue, float dataMaxValue, PressureMeasurementUnit measurementUnit)
        {
            return new Pressure(dataValue, dataMinValue, dataMaxValue, measurementUnit);
        }

    }
    #endregion Converter
}
