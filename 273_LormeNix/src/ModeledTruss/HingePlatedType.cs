using LormeNix.DisplayProperties;
using LormeNix.IntegrationInterfaces.Resources;

namespace LormeNix.ModeledTruss
{
	/// <summary>
	/// Display names come from localized resources.
	/// </summary>
	public enum HingePlatedType
	{
		[LocDisplayName(IntegrationInterfacesString.HingePlatedType_Symmetric)]
		Symmetric,
		[LocDisplayName(IntegrationInterfacesString.HingePlatedType_Offset)]
		Offset,
		// Part 168's names: where it means a value above, the same value; else a new one after them.
		Folded = 2,
	}
}
