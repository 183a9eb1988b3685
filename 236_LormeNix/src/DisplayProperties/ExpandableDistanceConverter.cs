using System;
using System.ComponentModel;
using System.Globalization;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Foundation.Units;

namespace LormeNix.DisplayProperties
{
    using System.ComponentModel.Design;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    /// <summary>
    /// Implements a numeric and directional distance converter for Expandable properties.
    /// </summary>
    public class ExpandableDistanceConverter : ExpandableObjectConverter, ICalculatorValueConverter
    {
        #region Private Methods

        /// <summary>
        /// Gets the DirectionalDistance object that is the base for our converter.
        /// </summary>
        /// <param name="context">The <see cref="ITypeDescriptorContext"/>.</param>
        /// <returns>The DirectionalDistance base for this converter.</returns>
        private IExpandableDistance GetDirectionalDistance(ITypeDescriptorContext context)
        {
            // Null when the context does not resolve to a distance, which makes ConvertFrom throw.
            return DisplayTypeConverter.GetValueFromContext(context) as IExpandableDistance;
        }

        #endregion Private Methods

        #region Type Converter

        /// <summary>
        /// Returns whether this converter can handle string to object conversions.
        /// </summary>
        /// <param name="context">The context of the assignment.</param>
        /// <param name="t">The Type of the source object that may provide the source data for the conversion.</param>
        /// <returns>True if type conversion is allow, false otherwise.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
        {
            // Can always convert from a string representation.
            if (t == typeof(string))
            {
                return true;
            }

            return base.CanConvertFrom(context, t);
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <param name="context">The context of the value.</param>
        /// <param name="info">A CultureInfo. </param>
        /// <param name="value">The source value.</param>
        /// <returns>A new object which is the converted type.</returns>
        /// <exception cref="NotSupportedException">
        ///     Thrown with an error message indicating to what values the object can be converted.
        /// </exception>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo info, object value)
        {
            // The proper way is to override the ConvertFrom we are 
            // given an object and a context, the context contains 
            // a reference to our source object...
            if (value is string)
            {
                string setVal = (string)value;

                IExpandableDistance directionalVal = null;

                IExpandableDistance baseProps = this.GetDirectionalDistance(context);
               
                if (baseProps != null)
                {
                    // if I see 'varies' then I need to set the result to equal the base
                    if (String.Compare(setVal, "varies", true) == 0)
                    {
                        // Case-insensitive match on the literal "varies". Typing it keeps the
                        // current per-direction values by returning an unchanged copy.
                        directionalVal = baseProps.Copy();
                    }
                    else
                    {
                        // The text is read in the user's "Small" length unit and converted to
                        // internal units.
                        if (UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(setVal, this.DisplayStyle, out float newValue))
                        {
                            // Both ends are inclusive. With limits 0 and 120, both 0 and 120 are
                            // accepted and 120.5 is rejected.
                            if (newValue >= baseProps.MinValue && newValue <= baseProps.MaxValue)
                            {
                                directionalVal = baseProps.Copy(newValue);
                            }
                        }
                    }
                }

                if (directionalVal == null)
                {
                    // A null context, unparseable text and an out-of-range value all end here.
                    throw new NotSupportedException(CreateConversionMessage(baseProps, setVal));
                }

                return directionalVal;
            }

            return base.ConvertFrom(context, info, value);
        }

        /// <summary>
        /// Create our "out of range error".
        /// </summary>
        /// <param name="baseProps">The <see cref="DirectionalDistance"/> that is the base for this conversion.</param>
        /// <param name="newValue">The new value passed in to the converter.</param>
        /// <returns>A string of the error message to be used in an exception.</returns>
        private string CreateConversionMessage(IExpandableDistance baseProps, string newValue)
        {
            if (baseProps != null)
            {
                // get the info needed from the base...
                if (UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(newValue, this.DisplayStyle, out float result))
                {
                    string dispString = this.ConvertFromInternalToDisplay(result);
                    string minDispString = this.ConvertFromInternalToDisplay(baseProps.MinValue);
                    string maxDispString = this.ConvertFromInternalToDisplay(baseProps.MaxValue);

                    // Placeholders: {0} is the entered value, {1} the minimum and {2} the maximum,
                    // each in display units.
                    return string.Format(Strings.Text(PropertyStrings.DisplayProps_OutOfRange), dispString, minDispString, maxDispString);
                }
            }

            // The message is empty when there is no base object or the text does not parse.
            return string.Empty;
        }

        private ExternalUnit<LengthMeasurementUnit> DisplayStyle
        {
            get
            {
                // The same "Small" unit that DirectionalDistance uses, so parsing and display
                // agree. It is looked up on each call.
                return LormeNix.Settings.ApplicationDisplaySettings.DisplayUnits.GetExternalUnit<LengthMeasurementUnit>("Small");
            }
        }

        /// <summary>
        /// Convert a from inch to string.
        /// </summary>
        /// <param name="valueInSuiteUnits">The raw inch value.</param>
        /// <returns>The string representation of the value with calculated denominator.</returns>
        private string ConvertFromInternalToDisplay(float valueInSuiteUnits)
        {
            var hnt = new UnitFormatHint<LengthMeasurementUnit>()
            {
                UnitDisplayFormat = DisplayFormat.ValueWithMeasurementUnitSymbol
            };

            return UnitsAPI.ConvertToExternal(valueInSuiteUnits, this.DisplayStyle, hnt);
        }

        #endregion Type Converter

        #region ICalculatorValueConverter

        public bool AreDecimalsAllowed() => true;

        /// <summary>
        /// The calculator accepts at most 6 digits.
        /// </summary>
        public int GetMaxCalculatorDigits() => 6;

        #endregion ICalculatorValueConverter
    }
}
