using System;
using System.ComponentModel;
using LormeNix.Foundation.Units;

namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
    #region Converter

    /// <summary>
    /// This class customizes the display of an AreaLoad.
    /// </summary>
    public class AreaLoadConverter : UnitsConverterBase<PressureMeasurementUnit>
    {
        /// <summary>
        /// Creates the new AreaLoad object given the information contained in the specified new value.
        /// </summary>
        /// <param name="context">Context information of the type converter.</param>
        /// <param name="newValue">User entered display value (in current units).</param>
        /// <returns>The new AreaLoad object with the converted measurement unit.</returns>
        protected override object CreateNewMeasurementType(ITypeDescriptorContext context, string newValue)
        {
            // Stays null unless the interpreted value passes the range check, so a caller gets
            // null for any out-of-range entry.
            AreaLoad result = null;

            //Filter data from newValue string
            float data = MeasurementExpressionInterpreter<PressureMeasurementUnit>.InterpretStringExpression(newValue, displayStyle);

            // With zero tolerance the bounds are inclusive and exact: a value equal to minValue or
            // maxValue is accepted, anything beyond by the smallest float step is rejected.
            const float TOLERANCE = 0f;

            // The comparison is made in the current display units, before any conversion, so
            // minValue and maxValue must be in those same units here. A NaN from the interpreter
            // fails both comparisons and yields null.
            if (data >= minValue - TOLERANCE &&
                data <= maxValue + TOLERANCE)
            {
                // When set, the value and both bounds are converted together so the new object
                // keeps its range in the same units as its value.
                if (convertFromMeasurementUnit)
                {
                    float inchesData = ConvertToExternal(data);
                    float minValueInches = ConvertToExternal(minValue);
                    float maxValueInches = ConvertToExternal(maxValue);

                    // Goes through the virtual factory so a derived converter can supply its own
                    // AreaLoad subtype.
                    result = CreateNewAreaLoad(inchesData, minValueInches, maxValueInches, this.measurementUnit);
                }
                else
                {
                    // Without conversion the bounds are passed through unchanged and no
                    // measurement unit is attached.
                    result = new AreaLoad(data, minValue, maxValue);
                }
            }

            return result;
        }

        /// <summary>
        /// A factory method for creating the new AreaLoad with specified data, minValue, maxValue and measurementUnit.
        /// </summary>
        /// <param name="dataValue">Value data.</param>
        /// <param name="dataMinValue">Minimum Value data.</param>
        /// <param name="dataMaxValue">Maximum Value data.</param>
        /// <param name="measurementUnit">The measurement unit.</param>
        /// <returns>A valid AreaLoad object.</returns>
        protected virtual AreaLoad CreateNewAreaLoad(float dataValue, float dataMinValue, float dataMaxValue, PressureMeasurementUnit measurementUnit)
        {
            return new AreaLoad(dataValue, dataMinValue, dataMaxValue, measurementUnit);
        }

    }

    #endregion Converter
}
