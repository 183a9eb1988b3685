using System;
using System.ComponentModel;
using System.Globalization;
using LormeNix.Foundation.Units;

namespace LormeNix.DisplayProperties.UnitDisplayTypes
{
    #region Class

    /// <summary>
    /// Density of type
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(DensityConverter))]
    public class Density : DisplayPropertiesTypeBase<DensityMeasurementUnit>
    {
        #region Properties

        /// <summary>
        /// Make a bigger Density
        /// </summary>
        bool big;

        #endregion Properties

        /// <summary>
        /// This type is used to represent a density.
        /// </summary>
        /// <param name="value">Density of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum Density of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum Density of the measurement placed in type object.</param>
        public Density(float value, float minValue, float maxValue)
            : base(value, minValue, maxValue)
        {
        }

        /// <summary>
        /// This type is used to represent a density.
        /// </summary>
        /// <param name="value">Density of the measurement placed in type object.</param>
        /// <param name="minValue">Minimum Density of the measurement placed in type object.</param>
        /// <param name="maxValue">Maximum Density of the measurement placed in type object.</param>
        /// <param name="dataUnits">Measurement unit.</param>
        public Density(float value, float minValue, float maxValue, DensityMeasurementUnit dataUnits)
            : base(value, minValue, maxValue, dataUnits)
        {
        }

        /// <summary>
        /// Get/set the Bigger Density.
        /// </summary>
        public bool UseBigDensityFormat
        {
            get { return big; }
            set { big = value; }
        }

        /// <summary>
        /// Get the External Unit Type.
        /// </summary>
        public override string ExternalUnitType
        {
            get
            {
                // False, which is the default, gives "Small"; true gives "Large".
                if (big)
                    return "Large";
                else
                    return "Small";
            }
        }
    }
    #endregion Class

    #region Converter
    /// <summary>
    /// Converter for Density.
    /// </summary>
    public class DensityConverter : UnitsConverterBase<DensityMeasurementUnit>
    {
        #region Data Members

        /// <summary>
        /// The Bigger Density flag.
        /// </summary>
        bool big;

        #endregion Data Members

        /// <summary>
        /// Creates the new Density object given the information contained in the specified new value.
        /// </summary>
        /// <param name="context">Context information of the type converter.</param>
        /// <param name="newValue">User entered display value (in current units).</param>
        /// <returns>The new Density object with the converted measurement unit.</returns>
        protected override object CreateNewMeasurementType(ITypeDescriptorContext context, string newValue)
        {
            // Stays null when out of range, and then no format flag is applied.
            Density result = null;

            // The edited Density keeps its own format; the last displayed one is only a fallback.
            bool useBig = big;
            if (context != null && context.Instance != null && context.PropertyDescriptor != null)
            {
                Density current = context.PropertyDescriptor.GetValue(context.Instance) as Density;
                if (current != null)
                    useBig = current.UseBigDensityFormat;
            }

            //Filter data from newValue string
            float data = MeasurementExpressionInterpreter<DensityMeasurementUnit>.InterpretStringExpression(newValue, displayStyle);

            // Zero tolerance: the bounds are exact and inclusive.
            const float TOLERANCE = 0f;

            // Checked in display units before conversion; NaN yields null.
            if (data >= minValue - TOLERANCE &&
                data <= maxValue + TOLERANCE)
            {
                if (convertFromMeasurementUnit)
                {
                    // The bounds are converted with the value so the stored range matches it.
                    float inchesDensity = ConvertToExternal(data);
                    float minValueInches = ConvertToExternal(minValue);
                    float maxValueInches = ConvertToExternal(maxValue);

                    result = CreateNewDensity(inchesDensity, minValueInches, maxValueInches, this.measurementUnit);
                    // Carries over the format of the edited Density, so an edit
                    // keeps the large or small format.
                    result.UseBigDensityFormat = useBig;
                }
                else
                {
                    result = new Density(data, minValue, maxValue);
                    // Set on this branch too, so the format survives whether or not conversion
                    // happens.
                    result.UseBigDensityFormat = useBig;
                }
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
            // Only a string conversion of a Density records its format flag on this converter
            // instance.
            if (destType == typeof(System.String) && value is Density)
            {
                // The stored flag is read by the next parse; it stays false until a Density has
                // been displayed through this instance.
                big = ((Density)value).UseBigDensityFormat;
            }

            return base.ConvertTo(context, culture, value, destType);
        }

        /// <summary>
        /// A factory method for creating the new Density with specified data, minValue, maxValue and measurementUnit.
        /// </summary>
        /// <param name="dataValue">Value Density.</param>
        /// <param name="dataMinValue">Minimum Density.</param>
        /// <param name="dataMaxValue">Maximum Density.</param>
        /// <param name="measurementUnit">The measurement unit.</param>
        /// <returns>A valid Density object.</returns>
        protected virtual Density CreateNewDensity(float dataValue, float dataMinValue, float dataMaxValue, DensityMeasurementUnit measurementUnit)
        {
            return new Density(dataValue, dataMinValue, dataMaxValue, measurementUnit);
        }

    }

    #endregion Converter
}
