using LormeNix.DisplayProperties;
using LormeNix.IntegrationInterfaces.Resources;

namespace LormeNix.ModeledTruss
{
	/// <summary>
	/// Each plate type has its own localized display name.
	/// </summary>
	public enum HingeSplicePlateType
	{
		[LocDisplayName(IntegrationInterfacesString.HingeSplicePlateType_MTH18D)]
		MTH18D,
		[LocDisplayName(IntegrationInterfacesString.HingeSplicePlateType_SMH18D)]
		SMH18D,
		// Part 168's names: where it means a value above, the same value; else a new one after them.
		SameTiming = 2,
	}
}
