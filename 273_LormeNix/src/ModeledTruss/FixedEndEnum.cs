using LormeNix.DisplayProperties;
using LormeNix.IntegrationInterfaces.Resources;

namespace LormeNix.ModeledTruss
{
	/// <summary>
	/// Left is 10 and Right is 20, so default(FixedEndEnum) is neither end.
	/// </summary>
	public enum FixedEndEnum
	{
		[LocDisplayName(IntegrationInterfacesString.FloorZoneProps_FixedDiagonalCountEnd_Left)]
		Left = 10,
		[LocDisplayName(IntegrationInterfacesString.FloorZoneProps_FixedDiagonalCountEnd_Right)]
		Right = 20,
		// Part 168's names: where it means a value above, the same value; else a new one after them.
		LeftEnd = Left,
		RightEnd = Right,
		UseLeftSide = Left,
		UseRightSide = Right,
	}
}
