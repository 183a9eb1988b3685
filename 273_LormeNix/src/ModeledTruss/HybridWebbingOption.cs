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
		EndsAndChase = 30
	}
}
