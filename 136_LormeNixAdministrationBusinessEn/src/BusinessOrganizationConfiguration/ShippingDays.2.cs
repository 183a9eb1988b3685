using System;

namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
	/// <summary>
	/// Shipping day required
	/// </summary>
	[FlagsAttribute]
	public enum ShippingDays
	{
		/// <summary>
		/// None.
		/// </summary>
		None = 0,
		/// <summary>
		/// Weekdays.
		/// </summary>
		Weekdays = Monday | Tuesday | Wednesday | Thursday | Friday,
		/// <summary>
		/// All days.
		/// </summary>
		All = Sunday | Monday | Tuesday | Wednesday | Thursday | Friday | Saturday,
		/// <summary>
		/// Sunday.
		/// </summary>
		Sunday = 0x01,
		/// <summary>
		/// Monday
		/// </summary>
		Monday = 0x01 << 1,
		/// <summary>
		/// Tuesday
		/// </summary>
		Tuesday = 0x01 << 2,
		/// <summary>
		/// Wednesday
		/// </summary>
		Wednesday = 0x01 << 3,
		/// <summary>
		/// Thursday
		/// </summary>
		Thursday = 0x01 << 4,
		/// <summary>
		/// Friday
		/// </summary>
		Friday = 0x01 << 5,
		/// <summary>
		/// Saturday
		/// </summary>
		Saturday = 0x01 << 6
	}
}
