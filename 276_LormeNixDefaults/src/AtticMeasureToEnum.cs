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
		RightEdge
	}; 
}
