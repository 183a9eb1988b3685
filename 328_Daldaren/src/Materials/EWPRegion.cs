/*
 * Bit flags for EWP regions; RegionA | RegionC combines to 5.
 */
using System;

namespace Daldaren.Materials
{
	[Flags]
	public enum EWPRegion
	{
		None		= 0,
		RegionA		= 1,
		RegionB		= 2,
		RegionC		= 4,
		RegionD		= 8,		
		RegionE		= 16,		
	}

}
