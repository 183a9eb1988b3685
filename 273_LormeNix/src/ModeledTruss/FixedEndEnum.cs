using LormeNix.DisplayProperties;
using LormeNix.IntegrationInterfaces.Resources;

namespace LormeNix.ModeledTruss
{
	/// <summary>
	/// Left is 10 and Right is 20, so default(FixedEndEnum) is neither end.
	/// </summary>
	public enum FixedEndEnum
	{
		[LocDisplayName(IntegrationInterfacesString.FixedEndEnum_String0)]
		Left = 10,
		[LocDisplayName(IntegrationInterfacesString.FixedEndEnum_String1)]
		Right = 20
	}
}
