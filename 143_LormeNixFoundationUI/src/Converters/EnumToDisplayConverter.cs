using System;
using LormeNix.Foundation.ResourceManagement;

namespace LormeNix.Foundation.UI.Converters
{
	/// <summary>
	/// Display text of an enum value: the global resource keyed "&lt;EnumTypeName&gt;_&lt;MemberName&gt;",
	/// or the key itself when no resource holds it.
	/// </summary>
	public static class EnumToDisplayConverter
	{
		public static string ToDisplayString(this Enum value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			return GlobalResources.GetString(value.GetType().Name + "_" + value);
		}
	}
}
