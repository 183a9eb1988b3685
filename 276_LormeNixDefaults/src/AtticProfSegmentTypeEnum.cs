using System;

namespace LormeNix.Defaults
{
	/// <summary>
	/// Summary description for AtticProfSegmentTypeEnum.
	/// </summary>
	[Serializable]
	public enum AtticProfSegmentTypeEnum
	{
		/// <summary>
		/// None is 0 and means no segment.
		/// </summary>
		None,
		CollarTie,
		LeftWall,
		RightWall,
		FloorTrussTopBottom,
		// Part 168's names: where it means a value above, the same value; else a new one after them.
		VertSegment = 5,
	}; 
}
