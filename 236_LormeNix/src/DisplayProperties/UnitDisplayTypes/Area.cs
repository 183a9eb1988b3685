using System;
using System.ComponentModel;
using LormeNix.Foundation.Units;

namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
    #region Class

    /// <summary>
    /// Area of a trib
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(AreaConverter))]
    public class Area : DisplayPropertiesTypeBase<AreaMeasurementUnit>
    {
        // Controls whether area is displayed in the small unit format
        private bool _smallAreaFormat = false;

        /// <summary>
        /// This type is used to represent area.
        /// </summary>
        /// <param name="value">Value of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum value of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum value of the measurement placed in type object.</param>
        /// <summary>
        /// A value with no limits (one that is shown, not entered).
        /// </summary>
        public Area(float value)
            : base(value, float.MinValue, float.MaxValue)
        {
        }

        public Area(float value, float minValue, float maxValue)
            : base(value, minValue, maxValue)
        {
        }

        /// <summary>
        /// This type is used to represent area.
        /// </summary>
        /// <param name="value">Value of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum value of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum value of the measurement placed in type object.</param>
        /// <param name="dataUnits">Measurement unit.</param>
        public Area(float value, float minValue, float maxValue, AreaMeasurementUnit dataUnits)
            : base(value, minValue, maxValue, dataUnits)
        {
        }

        /// <summary>
        /// Gets or sets whether or not to display area in the small unit format.
        /// </summary>
        public bool UseSmallAreaFormat
        {
            get { return _smallAreaFormat; }
            set { _smallAreaFormat = value; }
        }

        /// <summary>
        /// Gets the display UnitSize string of the type object.
        /// </summary>
        public override string ExternalUnitType
        {
            get
            {
                // False, which is the default, gives "Medium"; true gives "Small".
                if (!_smallAreaFormat)
                    return "Medium";
                else
                    return "Small";
            }
        }
    }
    #endregion Class

    #region Converter
    /// <summary>
    /// This class customizes the display of a Area.
    /// </summary>
    public class AreaConverter : UnitsConverterBase<AreaMeasurementUnit>
    {
        /// <summary>
        /// Creates the new Area object given the information contained in the specified new value.
        /// </summary>
        /// <param name="context">Context information of the type converter.</param>
        /// <param name="newValue">User entered display value (in current units).</param>
        /// <returns>The new Area object with the converted measurement unit.</returns>
        protected override object CreateNewMeasurementType(ITypeDescriptorContext context, string newValue)
        {
            // Stays null when the entered area is out of range.
            Area result = null;

            //Filter data from newValue string
            float data = MeasurementExpressionInterpreter<AreaMeasurementUnit>.InterpretStringExpression(newValue, displayStyle);

            // Zero tolerance keeps the bounds exact and inclusive.
            const float TOLERANCE = 0f;

            // Checked in display units before conversion; NaN yields null.
            if (data >= minValue - TOLERANCE &&
                data <= maxValue + TOLERANCE)
            {
                if (convertFromMeasurementUnit)
                {
                    // The bounds are converted along with the value.
                    float inchesData = ConvertToExternal(data);
                    float minValueInches = ConvertToExternal(minValue);
                    float maxValueInches = ConvertToExternal(maxValue);

                    // The virtual factory lets a subclass substitute its own Area type.
                    result = CreateNewArea(inchesData, minValueInches, maxValueInches, this.measurementUnit);
                }
                else
                {
                    // The created Area keeps the default medium format, because the converter does
                    // not copy UseSmallAreaFormat.
                    result = new Area(data, minValue, maxValue);
                }
            }

            return result;
        }

        /// <summary>
        /// A factory method for creating the new Area with specified data, minValue, maxValue and measurementUnit.
        /// </summary>
        /// <param name="dataValue">Value data.</param>
        /// <param name="dataMinValue">Minimum Value data.</param>
        /// <param name="dataMaxValue">Maximum Value data.</param>
        /// <param name="measurementUnit">The measurement unit.</param>
        /// <returns>A valid Area object.</returns>
        protected virtual Area CreateNewArea(float dataValue, float dataMinValue, float dataMaxValue, AreaMeasurementUnit measurementUnit)
        {
            return new Area(dataValue, dataMinValue, dataMaxValue, measurementUnit);
        }

    }

    #endregion Converter
}
