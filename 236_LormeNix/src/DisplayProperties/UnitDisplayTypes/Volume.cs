using System;
using System.ComponentModel;
using LormeNix.Foundation.Units;

namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
    #region Class

    /// <summary>
    ///  Volume
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(VolumeConverter))]
    public class Volume : DisplayPropertiesTypeBase<VolumeMeasurementUnit>
    {
        /// <summary>
        /// This type is used to represent a volume.
        /// </summary>
        /// <param name="value">Value of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum value of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum value of the measurement placed in type object.</param>
        public Volume(float value, float minValue, float maxValue)
            : base(value, minValue, maxValue)
        {
        }

        /// <summary>
        /// This type is used to represent a volume.
        /// </summary>
        /// <param name="value">Value of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum value of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum value of the measurement placed in type object.</param>
        /// <param name="dataUnits">Measurement unit.</param>
        public Volume(float value, float minValue, float maxValue, VolumeMeasurementUnit dataUnits)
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
                // Always "Medium"; Volume has no format option.
                return "Medium";
            }
        }
    }
    #endregion Class

    #region Converter
    /// <summary>
    /// This class customizes the display of Volume.
    /// </summary>
    public class VolumeConverter : UnitsConverterBase<VolumeMeasurementUnit>
    {
        /// <summary>
        /// Creates the new Volume given the information contained in the specified new value.
        /// </summary>
        /// <param name="context">Context information of the type converter.</param>
        /// <param name="newValue">User entered display value (in current units).</param>
        /// <returns>The new Volume with the converted measurement unit.</returns>
        protected override object CreateNewMeasurementType(ITypeDescriptorContext context, string newValue)
        {
            // Null is returned whenever the entered volume is out of range.
            Volume result = null;

            //Filter data from newValue string
            float data = MeasurementExpressionInterpreter<VolumeMeasurementUnit>.InterpretStringExpression(newValue, displayStyle);

            // Zero tolerance keeps both bounds exact and inclusive.
            const float TOLERANCE = 0f;

            // Compared in display units before conversion; a NaN entry yields null.
            if (data >= minValue - TOLERANCE &&
                data <= maxValue + TOLERANCE)
            {
                if (convertFromMeasurementUnit)
                {
                    // The bounds are converted with the value.
                    float inchesData = ConvertToExternal(data);
                    float minValueInches = ConvertToExternal(minValue);
                    float maxValueInches = ConvertToExternal(maxValue);

                    // The virtual factory lets a subclass supply a derived Volume.
                    result = CreateNewVolume(inchesData, minValueInches, maxValueInches, this.measurementUnit);
                }
                else
                {
                    result = new Volume(data, minValue, maxValue);
                }
            }

            return result;
        }

        /// <summary>
        /// A factory method for creating the new Volume with specified data, minValue, maxValue and measurementUnit.
        /// </summary>
        /// <param name="dataValue">Value data.</param>
        /// <param name="dataMinValue">Minimum Value data.</param>
        /// <param name="dataMaxValue">Maximum Value data.</param>
        /// <param name="measurementUnit">The measurement unit.</param>
        /// <returns>A valid Volume object.</returns>
        protected virtual Volume CreateNewVolume(float dataValue, float dataMinValue, float dataMaxValue, VolumeMeasurementUnit measurementUnit)
        {
            return new Volume(dataValue, dataMinValue, dataMaxValue, measurementUnit);
        }

    }
    #endregion Converter
}
