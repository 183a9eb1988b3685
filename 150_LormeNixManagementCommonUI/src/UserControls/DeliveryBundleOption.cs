/*
 * Three bundle options, with None as the default zero value.
 */
namespace LormeNix.Management.Common.UI.UserControls
{
	public enum DeliveryBundleOption
	{
		None,
		DeliveryGroup,
		BandingPack
	}
}
