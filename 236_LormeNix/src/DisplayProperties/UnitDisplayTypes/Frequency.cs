using System;
using System.ComponentModel;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Units;

namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
    #region Class

    /// <summary>
    /// Frequency
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(FrequencyConverter))]
    public class Frequency : DisplayPropertiesTypeBase<FrequencyMeasurementUnit>
    {
        /// <summary>
        /// This type is used to represent a value frequency.
        /// </summary>
        /// <param name="value">Value of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum value of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum value of the measurement placed in type object.</param>
        public Frequency(float value, float minValue, float maxValue)
            : base(value, minValue, maxValue)
        {
        }

        /// <summary>
        /// This type is used to represent a value frequency.
        /// </summary>
        /// <param name="value">Value of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum value of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum value of the measurement placed in type object.</param>
        /// <param name="dataUnits">Measurement unit.</param>
        public Frequency(float value, float minValue, float maxValue, FrequencyMeasurementUnit dataUnits)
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
                // Always "Large"; Frequency has no format option.
                return "Large";
            }
        }
    }
    #endregion Class

    #region Converter
    /// <summary>
    /// This class customizes the display of Frequency.
    /// </summary>
    public class FrequencyConverter : UnitsConverterBase<FrequencyMeasurementUnit>
    {
        /// <summary>
        /// Converts the given value object to the specified destination type.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            // Only delegates to the base, so the array converter gets the same text as a single
            // value.
            return base.ConvertTo(context, culture, value, destType);
        }

        /// <summary>
        /// Creates the new Frequency given the information contained in the specified new value.
        /// </summary>
        /// <param name="context">Context information of the type converter.</param>
        /// <param name="newValue">User entered display value (in current units).</param>
        /// <returns>The new Frequency with the converted measurement unit.</returns>
        protected override object CreateNewMeasurementType(ITypeDescriptorContext context, string newValue)
        {
            // Stays null if the entry is out of range.
            Frequency result = null;

            //Filter data from newValue string
            float data = MeasurementExpressionInterpreter<FrequencyMeasurementUnit>.InterpretStringExpression(newValue, displayStyle);

            // With zero tolerance the bounds are inclusive and exact.
            const float TOLERANCE = 0f;

            // Checked in display units before conversion; a NaN result gives null.
            if (data >= minValue - TOLERANCE &&
                data <= maxValue + TOLERANCE)
            {
                if (convertFromMeasurementUnit)
                {
                    // The bounds are converted with the value so all three share units.
                    float inchesData = ConvertToExternal(data);
                    float minValueInches = ConvertToExternal(minValue);
                    float maxValueInches = ConvertToExternal(maxValue);

                    // The virtual factory allows a derived Frequency type.
                    result = CreateNewFrequency(inchesData, minValueInches, maxValueInches, this.measurementUnit);
                }
                else
                {
                    result = new Frequency(data, minValue, maxValue);
                }
            }

            return result;
        }

        /// <summary>
        /// A factory method for creating the new Frequency with specified data, minValue, maxValue and measurementUnit.
        /// </summary>
        /// <param name="dataValue">Value data.</param>
        /// <param name="dataMinValue">Minimum Value data.</param>
        /// <param name="dataMaxValue">Maximum Value data.</param>
        /// <param name="measurementUnit">The measurement unit.</param>
        /// <returns>A valid Frequency object.</returns>
        protected virtual Frequency CreateNewFrequency(float dataValue, float dataMinValue, float dataMaxValue, FrequencyMeasurementUnit measurementUnit)
        {
            return new Frequency(dataValue, dataMinValue, dataMaxValue, measurementUnit);
        }
    }
    #endregion Converter

    #region ArrayConverter

    /// <summary>
    /// This converter displays Frequency[] properties of a custom type.
    /// </summary>
    public sealed class FrequencyArrayConverter: ExpandableObjectConverter
    {
        /// <summary>
        /// Converts the given value object to the specified destination type.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            // Any value that is not a sequence of Frequency goes to the default expandable-object
            // conversion.
            var array = value as IEnumerable<Frequency>;

            if (array == null)
            {
                return base.ConvertTo(context, culture, value, destType);
            }

            // One converter is reused for every element, so each element is formatted the same
            // way.
            var converter = new FrequencyConverter();

            // Each element is converted to destType on its own; an empty array joins to an empty
            // string.
            List<object> strings = (from dq in array
                                    select converter.ConvertTo(dq, destType)).ToList();

            // For example, three elements become "a, b, c", separated by comma and space.
            return string.Join(", ", strings);
        }
    }

    #endregion ArrayConverter
}
