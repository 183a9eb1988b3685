using System;
using System.ComponentModel;
using System.Globalization;
using LormeNix.Foundation.Units;

namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
    #region Class

    /// <summary>
    /// This type is used to represent line load on a surface
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ForcePerUnitLengthConverter))]
    /// <summary>
    /// ForcePerUnitLength represents surface load over a unit length perpendicular to displayed surface.
    /// </summary>
    public class ForcePerUnitLength : DisplayPropertiesTypeBase<LineLoadMeasurementUnit>
    {
        /// <summary>
        /// Holds the default UnitSize value until a caller or the converter assigns one.
        /// </summary>
        private UnitSize _displayUnitSizeFormat = new UnitSize();

        /// <summary>
        /// A line load with no limits (one that is shown, not entered).
        /// </summary>
        public ForcePerUnitLength(float value) : this(value, float.MinValue, float.MaxValue)
        {
        }

        /// <summary>
        /// ForcePerUnitLength.
        /// </summary>
        /// <param name="value">Value of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum value of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum value of the measurement placed in type object.</param>
        public ForcePerUnitLength(float value, float minValue, float maxValue)
            : base(value, minValue, maxValue)
        {
        }

        /// <summary>
        /// ForcePerUnitLength.
        /// </summary>
        /// <param name="value">Value of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum value of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum value of the measurement placed in type object.</param>
        /// <param name="dataUnits">Measurement unit.</param>
        public ForcePerUnitLength(float value, float minValue, float maxValue, LineLoadMeasurementUnit dataUnits)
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
                // Big maps to "Large" and Huge to "ExtraLarge"; every other UnitSize value,
                // including the default, falls back to "Medium".
                if (DisplayUnitSizeFormat == UnitSize.Big)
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
    /// This class customizes the display of ForcePerUnitLength.
    /// </summary>
    public class ForcePerUnitLengthConverter : UnitsConverterBase<LineLoadMeasurementUnit>
    {
        /// <summary>
        /// Remembers the size format of the last ForcePerUnitLength shown as a string, used for a
        /// parsed value when the context names no edited ForcePerUnitLength.
        /// </summary>
        private UnitSize _unitSize = new UnitSize();

        /// <summary>
        /// Creates the new ForcePerUnitLength given the information contained in the specified new value.
        /// </summary>
        /// <param name="context">Context information of the type converter.</param>
        /// <param name="newValue">User entered display value (in current units).</param>
        /// <returns>The new ForcePerUnitLength with the converted measurement unit.</returns>
        protected override object CreateNewMeasurementType(ITypeDescriptorContext context, string newValue)
        {
            // Stays null when the entry is out of range, and then no size format is applied
            // either.
            ForcePerUnitLength result = null;

            // The edited ForcePerUnitLength keeps its own format; the last displayed one is only a fallback.
            UnitSize unitSize = this._unitSize;
            if (context != null && context.Instance != null && context.PropertyDescriptor != null)
            {
                ForcePerUnitLength current = context.PropertyDescriptor.GetValue(context.Instance) as ForcePerUnitLength;
                if (current != null)
                    unitSize = current.DisplayUnitSizeFormat;
            }

            //Filter data from newValue string
            float data = MeasurementExpressionInterpreter<LineLoadMeasurementUnit>.InterpretStringExpression(newValue, displayStyle);

            // Zero tolerance makes the range check exact and inclusive at both ends.
            const float TOLERANCE = 0f;

            // Checked in display units before conversion; a NaN result fails the check and gives
            // null.
            if (data >= minValue - TOLERANCE &&
                data <= maxValue + TOLERANCE)
            {
                if (convertFromMeasurementUnit)
                {
                    // Value and bounds are all converted so the stored range matches the stored
                    // value's units.
                    float inchesData = ConvertToExternal(data);
                    float minValueInches = ConvertToExternal(minValue);
                    float maxValueInches = ConvertToExternal(maxValue);

                    // Routed through the virtual factory so subclasses can return a derived type.
                    result = CreateNewForcePerUnitLength(inchesData, minValueInches, maxValueInches, this.measurementUnit);
                }
                else
                {
                    result = new ForcePerUnitLength(data, minValue, maxValue);
                }
                // Copies the format of the edited value, else the one captured by the last
                // ConvertTo to string; if neither exists, the default UnitSize is used.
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
            // Only string conversions of a ForcePerUnitLength update the remembered format; other
            // targets leave it as it was.
            if (destType == typeof(System.String) && value is ForcePerUnitLength)
            {
                // This state lives on the converter instance, so the display and parse must go
                // through the same instance for the format to carry over.
                _unitSize = ((ForcePerUnitLength)value).DisplayUnitSizeFormat;
            }

            return base.ConvertTo(context, culture, value, destType);
        }

        /// <summary>
        /// A factory method for creating the new ForcePerUnitLength with specified data, minValue, maxValue and measurementUnit.
        /// </summary>
        /// <param name="dataValue">Value data.</param>
        /// <param name="dataMinValue">Minimum Value data.</param>
        /// <param name="dataMaxValue">Maximum Value data.</param>
        /// <param name="measurementUnit">The measurement unit.</param>
        /// <returns>A valid ForcePerUnitLength object.</returns>
        protected virtual ForcePerUnitLength CreateNewForcePerUnitLength(float dataValue, float dataMinValue, float dataMaxValue, LineLoadMeasurementUnit measurementUnit)
        {
            return new ForcePerUnitLength(dataValue, dataMinValue, dataMaxValue, measurementUnit);
        }

    }
    #endregion Converter
}
