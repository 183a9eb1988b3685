/*
 * Type converter that moves values between their internal form and strings or numbers expressed in
 * an external unit. The unit comes from an ExternalUnitAttribute on the property when one is
 * found, and otherwise from the unit given at construction. The actual parsing, formatting and
 * numeric conversion are delegated to the converter that UnitsAPI.Instance returns for the unit's
 * measurement type. When no unit is available or the input is null, the base TypeConverter
 * behaviour applies.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

using LormeNix.Foundation.Utilities;

namespace LormeNix.Foundation.Units
{
	public class UnitToDisplayTypeConverter : TypeConverter
	{
		private readonly IExternalUnit _defaultExternalUnit;

		public UnitToDisplayTypeConverter()
		{

		}

		public UnitToDisplayTypeConverter(IExternalUnit externalUnit)
		{
			this._defaultExternalUnit = externalUnit;
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// IsPrimitive covers bool, char and the built-in numeric types but not decimal, which
			// is why decimal is tested separately.
			if ((sourceType != null) && (sourceType.IsPrimitive || sourceType == typeof(string) || sourceType == typeof(decimal)))
			{
				return true;
			}

			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if ((destinationType != null) && (destinationType.IsPrimitive || destinationType == typeof(string) || destinationType == typeof(decimal)))
			{
				return true;
			}

			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value != null)
			{
				IExternalUnit externalUnit = GetExternalUnit(context);
				if (externalUnit != null)
				{
					IUnitConverter converter = UnitsAPI.Instance.GetConverter(externalUnit.MeasurementType);
					object convertedValue = null;

					if (value is string)
					{
						string s = (string)value;
						// An empty string is parsed as zero in the external unit, so clearing a
						// field stores 0 instead of failing.
						if (s == string.Empty)
						{
							s = "0";
						}

						if (!converter.ConvertToInternal(s, externalUnit, out convertedValue))
						{
							throw new NotSupportedException(@"The value '" + (value != null ? value.ToString() : null) + @"' cannot be parsed.");
						}
					}
					else if (value.GetType().IsPrimitive || value is decimal)
					{
						convertedValue = converter.ConvertToInternal(value, externalUnit.MeasurementUnit);
					}

					// A value that is not a string, primitive or decimal leaves convertedValue
					// null, and the input is then returned unchanged.
					if (convertedValue != null)
					{
						if (context != null && context.PropertyDescriptor != null)
						{
							// Convert.ChangeType coerces the result to the property's declared
							// type, for example a double result into an int property.
							value = Convert.ChangeType(convertedValue, context.PropertyDescriptor.PropertyType);
						}
						else
						{
							value = convertedValue;
						}
					}

					return value;
				}
			}

			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value != null && destinationType != null)
			{
				IExternalUnit externalUnit = GetExternalUnit(context);
				if (externalUnit != null)
				{
					IUnitConverter converter = UnitsAPI.Instance.GetConverter(externalUnit.MeasurementType);

					if (destinationType == typeof(string))
					{
						// A string destination receives the value formatted for the external unit.
						// Numeric destinations receive the value in the unit's MeasurementUnit,
						// coerced to the requested type.
						return converter.ConvertToExternal(value, externalUnit);
					}
					else if (destinationType.IsPrimitive || destinationType == typeof(decimal))
					{
						return Convert.ChangeType(converter.ConvertToExternal(value, externalUnit.MeasurementUnit), destinationType);
					}
				}
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// The attribute on the property wins over the constructor's unit, which is null when the
		/// parameterless constructor was used.
		/// </summary>
		private IExternalUnit GetExternalUnit(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				PropertyDescriptor propertyDescriptor = DisplayTypeHelper.GetPropertyDescriptor(context);
				if (propertyDescriptor != null)
				{
					ExternalUnitAttribute externalUnitAttribute = propertyDescriptor.Attributes.OfType<ExternalUnitAttribute>().FirstOrDefault();
					if (externalUnitAttribute != null)
					{
						return externalUnitAttribute.ExternalUnit;
					}
				}
			}

			return _defaultExternalUnit;
		}
	}
}
