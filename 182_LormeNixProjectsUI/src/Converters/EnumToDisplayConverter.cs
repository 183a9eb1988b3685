/*
 * Shows an enum value as localized text from the resource named after its type and value, so
 * ComponentDataType.ComponentData reads "ComponentDataType_ComponentData". A null value gives
 * UnsetValue, while a null parameter, a non-enum value or a value not of the parameter's enum type
 * throw ArgumentException.
 */
using System;
using System.Globalization;
using System.Windows;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Projects.UI.Converters
{
	public class EnumToDisplayConverter : OneWayToTargetValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return !VerifyParameters(value, parameter) ? DependencyProperty.UnsetValue : GlobalResources.GetString(value.GetType().Name + "_" + value.ToString());
		}

		/// <summary>
		/// Derived converters may override these checks; reaching the end means the types matched,
		/// so it returns true.
		/// </summary>
		protected virtual bool VerifyParameters(object value, object parameter)
		{
			Type enumType = parameter as Type;
			if (value == null)
			{
				return false;
			}
			if (parameter == null)
			{
				throw new ArgumentException("Parameter can't be null, has to be an enum type");
			}
			Type currType = value.GetType();
			if (!currType.IsEnum)
			{
				throw new ArgumentException(string.Format("Value {0} has to be an enum", value));
			}
			if (!currType.Equals(enumType))
			{
				throw new ArgumentException(string.Format("Value {0} passed is not of the enum type {1}", value, enumType));
			}
			return currType == enumType;
		}
	}
}
