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
	}
}
