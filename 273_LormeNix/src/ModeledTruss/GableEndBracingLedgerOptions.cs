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
		[LocDisplayName(IntegrationInterfacesString.BracingLedgerOptions_None)]
		None,
		[LocDisplayName(IntegrationInterfacesString.BracingLedgerOptions_Other)]
		Other,
		[LocDisplayName(IntegrationInterfacesString.BracingLedgerOptions_Option1)]
		Option1,
		[LocDisplayName(IntegrationInterfacesString.BracingLedgerOptions_Option2)]
		Option2,
		[LocDisplayName(IntegrationInterfacesString.BracingLedgerOptions_Option3)]
		Option3,
		[LocDisplayName(IntegrationInterfacesString.BracingLedgerOptions_Option4)]
		Option4,
		// Read by the truss display properties (part 318) under these names.
		BraceBoth,
		InPlace,
		NoBraceUpper,
		Slider,
		TopChord,
		// The ledgers part 088's gable end bracing fabricator and label generator read: one ledger, one
		// on either side or both, or one at the bottom.
		Ledger,
		LedgerLeft,
		LedgerRight,
		LedgerBottom,
		LedgerLeftAndLedgerRight,
	}
}
