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
		DifferentMaterial
	};
}
