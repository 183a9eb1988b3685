using System;
using System.ComponentModel;
using LormeNix.Foundation.Units;

namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
    #region Class

    /// <summary>
    /// ConcentratedLoad represents load over a point.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ConcentratedLoadConverter))]
    public class ConcentratedLoad : DisplayPropertiesTypeBase<ForceMeasurementUnit>
    {
        /// <summary>
        /// Concentrated load.
        /// </summary>
        /// <param name="value">Value of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum value of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum value of the measurement placed in type object.</param>
        public ConcentratedLoad(float value, float minValue, float maxValue)
            : base(value, minValue, maxValue)
        {
        }

        /// <summary>
        /// Concentrated load.
        /// </summary>
        /// <param name="value">Value of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum value of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum value of the measurement placed in type object.</param>
        /// <param name="dataUnits">Measurement unit.</param>
        public ConcentratedLoad(float value, float minValue, float maxValue, ForceMeasurementUnit dataUnits)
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
                // Always reports "Medium"; this type has no size option.
                return "Medium";
            }
        }
    }
    #endregion Class

    #region Converter
    /// <summary>
    /// This class customizes the display of a ConcentratedLoad.
    /// </summary>
    public class ConcentratedLoadConverter : UnitsConverterBase<ForceMeasurementUnit>
    {
        /// <summary>
        /// Creates the new ConcentratedLoad object given the information contained in the specified new value.
        /// </summary>
        /// <param name="context">Context information of the type converter.</param>
        /// <param name="newValue">User entered display value (in current units).</param>
        /// <returns>The new ConcentratedLoad object with the converted measurement unit.</returns>
        protected override object CreateNewMeasurementType(ITypeDescriptorContext context, string newValue)
        {
            // Returns null for any entry outside the range.
            ConcentratedLoad result = null;

            //Filter data from newValue string
            float data = MeasurementExpressionInterpreter<ForceMeasurementUnit>.InterpretStringExpression(newValue, displayStyle);

            // Zero tolerance: minValue and maxValue themselves are accepted, nothing beyond them.
            const float TOLERANCE = 0f;

            // Compared in display units before conversion; a NaN entry fails both tests and yields
            // null.
            if (data >= minValue - TOLERANCE &&
                data <= maxValue + TOLERANCE)
            {
                if (convertFromMeasurementUnit)
                {
                    // The bounds are converted with the value so the range stays in the value's
                    // units.
                    float inchesData = ConvertToExternal(data);
                    float minValueInches = ConvertToExternal(minValue);
                    float maxValueInches = ConvertToExternal(maxValue);

                    // The virtual factory lets a derived converter create a derived load type.
                    result = CreateNewConcentratedLoad(inchesData, minValueInches, maxValueInches, this.measurementUnit);
                }
                else
                {
                    // Without conversion the bounds are kept as given and no unit is attached.
                    result = new ConcentratedLoad(data, minValue, maxValue);
                }
            }

            return result;
        }

        /// <summary>
        /// A factory method for creating the new ConcentratedLoad with specified data, minValue, maxValue and measurementUnit.
        /// </summary>
        /// <param name="dataValue">Value data.</param>
        /// <param name="dataMinValue">Minimum Value data.</param>
        /// <param name="dataMaxValue">Maximum Value data.</param>
        /// <param name="measurementUnit">The measurement unit.</param>
        /// <returns>A valid ConcentratedLoad object.</returns>
        protected virtual ConcentratedLoad CreateNewConcentratedLoad(float dataValue, float dataMinValue, float dataMaxValue, ForceMeasurementUnit measurementUnit)
        {
            return new ConcentratedLoad(dataValue, dataMinValue, dataMaxValue, measurementUnit);
        }

    }

    #endregion Converter
}
