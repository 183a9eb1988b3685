/*
 * Converts numeric property values to and from text for property grids, using the unit group named
 * by the property's UnitAttribute. The public ConvertTo and ConvertFrom overrides read that
 * attribute and pass its UnitName to protected helpers of the same name. Those helpers look the
 * group up in UnitContainer.Instance, then format a value in the group's current unit or parse
 * text into the base unit. A null result from a helper usually means the group or type was not
 * handled, and the override then falls back to the base TypeConverter. CanConvertFrom and
 * CanConvertTo accept strings only when the attribute is present.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace LanteNor.Units
{
    /// <summary>
    /// Representa la clase que convierte los valores para presentarlos en las grillas
    /// </summary>
    public class UnitConverter : TypeConverter
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the UnitConverter class.
        /// </summary>
        public UnitConverter() 
        {
            // While this stays null, null values show as an empty string, and no special null text
            // is matched when parsing.
            DefaultNullRepresentation = null;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the default representations that is used in grid when value is null
        /// </summary>
        public string DefaultNullRepresentation { get; set; }
        #endregion

        #region Members
        /// <summary>
        /// Returning false means grids offer no drop-down list of standard values for these
        /// properties.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
           return false;
        }
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // context.PropertyDescriptor is read directly, so these checks need a context bound to
            // a property.
            if (sourceType == typeof(String) && context.PropertyDescriptor.Attributes[typeof(UnitAttribute)] != null)
            {
                return true;
            }
            else
            {
                return base.CanConvertFrom(context, sourceType);
            }
        }
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(String) && context.PropertyDescriptor.Attributes[typeof(UnitAttribute)] != null)
            {
                return true;
            }
            else
            {
                return base.CanConvertTo(context, destinationType);
            }
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            UnitAttribute ua = context.PropertyDescriptor.Attributes[typeof (UnitAttribute)] as UnitAttribute ;
            // The helper returns null when the group is unknown, the target is not string, or the
            // value's type is not handled; any of these sends the call to the base converter.
            object res = this.ConvertTo(ua.UnitName, value, destinationType);
            if (res == null)
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
            else 
            {
                return res;
            }
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            UnitAttribute ua = context.PropertyDescriptor.Attributes[typeof(UnitAttribute)] as UnitAttribute;
            object res = this.ConvertFrom(ua.UnitName, value, context.PropertyDescriptor.PropertyType);
            // A null from the helper is kept when the value is a string and its group exists. That
            // is how blank text, or text equal to DefaultNullRepresentation, clears a nullable
            // property instead of reaching the base converter.
            if (res == null && !(value is string && UnitContainer.Instance.GetUnitGroup(ua.UnitName) != null))
            {
                return base.ConvertFrom(context, culture, value);
            }
            else 
            {
                return res;
            }
        }
        #endregion
        #region Protected Methods
        protected object ConvertTo(string unitName, object value, Type destinationType)
        {
            UnitCollection currentUnitGroup =  UnitContainer.Instance.GetUnitGroup(unitName) ;            
            if (currentUnitGroup == null)
            {
                return null;
            }
            // Only string output is produced; any other destination type falls through to null.
            if (destinationType == typeof(String))
            {
                
                
                if (value == null)
                {
                    if (DefaultNullRepresentation != null)
                    {
                        return DefaultNullRepresentation;
                    }
                    return ""; // default
                }
                else if (value.GetType() == typeof(float))
                {
                    float f = (float)value;
                    return currentUnitGroup.FormatInCurrentUnit(f);
                }
                else if (value.GetType() == typeof(double))
                {
                    double d = (double)value;
                    return currentUnitGroup.FormatInCurrentUnit(d);
                }
                else if (value.GetType() == typeof(double?))
                {
                    double d = ((double?)value).Value;
                    return currentUnitGroup.FormatInCurrentUnit(d);
                }
                else if (value.GetType() == typeof(float?))
                {
                    double d = ((float?)value).Value;
                    return currentUnitGroup.FormatInCurrentUnit(d);
                }
               
            }
           
            return null;
        }
        protected object ConvertFrom(string unitName, object value, Type destType)
        {
            UnitCollection currentUnitGroup = UnitContainer.Instance.GetUnitGroup(unitName);
            if (currentUnitGroup == null)
            {
                return null;
            }
            
            // Input that is not a string returns null, so the public override can hand it to the
            // base converter.
            if (value.GetType() == typeof(string))
            {
                string strValue = (string)value;
                double d = 0;
                // Blank text, or text equal to DefaultNullRepresentation, maps to null only for
                // float? and double? targets; for float or double it goes on to parsing.
                if ((destType == typeof(float?)) || (destType == typeof(double?)))
                {
                    if (string.IsNullOrEmpty(strValue.Trim()) || (strValue.CompareTo(DefaultNullRepresentation) == 0))
                    {
                        return null;
                    }
                }

                // The parsed base-unit number is cast to the property's type; any other destType,
                // double included, gets the plain double.
                if (currentUnitGroup.ParseStringInBaseUnit(strValue, out d))
                {
                    if (destType == typeof(float))
                    {
                        return (float)d;
                    }
                    else if (destType == typeof(float?))
                    {
                        return (float?)d;
                    }
                    else if (destType == typeof(double?))
                    {
                        return (double?)d;
                    }                    
                    else 
                    {
                        return d;
                    }
                }
                else
                {
                    // Text that cannot be parsed throws here rather than returning null, so it
                    // never reaches the base converter.
                    throw new FormatException("Invalid format");
                }
            }           
            return null;
        }
        #endregion
    }
}
