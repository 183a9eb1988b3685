using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// Allows Conversion Between Units.
    /// </summary>
    public abstract class UnitsConverterBase : TypeConverter
    {
        /// <summary>
        /// Creates a conversion message using the current unit system and the type of input value.
        /// </summary>
        /// <param name="newValue">The new value to assign.</param>
        public abstract string CreateConversionMessage(string newValue);

        /// <summary>
        /// Creates the new value type using the current unit system and the type of input value.
        /// </summary>
        /// <param name="newValue">The new value to assign.</param>
        /// <param name="context">An <see cref="TypeDescriptorContext"/> that provides a format context.</param>
        protected abstract object CreateNewType(ITypeDescriptorContext context, string newValue);

        /// <summary>
        /// Returns whether or not a conversion from a given <see cref="Type"/> to the implementing <see cref="TypeConverter"/> type is supported.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="t">A <see cref="Type"/> that represents the type you want to convert from.</param>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
        {
            if (t == typeof(string))
            {
                // Strings are the only extra source type; all others go to the base converter.
                return true;
            }

            return base.CanConvertFrom(context, t);
        }

        /// <summary>
        /// Performs conversion from one type to another.
        /// </summary>
        /// <remarks>
        /// If conversion fails while trying to create a measurement type from 
        /// a string expression, then <see cref="NotSupportedException"/> exception will be thrown.
        /// </remarks>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="info">The <see cref="CultureInfo"/> which holds information about a specific culture.</param>
        /// <param name="value">The object to be converted.</param>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo info, object value)
        {
            if (value is string)
            {
                object newVal = CreateNewType(context, (string)value);
                // A null result from CreateNewType means the text was rejected; the message is
                // built from the same text.
                if (newVal == null)
                {
                    throw new NotSupportedException(CreateConversionMessage((string)value));
                }

                return newVal;
            }
            return base.ConvertFrom(context, info, value);
        }

        /// <summary>
        /// Returns whether or not a conversion from the implementing <see cref="TypeConverter"/> to the specified <see cref="Type"/> is supported.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="destinationType">A <see cref="Type"/> that represents the type you want to convert to.</param>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(float))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Performs conversion from one type to another.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="culture">The <see cref="CultureInfo"/> which holds information about a specific culture.</param>
        /// <param name="value">The object to be converted.</param>
        /// <param name="destinationType">The <see cref="Type"/> to convert to.</param>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(float))
            {
                // Returns Value as stored, in the data unit, not InternalValue.
                DisplayPropertiesTypeBase res = value as DisplayPropertiesTypeBase;
                if (res != null)
                {
                    return res.Value;
                }
            }

            // Anything else, including float requests for other value types, is left to the base
            // TypeConverter.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Base type converter for all types that allow display content
    /// </summary>
    /// <typeparam name="TMeasurementUnit">The measurement unit type</typeparam>
    public abstract class UnitsConverterBase<TMeasurementUnit> : UnitsConverterBase, 
        ICalculatorValueConverter
        where TMeasurementUnit : struct, IComparable
    {
        /// <summary>
        /// The display style used to format the values.
        /// </summary>
        protected ExternalUnit<TMeasurementUnit> displayStyle;

        /// <summary>
        /// The measurement unit the data is held in.
        /// </summary>
        protected TMeasurementUnit measurementUnit;

        /// <summary>
        /// True if values should be converted from or to the measurement unit.
        /// </summary>
        protected bool convertFromMeasurementUnit;

        /// <summary>
        /// Creates a new measurement type using the current unit system and the type of input value.
        /// </summary>
        /// <param name="newValue">The new value to assign.</param>
        /// <param name="context">An <see cref="TypeDescriptorContext"/> that provides a format context.</param>
        protected abstract object CreateNewMeasurementType(ITypeDescriptorContext context, string newValue);

        /// <summary>
        /// Creates a conversion message using the current unit system and the type of input value.
        /// </summary>
        /// <param name="newValue">The new value to assign.</param>
        public override string CreateConversionMessage(string newValue)
        {
            // Relies on displayStyle, minValue and maxValue having been filled by
            // UpdateDisplayParameters; until then the bounds are float.MinValue and
            // float.MaxValue.
            float inches = MeasurementExpressionInterpreter<TMeasurementUnit>.InterpretStringExpression(newValue, displayStyle);
            // One bracketed format is applied to the value and both bounds so that all three read
            // alike.
            ExternalUnit<TMeasurementUnit> ret = new UnitFormatHint<TMeasurementUnit>
            {
                UnitDisplayFormat = DisplayFormat.ValueWithMeasurementUnitSymbol
            }.ApplyHints(displayStyle);

            string valueInIn = UnitsAPI.ConvertToExternal<TMeasurementUnit, float>(inches, ret);
            string minInIn = UnitsAPI.ConvertToExternal<TMeasurementUnit, float>(minValue, ret);
            string maxInIn = UnitsAPI.ConvertToExternal<TMeasurementUnit, float>(maxValue, ret);

            // Placeholders are filled in order: {0} the entered value, {1} the minimum, {2} the
            // maximum.
            return String.Format(Strings.Text(PropertyStrings.DisplayProps_OutOfRange), valueInIn, minInIn, maxInIn);
        }

        /// <summary>
        /// Performs conversion from one type to another.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="culture">The <see cref="CultureInfo"/> which holds information about a specific culture.</param>
        /// <param name="value">The object to be converted.</param>
        /// <param name="destType">The <see cref="Type"/> to convert to.</param>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(string) && value is DisplayPropertiesTypeBase<TMeasurementUnit>)
            {
                DisplayPropertiesTypeBase<TMeasurementUnit> measureTypeBase = (DisplayPropertiesTypeBase<TMeasurementUnit>)value;

                // The converter keeps display parameters from whichever value it saw last, so
                // every formatting call refreshes them from the value being formatted.
                UpdateDisplayParameters(measureTypeBase);

                return measureTypeBase.ConvertFromInternalToDisplay(measureTypeBase.InternalValue);
            }

            return base.ConvertTo(context, culture, value, destType);
        }

        /// <summary>
        /// Creates a new value type using the current unit system and the type of input value.
        /// </summary>
        /// <param name="newValue">The new value to assign.</param>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        protected override object CreateNewType(ITypeDescriptorContext context, string newValue)
        {
            // Parameters are looked up from the edited property whenever the context names one;
            // otherwise the cache from the last formatted or parsed property is used. With a
            // multi-selection the grid passes an array, and the first selected object supplies
            // the parameters.
            if (this.displayStyle == null || (context != null && context.Instance != null && context.PropertyDescriptor != null))
            {
                // Need to find out the values from the property display property instance
                // Get the object that has the details of the conversion.
                // We can get this from the context.
                object instance = context.Instance is Array && ((object[])context.Instance).Length > 0 ?
                                  ((object[])context.Instance)[0] : context.Instance;

                // Get the real display property.
                PropertyDescriptor pd = TypeDescriptor.GetProperties(instance).Find(context.PropertyDescriptor.Name, false);
                // The property is found again by name on the instance's own descriptors, so custom
                // type descriptors are honoured. A missing property leaves the cache empty.
                if (pd != null)
                {
                    // The property value must be a DisplayPropertiesTypeBase<TMeasurementUnit>;
                    // any other type makes the cast throw.
                    DisplayPropertiesTypeBase<TMeasurementUnit> measureTypeBase = (DisplayPropertiesTypeBase<TMeasurementUnit>)pd.GetValue(instance);

                    UpdateDisplayParameters(measureTypeBase);
                }
            }

            return CreateNewMeasurementType(context, newValue);
        }

        /// <summary>
        /// Updates the display parameters based on the current display properties
        /// </summary>
        /// <param name="property"></param>
        protected virtual void UpdateDisplayParameters(DisplayPropertiesTypeBase<TMeasurementUnit> property)
        {
            // Bounds are held in internal units because they come from InternalMinValue and
            // InternalMaxValue.
            minValue = property.InternalMinValue;
            maxValue = property.InternalMaxValue;
            this.measurementUnit = property.DataMeasurementUnit;
            this.convertFromMeasurementUnit = property.ConvertFromMeasurementUnit;

            this.displayStyle = property.DisplayStyle;
        }
        /// <summary>
        /// Converts the specified internal units to display system units
        /// </summary>
        /// <remarks>
        /// if <see cref="convertFromMeasurementUnit"/> is not true then returns
        /// original <paramref name="valueInInternalUnits"/>
        /// </remarks>
        /// <param name="valueInInternalUnits">Value in system internal units.</param>
        protected float ConvertToExternal(float valueInInternalUnits)
        {
            if (convertFromMeasurementUnit)
            {
                // Maps back to the data unit copied from the last property seen.
                return UnitsAPI.ConvertToExternal<TMeasurementUnit, float>(valueInInternalUnits, this.measurementUnit);
            }

            return valueInInternalUnits;
        }

        /// <summary>
        /// Indicates whether or not decimals are allowed for this at the moment
        /// </summary>
        /// <returns>Returns true by default as majority of measurements
        /// can have decimal values</returns>
        public virtual bool AreDecimalsAllowed()
        {
            return true;
        }

        /// <summary>
        /// Specifies the length of the string displayed in the 
        /// calculator UI form on which this property was tried to edit.
        /// </summary>
        public virtual int GetMaxCalculatorDigits()
        {
            return 6;
        }

        /// <summary>
        /// Returns whether this object supports a standard set of values that can be picked from a list using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that specifies the context.</param>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            DisplayPropertiesTypeBase<TMeasurementUnit> property = context.PropertyDescriptor.GetValue(context.Instance) as DisplayPropertiesTypeBase<TMeasurementUnit>;

            // Reads the value again on each call; Count() enumerates the whole sequence.
            return (property != null && property.StandardValues != null && (property.StandardValues.Count() > 0));
        }

        /// <summary>
        /// Returns a collection of standard values for the data type this type converter is designed for when provided with a format context.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that specifies the context.</param>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            DisplayPropertiesTypeBase<TMeasurementUnit> property = context.PropertyDescriptor.GetValue(context.Instance) as DisplayPropertiesTypeBase<TMeasurementUnit>;
            if (property != null)
            {
                // Copies the sequence, so the grid gets a snapshot that later changes to
                // StandardValues do not affect.
                return new StandardValuesCollection(new List<object>(property.StandardValues));
            }
            // Values of any other type get an empty list.
            return new StandardValuesCollection(new List<object>());
        }


        //-----------------------------
        /// <summary>
        /// The minimum value of this property.
        /// </summary>
        protected float minValue = float.MinValue;

        /// <summary>
        /// The maximum value of this property.
        /// </summary>
        protected float maxValue = float.MaxValue;
    }
}
