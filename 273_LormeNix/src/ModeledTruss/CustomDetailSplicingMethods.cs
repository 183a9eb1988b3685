/*
 * Orders of detail and splice steps for a custom detail; each value carries a LocDisplayName
 * attribute keyed to an integration interfaces string that gives its shown name.
 */
using LormeNix.DisplayProperties;
using LormeNix.IntegrationInterfaces.Resources;

namespace LormeNix.ModeledTruss
{
	public enum CustomDetailSplicingMethods
	{
		[LocDisplayName(IntegrationInterfacesString.CustomDetailSplicingMethods_DetailThenSplice)]
		DetailThenSplice,
		[LocDisplayName(IntegrationInterfacesString.CustomDetailSplicingMethods_SpliceThenDetail)]
		SpliceThenDetail,
		[LocDisplayName(IntegrationInterfacesString.CustomDetailSplicingMethods_FixedSplice)]
		FixedSplice
	}
}
