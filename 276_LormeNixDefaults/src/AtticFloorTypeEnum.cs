using System;

namespace LormeNix.Defaults
{
	/// <summary>
	/// Summary description for AtticFloorTypeEnum.
	/// </summary>
	[Serializable]
	public enum AtticFloorTypeEnum
	{
		/// <summary>
		/// The first member, TrussBotChordEnum, is 0.
		/// </summary>
		TrussBotChordEnum,
		StackedBotChordEnum,
		StackedBotChordNonStructEnum,
		FloorTrussEnum,
		DifferentMaterial,
		// Part 168's names: where it means a value above, the same value; else a new one after them.
		FloorTrussCord = 5,
		Seat = 6,
		Tie = 7,
	};
}
