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
		FloorTrussTopBottom
	}; 
}
