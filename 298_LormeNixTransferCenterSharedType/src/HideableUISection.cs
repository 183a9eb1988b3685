/*
 * Numbering starts at 1, so 0 names no section; Sync is 8.
 */
namespace LormeNix.TransferCenter.SharedTypes
{
	public enum HideableUISection : uint
	{
		Notes = 1,
		DeliveryOptions,
		SealOptions,
		CoverLetterInformation,
		AdditionalDeliveryAddresses,
		General,
		PhaseList,
		Sync
	}
}
