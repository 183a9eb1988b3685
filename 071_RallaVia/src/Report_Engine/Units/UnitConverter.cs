/*
 * Converts between numbers and text for properties that carry a UnitAttribute, so a TypeDescriptor
 * consumer such as a property grid can show and edit values in a group's current unit. The
 * attribute's UnitName selects a group from UnitContainer.Instance. The public overrides read that
 * attribute from context.PropertyDescriptor, so they need a context with a property descriptor.
 * They hand the work to the protected ConvertTo and ConvertFrom helpers and fall back to the base
 * TypeConverter when a helper returns null.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace RallaVia.Report_Engine.Units
{
	public class UnitConverter : TypeConverter
	{
        public UnitConverter()
		{
			DefaultNullRepresentation = null;
		}

		/// <summary>
		/// Gets or sets the default null representation.
		/// </summary>
		/// <value>The default null representation.</value>
		public string DefaultNullRepresentation { get; set; }

			/// <summary>
		/// Returns whether this converter can provide standard value.
		/// </summary>
		/// <param name="context">Context.</param>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return false;
		}


		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string)) // accept this type for conversion
			{
				// String is accepted only for properties marked with UnitAttribute; any other case
				// goes to the base rules.
				if ((context.PropertyDescriptor.Attributes[typeof(UnitAttribute)] as UnitAttribute) != null)
					return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{			
			if (destinationType == typeof(string)) // accept this type for conversion
			{
				if ((context.PropertyDescriptor.Attributes[typeof(UnitAttribute)] as UnitAttribute) != null)
					return true;
			}

			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{	
			UnitAttribute att = context.PropertyDescriptor.Attributes[typeof(UnitAttribute)] as UnitAttribute;
			// A null result means the group is unknown or the value type is not float, double or
			// one of their nullables, so the base converter takes over.
			object convertToResult = ConvertTo(att.UnitName, value,destinationType);
			if (convertToResult == null)
			{
				return base.ConvertTo(context, culture, value, destinationType);
			}

			return convertToResult;
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{			
			UnitAttribute att = context.PropertyDescriptor.Attributes[typeof(UnitAttribute)] as UnitAttribute;
			object convertFromResult = ConvertFrom(att.UnitName, value,context.PropertyDescriptor.PropertyType);			
			// Null from the helper is a real answer when the value is a string and the group
			// exists, because it stands for a blank nullable entry; the base converter is used
			// only in the other cases.
			if (convertFromResult == null && !(value is string && UnitContainer.Instance.GetUnitGroup(att.UnitName) != null))
			{
				return base.ConvertFrom(context, culture, value);
			}

			return convertFromResult;
		}

		/// <summary>
		/// Convert double to string.
		/// </summary>
		/// <param name="unitName">The name of the unit.</param>
		/// <param name="value">Value to convert</param>
		/// <param name="destinationType">Destination type as string</param>
		/// <returns>Return the formated string or null.</returns>
		protected object ConvertTo(string unitName, object value, Type destinationType)
		{	
			UnitCollection unitCollection = UnitContainer.Instance.GetUnitGroup(unitName);			
			if (unitCollection == null)
			{	
				return null;
			}

			if (destinationType == typeof(string))
			{
				// A null value prints as DefaultNullRepresentation, or as an empty string while
				// that property is null, as the constructor leaves it.
				if (value == null)
				{
					if (DefaultNullRepresentation != null)
						return DefaultNullRepresentation;
					else
						return String.Empty;
				}

				if (value.GetType() == typeof(float))
				{
					float internalValueFloat = (float)value;
					return unitCollection.FormatInCurrentUnit(internalValueFloat, false);									
				}

				if (value.GetType() == typeof(double))
				{
					double internalValueDb = (double)value;
					return unitCollection.FormatInCurrentUnit(internalValueDb, false);					
				}

				if (value.GetType() == typeof(double?))
				{
					double internalValueDb = ((double?)value).Value;
					return unitCollection.FormatInCurrentUnit(internalValueDb, false);
				}

				if (value.GetType() == typeof(float?))
				{
					double internalValueDb = ((float?) value).Value;
					return unitCollection.FormatInCurrentUnit(internalValueDb, false);

				}
				
			}
			return null;
		}

		/// <summary>
		/// Convert string to double.
		/// </summary>
		/// <param name="unitName">The name of the unit.</param>
		/// <param name="value">string to convert.</param>
		/// <returns></returns>
		protected object ConvertFrom(string unitName, object value, Type destType)
		{	
			UnitCollection unitCollection = UnitContainer.Instance.GetUnitGroup(unitName);
			if (unitCollection == null)
			{				
				return null;
			}

			if (value.GetType() == typeof (string))
			{
				string strValue = (string) value;
				double doubleValue = 0;

				if (destType == typeof (float?) || destType == typeof (double?))
				{
					// Only nullable targets may become null. String.CompareTo(null) returns a
					// positive number, so while DefaultNullRepresentation is null only empty or
					// whitespace text maps to null.
					if (String.IsNullOrEmpty(strValue.Trim()) || strValue.CompareTo(DefaultNullRepresentation) == 0)
					{
						return null;
					}
				}


				// Text the group cannot parse throws FormatException instead of returning null;
				// float and float? targets get the parsed double narrowed to float, and every
				// other target gets the double itself.
				if (unitCollection.ParseStringInBaseUnit(strValue, out doubleValue))
				{
					if (destType == typeof (float))
					{
						return (float)doubleValue;
					}

					if (destType == typeof (float?))
					{
						return (float)doubleValue;
					}

					if (destType == typeof (double?))
					{
						return doubleValue;
					}


					return doubleValue;
				}
				throw new FormatException("Invalid format");
			}
			// A non-string value returns null, which sends the public ConvertFrom on to the base
			// converter.
			return null;
		}

	}
}
