using System;

namespace LormeNix.Foundation.UI.Converters
{
	/// <summary>
	/// The display text of an enum value (<see cref="EnumToDisplayConverter.ToDisplayString"/>) as
	/// an extension of the value.
	/// </summary>
	public static class EnumDisplayExtensions
	{
		public static string ToDisplayString(this Enum value)
		{
			return EnumToDisplayConverter.ToDisplayString(value);
		}

		/// <summary>The display text of the value in the culture given (the current culture where none is).</summary>
		public static string ToDisplayString(this Enum value, System.Globalization.CultureInfo culture)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			return LormeNix.Foundation.ResourceManagement.GlobalResources.GetString(value.GetType().Name + "_" + value, culture ?? System.Globalization.CultureInfo.CurrentCulture);
		}
	}
}
