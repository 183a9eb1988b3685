/*
 * Exposes an EWP's region, loading limits and end and intermediate reactions, with the same member
 * names as IInventoryEWP.
 */
namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for IEWP.
	/// </summary>
	public interface IEWP : IMaterial, IMaterialWeight
	{
		/// <summary>
		/// The alternate ID varies with the application category passed in.
		/// </summary>
		string GetAlternateID(MaterialApplicationCategory cat);


        /// <summary>
        /// A flags value, so one material can carry several regions at once.
        /// </summary>
        EWPRegion Region { get; }

        /// <summary>
        /// MaxLoading alone is settable here; the other loading values are read-only.
        /// </summary>
        float MaxLoading { get; set; }
        float AccessoryLoading { get; }
        /// <summary>
        /// Reaction values come in LSD and ASD pairs for long or short bearing.
        /// </summary>
        float IntermReacLongBearNoWebStiffLSD { get; }
        float IntermReacLongBearNoWebStiffASD { get; }

        float EndReacLongBearNoWebStiffLSD { get; }
        float EndReacLongBearNoWebStiffASD { get; }
        float EndReacShortBearNoWebStiffLSD { get; }
        float EndReacShortBearNoWebStiffASD { get; }
        float EndReactionShortBearing { get; }
        float EndReactionLongBearing { get; }


        /// <summary>
        /// Longest length of EWP material
        /// </summary>
        float MaxLength { get; }
	}
}
