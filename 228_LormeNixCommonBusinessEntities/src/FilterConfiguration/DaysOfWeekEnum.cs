/*
 * Single-bit day values combine; Monday | Friday is 2 + 32 = 34.
 */
using System;

namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
	[Flags]
	public enum DaysOfWeekEnum
	{
		None = 0,
		Sunday = 1,
		Monday = 2,
		Tuesday = 4,
		Wednesday = 8,
		Thursday = 16,
		Friday = 32,
		Saturday = 64
	}
}
