using System;
using System.ComponentModel;
using System.Globalization;
using LormeNix.Foundation.Units;

namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
    #region Class

    /// <summary>
    /// This type is used to represent moment or force per length
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ForceLengthConverter))]
    public class ForceLength : DisplayPropertiesTypeBase<MomentMeasurementUnit>
    {
        /// <summary>
        /// Starts at the default UnitSize, which ExternalUnitType reports as "Medium".
        /// </summary>
        private UnitSize _displayUnitSizeFormat = new UnitSize();
        /// <summary>
        /// ForceLength.
        /// </summary>
        /// <param name="value">Value of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum value of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum value of the measurement placed in type object.</param>
        public ForceLength(float value, float minValue, float maxValue)
            : base(value, minValue, maxValue)
        {
        }

        /// <summary>
        /// ForceLength.
        /// </summary>
        /// <param name="value">Value of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum value of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum value of the measurement placed in type object.</param>
        /// <param name="dataUnits">Measurement unit.</param>
        public ForceLength(float value, float minValue, float maxValue, MomentMeasurementUnit dataUnits)
            : base(value, minValue, maxValue, dataUnits)
        {
        }

        /// <summary>
        /// Gets or Sets the UnitSize format used to display data in this DisplayPropertiesTypeBase.
        /// </summary>
        public UnitSize DisplayUnitSizeFormat
        {
            get { return _displayUnitSizeFormat; }
            set { _displayUnitSizeFormat = value; }
        }

        /// <summary>
        /// Gets the display UnitSize string of the type object.
        /// </summary>
        public override string ExternalUnitType
        {
            get
            {
                // Big gives "Large", Huge gives "ExtraLarge", and any other value gives "Medium".
                if (_displayUnitSizeFormat == UnitSize.Big)
                    return "Large";
                else if (DisplayUnitSizeFormat == UnitSize.Huge)
                    return "ExtraLarge";
                else
                    return "Medium";
            }
        }
    }
    #endregion Class

    #region Converter
    /// <summary>
    /// This class customizes the display of ForceLength.
    /// </summary>
    public class ForceLengthConverter : UnitsConverterBase<MomentMeasurementUnit>
    {
        /// <summary>
        /// The size format of the last displayed ForceLength, used for a parsed one when the
        /// context names no edited ForceLength.
        /// </summary>
        private UnitSize _unitSize = new UnitSize();

        /// <summary>
        /// Creates the new ForceLength given the information contained in the specified new value.
        /// </summary>
        /// <param name="context">Context information of the type converter.</param>
        /// <param name="newValue">User entered display value (in current units).</param>
        /// <returns>The new ForceLength with the converted measurement unit.</returns>
        protected override object CreateNewMeasurementType(ITypeDescriptorContext context, string newValue)
        {
            // Remains null when the entry lies outside the range, and no format is then set.
            ForceLength result = null;

            // The edited ForceLength keeps its own format; the last displayed one is only a fallback.
            UnitSize unitSize = this._unitSize;
            if (context != null && context.Instance != null && context.PropertyDescriptor != null)
            {
                ForceLength current = context.PropertyDescriptor.GetValue(context.Instance) as ForceLength;
                if (current != null)
                    unitSize = current.DisplayUnitSizeFormat;
            }

            //Filter data from newValue string
            float data = MeasurementExpressionInterpreter<MomentMeasurementUnit>.InterpretStringExpression(newValue, displayStyle);

            // A zero tolerance keeps the bounds exact and inclusive.
            const float TOLERANCE = 0f;

            // The range is checked in display units before conversion; NaN fails and returns null.
            if (data >= minValue - TOLERANCE &&
                data <= maxValue + TOLERANCE)
            {
                if (convertFromMeasurementUnit)
                {
                    // Converting the bounds along with the value keeps all three in one unit
                    // system.
                    float inchesData = ConvertToExternal(data);
                    float minValueInches = ConvertToExternal(minValue);
                    float maxValueInches = ConvertToExternal(maxValue);

                    // The virtual factory lets a subclass substitute its own ForceLength type.
                    result = CreateNewForceLength(inchesData, minValueInches, maxValueInches, this.measurementUnit);
                }
                else
                {
                    result = new ForceLength(data, minValue, maxValue);
                }
                // Reapplies the edited value's format so a round trip through the editor does not
                // reset it to the default.
                result.DisplayUnitSizeFormat = unitSize;
            }
            return result;
        }

        /// <summary>
        /// Converts the given value object to the specified destination type.
        /// </summary>
        /// <param name="context">Context information of the type converter.</param>
        /// <param name="culture">Culture format information.</param>
        /// <param name="value">The value object to convert.</param>
        /// <param name="destType">The destination type specified to which the new type object is converted.</param>
        /// <returns>Returns a string representing the type object.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            // Only a string conversion of a ForceLength captures its format; other calls leave the
            // stored format unchanged.
            if (destType == typeof(System.String) && value is ForceLength)
            {
                _unitSize = ((ForceLength)value).DisplayUnitSizeFormat;
            }

            return base.ConvertTo(context, culture, value, destType);
        }

        /// <summary>
        /// A factory method for creating the new ForceLength with specified data, minValue, maxValue and measurementUnit.
        /// </summary>
        /// <param name="dataValue">Value data.</param>
        /// <param name="dataMinValue">Minimum Value data.</param>
        /// <param name="dataMaxValue">Maximum Value data.</param>
        /// <param name="measurementUnit">The measurement unit.</param>
        /// <returns>A valid ForceLength object.</returns>
        protected virtual ForceLength CreateNewForceLength(float dataValue, float dataMinValue, float dataMaxValue, MomentMeasurementUnit measurementUnit)
        {
            return new ForceLength(dataValue, dataMinValue, dataMaxValue, measurementUnit);
        }

    }
    #endregion Converter
}
