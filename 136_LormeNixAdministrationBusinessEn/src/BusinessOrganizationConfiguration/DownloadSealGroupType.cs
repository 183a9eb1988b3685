/*
 * Lists the ways a seal download can choose its seals, valued 0 to 9 in declared order; only the
 * first five carry a Description text.
 */
using System.ComponentModel;
using System.Resources;
using LormeNix.Administration.Resources;

namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
	/// <summary>
	/// Download seal group type.
	/// </summary>
	public enum DownloadSealGroupType
	{
		[Description("Download Most Recent Seals")]
		MostRecent,
		[Description("Download All Seals")]
		All,
		[Description("Selected Seal Sent Date")]
		SelectedSentDate,
		[Description("Selected Seal Tracking Number")]
		SelectedTrackingNumber,
		[Description("Selected Seal Reference Number")]
		SelectedReferenceNumber,
		/// <summary>
		/// From here on the values have no Description, so a lookup of that attribute finds none.
		/// </summary>
		AllSealed,
		AllUnsealed,
		SealedByDate,
		SealedByReferenceNumber,
		SealedByTrackingNumber
	}
}
