using LormeNix.DisplayProperties;
using LormeNix.IntegrationInterfaces.Resources;

namespace LormeNix.ModeledTruss
{
	/// <summary>
	/// Declaration order sets the values: None is 0, Other is 1, and Option1 to Option4 are 2 to 5.
	/// The number in an option's name is therefore not its value, and Other uses the String5
	/// resource.
	/// </summary>
	public enum GableEndBracingLedgerOptions
	{
		[LocDisplayName(IntegrationInterfacesString.GableEndBracingLedgerOptions_String0)]
		None,
		[LocDisplayName(IntegrationInterfacesString.GableEndBracingLedgerOptions_String5)]
		Other,
		[LocDisplayName(IntegrationInterfacesString.GableEndBracingLedgerOptions_String1)]
		Option1,
		[LocDisplayName(IntegrationInterfacesString.GableEndBracingLedgerOptions_String2)]
		Option2,
		[LocDisplayName(IntegrationInterfacesString.GableEndBracingLedgerOptions_String3)]
		Option3,
		[LocDisplayName(IntegrationInterfacesString.GableEndBracingLedgerOptions_String4)]
		Option4
	}
}
