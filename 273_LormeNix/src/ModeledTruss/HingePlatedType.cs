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
		Offset
	}
}
