using System;

namespace LormeNix.Defaults
{
	/// <summary>
	/// Summary description for AtticMeasureToEnum.
	/// </summary>
	[Serializable]
	public enum AtticMeasureToEnum
	{
		/// <summary>
		/// The values follow left to right, from 0 to 2.
		/// </summary>
		LeftEdge,
		Center,
		RightEdge,
		// Part 168's names: where it means a value above, the same value; else a new one after them.
		AtMidPointOfWalls = 3,
		AtOutsideFace = 4,
	}; 
}
