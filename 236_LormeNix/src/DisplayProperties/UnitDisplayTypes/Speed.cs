using System;
using System.ComponentModel;
using LormeNix.Foundation.Units;

namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
    #region Class

    /// <summary>
    ///  Size of a speed
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(SpeedConverter))]
    public class Speed : DisplayPropertiesTypeBase<SpeedMeasurementUnit>
    {
        /// <summary>
        /// This type is used to represent wind speed.
        /// </summary>
        /// <param name="value">Value of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum value of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum value of the measurement placed in type object.</param>
        public Speed(float value, float minValue, float maxValue)
            : base(value, minValue, maxValue)
        {
        }

        /// <summary>
        /// This type is used to represent wind speed.
        /// </summary>
        /// <param name="value">Value of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum value of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum value of the measurement placed in type object.</param>
        /// <param name="dataUnits">Measurement unit.</param>
        public Speed(float value, float minValue, float maxValue, SpeedMeasurementUnit dataUnits)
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
                // Always "Large"; Speed has no format option.
                return "Large";
            }
        }
    }
    #endregion Class

    #region Converter
    /// <summary>
    /// This class customizes the display of Speed.
    /// </summary>
    public class SpeedConverter : UnitsConverterBase<SpeedMeasurementUnit>
    {
        /// <summary>
        /// Creates the new Speed given the information contained in the specified new value.
        /// </summary>
        /// <param name="context">Context information of the type converter.</param>
        /// <param name="newValue">User entered display value (in current units).</param>
        /// <returns>The new Speed with the converted measurement unit.</returns>
        protected override object CreateNewMeasurementType(ITypeDescriptorContext context, string newValue)
        {
            // Remains null when the entered speed is out of range.
            Speed result = null;

            //Filter data from newValue string
            float data = MeasurementExpressionInterpreter<SpeedMeasurementUnit>.InterpretStringExpression(newValue, displayStyle);

            // Zero tolerance makes the bounds exact and inclusive.
            const float TOLERANCE = 0f;

            // Compared in display units before conversion; NaN gives null.
            if (data >= minValue - TOLERANCE &&
                data <= maxValue + TOLERANCE)
            {
                if (convertFromMeasurementUnit)
                {
                    // The bounds are converted alongside the value to keep one unit system.
                    float inchesData = ConvertToExternal(data);
                    float minValueInches = ConvertToExternal(minValue);
                    float maxValueInches = ConvertToExternal(maxValue);

                    // Goes through the virtual factory so subclasses can supply a derived Speed.
                    result = CreateNewSpeed(inchesData, minValueInches, maxValueInches, this.measurementUnit);
                }
                else
                {
                    // Without conversion the bounds are kept and no unit is attached.
                    result = new Speed(data, minValue, maxValue);
                }
            }

            return result;
        }

        /// <summary>
        /// A factory method for creating the new Speed with specified data, minValue, maxValue and measurementUnit.
        /// </summary>
        /// <param name="dataValue">Value data.</param>
        /// <param name="dataMinValue">Minimum Value data.</param>
        /// <param name="dataMaxValue">Maximum Value data.</param>
        /// <param name="measurementUnit">The measurement unit.</param>
        /// <returns>A valid Speed object.</returns>
        protected virtual Speed CreateNewSpeed(float dataValue, float dataMinValue, float dataMaxValue, SpeedMeasurementUnit measurementUnit)
        {
            return new Speed(dataValue, dataMinValue, dataMaxValue, measurementUnit);
        }

    }
    #endregion Converter
}
