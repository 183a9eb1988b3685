using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace LormeNix.Foundation.UI.Converters
{
	/// <summary>
	/// Shows an enum value, or none, as its display text (see <see cref="EnumToDisplayConverter"/>):
	/// null shows as null; a name or number needs the enum type as the converter parameter. Display
	/// text converts back to the member of the parameter's (or the target's) enum type that shows it.
	/// </summary>
	public class NullableEnumToDisplayConverter : IValueConverter
	{
		public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
			{
				return null;
			}

			if (value is Enum member)
			{
				return EnumToDisplayConverter.ToDisplayString(member);
			}

			var enumType = parameter as Type;
			return enumType != null && enumType.IsEnum ? EnumToDisplayConverter.ToDisplayString(enumType, value) : value.ToString();
		}

		public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var text = value as string;
			var enumType = parameter as Type ?? Nullable.GetUnderlyingType(targetType) ?? targetType;
			if (string.IsNullOrEmpty(text) || enumType == null || !enumType.IsEnum)
			{
				return null;
			}

			return Enum.GetValues(enumType).Cast<Enum>().FirstOrDefault(m => EnumToDisplayConverter.ToDisplayString(m) == text);
		}
	}
}
