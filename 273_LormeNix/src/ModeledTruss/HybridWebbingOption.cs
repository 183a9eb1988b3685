using LormeNix.DisplayProperties;
using LormeNix.IntegrationInterfaces.Resources;

namespace LormeNix.ModeledTruss
{
	/// <summary>
	/// The values are spaced by 10 and the display names are localized. 0 is not a member, so a
	/// zeroed value is not None.
	/// </summary>
	public enum HybridWebbingOption
	{
		[LocDisplayName(IntegrationInterfacesString.HybridWebbingOption_None)]
		None = 10,
		[LocDisplayName(IntegrationInterfacesString.HybridWebbingOption_EndsOnly)]
		EndsOnly = 20,
		[LocDisplayName(IntegrationInterfacesString.HybridWebbingOption_EndsAndChase)]
		EndsAndChase = 30,
		// Part 168's names: where it means a value above, the same value; else a new one after them.
		UseSectionSetting = 31,
		AddSplitNodeAtDoubleVerticalLocation = 32,
		AddDiagonalToSplitDiagonalsAtDoubleVerticalLocation = 33,
		FirstDiagonalOnly = 34,
		NearestPanel = 35,
		SecondDiagonalOnly = 36,
		// Read by the truss display properties (part 318) under these names.
		Default,
	}
}
