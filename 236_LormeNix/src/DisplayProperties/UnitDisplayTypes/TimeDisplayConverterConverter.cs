using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using LormeNix.Foundation.Units;

namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
    #region Class

    /// <summary>
    ///  TimeDisplay
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(TimeDisplayConverter))]
    public class TimeDisplay : DisplayPropertiesTypeBase<TimeMeasurementUnit>
    {
        /// <summary>
        /// This type is used to represent a value TimeDisplay.
        /// </summary>
        /// <param name="value">Value of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum value of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum value of the measurement placed in type object.</param>
        public TimeDisplay(float value, float minValue, float maxValue)
            : base(value, minValue, maxValue)
        {
        }

        /// <summary>
        /// This type is used to represent a value TimeDisplay.
        /// </summary>
        /// <param name="value">Value of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum value of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum value of the measurement placed in type object.</param>
        /// <param name="dataUnits">Measurement unit.</param>
        public TimeDisplay(float value, float minValue, float maxValue, TimeMeasurementUnit dataUnits)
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
                // Always "Large"; TimeDisplay has no format option.
                return "Large";
            }
        }
    }
    #endregion Class

    #region Converter
    /// <summary>
    /// This class customizes the display of TimeDisplay.
    /// </summary>
    public class TimeDisplayConverter : UnitsConverterBase<TimeMeasurementUnit>
    {
        /// <summary>
        /// Creates the new TimeDisplay given the information contained in the specified new value.
        /// </summary>
        /// <param name="context">Context information of the type converter.</param>
        /// <param name="newValue">User entered display value (in current units).</param>
        /// <returns>The new TimeDisplay with the converted measurement unit.</returns>
        protected override object CreateNewMeasurementType(ITypeDescriptorContext context, string newValue)
        {
            // Null is returned for any entry outside the range.
            TimeDisplay result = null;

            //Filter data from newValue string
            float data = MeasurementExpressionInterpreter<TimeMeasurementUnit>.InterpretStringExpression(newValue, displayStyle);

            // Zero tolerance keeps both bounds exact and inclusive.
            const float TOLERANCE = 0f;

            // Checked in display units before conversion; a NaN entry yields null.
            if (data >= minValue - TOLERANCE &&
                data <= maxValue + TOLERANCE)
            {
                if (convertFromMeasurementUnit)
                {
                    // Value and bounds are converted together so they share units.
                    float inchesData = ConvertToExternal(data);
                    float minValueInches = ConvertToExternal(minValue);
                    float maxValueInches = ConvertToExternal(maxValue);

                    // The virtual factory lets a subclass return its own TimeDisplay type.
                    result = CreateNewTimeDisplay(inchesData, minValueInches, maxValueInches, this.measurementUnit);
                }
                else
                {
                    // Without conversion the bounds are passed on as they are, with no unit.
                    result = new TimeDisplay(data, minValue, maxValue);
                }
            }

            return result;
        }

        /// <summary>
        /// A factory method for creating the new TimeDisplay with specified data, minValue, maxValue and measurementUnit.
        /// </summary>
        /// <param name="dataValue">Value data.</param>
        /// <param name="dataMinValue">Minimum Value data.</param>
        /// <param name="dataMaxValue">Maximum Value data.</param>
        /// <param name="measurementUnit">The measurement unit.</param>
        /// <returns>A valid TimeDisplay object.</returns>
        protected virtual TimeDisplay CreateNewTimeDisplay(float dataValue, float dataMinValue, float dataMaxValue, TimeMeasurementUnit measurementUnit)
        {
            return new TimeDisplay(dataValue, dataMinValue, dataMaxValue, measurementUnit);
        }

    }
    #endregion Converter

    #region ArrayConverter

    /// <summary>
    /// This converter displays TimeDisplay[] properties of a custom type.
    /// </summary>
    public sealed class TimeDisplayArrayConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// Converts the given value object to the specified destination type.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            // Values that are not TimeDisplay sequences use the default expandable conversion.
            var array = value as IEnumerable<TimeDisplay>;

            if (array == null)
            {
                return base.ConvertTo(context, culture, value, destType);
            }

            // A single converter instance formats every element alike.
            var converter = new TimeDisplayConverter();

            // Each element is converted separately; an empty sequence gives an empty string.
            List<object> strings = (from dq in array
                                    select converter.ConvertTo(dq, destType)).ToList();

            // Elements are joined with ", ", so two items read "a, b".
            return string.Join(", ", strings);
        }
    }

    #endregion ArrayConverter
}
