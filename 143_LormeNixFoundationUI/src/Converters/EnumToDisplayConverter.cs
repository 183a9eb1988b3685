using System;
using System.Globalization;
using System.Windows.Data;
using LormeNix.Foundation.ResourceManagement;

namespace LormeNix.Foundation.UI.Converters
{
	/// <summary>
	/// Display text of an enum value: the global resource keyed "&lt;EnumTypeName&gt;_&lt;MemberName&gt;",
	/// or the key itself when no resource holds it. As a value converter it turns an enum value into
	/// that text and passes any other value through.
	/// </summary>
	public partial class EnumToDisplayConverter : IValueConverter
	{
		public static string ToDisplayString(Enum value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			return GlobalResources.GetString(value.GetType().Name + "_" + value);
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var enumValue = value as Enum;
			return enumValue == null ? value : ToDisplayString(enumValue);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
