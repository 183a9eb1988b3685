using LormeNix.DisplayProperties;
using LormeNix.IntegrationInterfaces.Resources;

namespace LormeNix.ModeledTruss
{
	/// <summary>
	/// The order of detailing and splicing. Each display name comes from a localized resource
	/// through LocDisplayName.
	/// </summary>
	public enum CustomDetailSplicingMethods
	{
		[LocDisplayName(IntegrationInterfacesString.CustomDetailSplicingMethods_String4)]
		DetailThenSplice,
		[LocDisplayName(IntegrationInterfacesString.CustomDetailSplicingMethods_String5)]
		SpliceThenDetail,
		[LocDisplayName(IntegrationInterfacesString.CustomDetailSplicingMethods_String6)]
		FixedSplice
	}
}
