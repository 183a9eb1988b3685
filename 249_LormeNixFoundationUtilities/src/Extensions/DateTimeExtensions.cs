using System;

namespace LormeNix.Foundation.Utilities.Extensions
{
	/// <summary>
	/// Date and time helpers that the project models (part 155) call on the dates they store.
	/// </summary>
	public static class DateTimeExtensions
	{
		/// <summary>The same clock time, marked as UTC (not converted).</summary>
		public static DateTime SetKindUtc(this DateTime value)
		{
			return DateTime.SpecifyKind(value, DateTimeKind.Utc);
		}

		/// <summary>The start of the interval of the given length (in ticks) that holds the time.</summary>
		public static DateTime RoundToStart(this DateTime value, long intervalTicks)
		{
			return new DateTime(value.Ticks - value.Ticks % intervalTicks, value.Kind);
		}
	}
}
