using System;

namespace LormeNix.Defaults
{
	/// <summary>
	/// Summary description for AtticFloorTrussOptionEnum.
	/// </summary>
	[Serializable]
	public enum AtticFloorTrussOptionEnum
	{
		/// <summary>
		/// FloorTrussWood has the value 0.
		/// </summary>
		FloorTrussWood,
		FloorTrussPosi
	}; 
}
