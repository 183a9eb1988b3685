using System;

namespace LormeNix.Foundation.UI.Converters
{
	public partial class EnumToDisplayConverter
	{
		/// <summary>
		/// The display text of a value of an enum type, as a member of that type (a number or name is
		/// converted to the member first).
		/// </summary>
		public static string ToDisplayString(Type enumType, object value)
		{
			if (enumType == null)
			{
				throw new ArgumentNullException(nameof(enumType));
			}

			var member = value as Enum;
			if (member == null || member.GetType() != enumType)
			{
				member = (Enum)(value is string name ? Enum.Parse(enumType, name) : Enum.ToObject(enumType, value));
			}

			return ToDisplayString(member);
		}
	}
}
