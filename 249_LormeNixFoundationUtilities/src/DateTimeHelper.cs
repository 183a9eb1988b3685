using System;

namespace LormeNix.Foundation.Utilities
{
	/// <summary>
	/// Times as the entities stamp them.
	/// </summary>
	public static class DateTimeHelper
	{
		/// <summary>The current UTC time in ticks, as an entity's created time.</summary>
		public static long UtcNowInTicks
		{
			get { return DateTime.UtcNow.Ticks; }
		}
	}
}
