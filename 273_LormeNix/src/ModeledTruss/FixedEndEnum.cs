/*
 * The end, left or right, that a floor zone's fixed diagonal count is taken from; the values are
 * 10 and 20, and each has a localized display name.
 */
using LormeNix.DisplayProperties;
using LormeNix.IntegrationInterfaces.Resources;

namespace LormeNix.ModeledTruss
{
	public enum FixedEndEnum
	{
		[LocDisplayName(IntegrationInterfacesString.FloorZoneProps_FixedDiagonalCountEnd_Left)]
		Left = 10,
		[LocDisplayName(IntegrationInterfacesString.FloorZoneProps_FixedDiagonalCountEnd_Right)]
		Right = 20,
	}
}
