using System;

namespace LormeNix.Defaults
{

	/// <summary>
    /// Gives the overall status of the truss design.
	/// </summary>
	public enum SimpleDesignStatus
	{
		/// <summary>Status-Not Designed. Please choose Analyze option to perform truss design.</summary>
		NotDesigned = 0,
		/// <summary>Status-Failed. Modify truss to design.</summary>
		Failed = 1,
		/// <summary>Status-Designed with Warnings</summary>
		DesignedWithWarnings = 2,
		/// <summary>Status-Designed. You may apply seal and show certification information on truss drawing.</summary>
		Designed = 3,
		/// <summary>Status-Designed. You may apply seal and show certification information on truss drawing.</summary>
		[Obsolete]
		DetailOnly = 4,
		/// <summary>Status-Designed. You may apply seal and show certification information on truss drawing.</summary>
		NonStructural = DetailOnly,
		/// <summary>Status-Not Certified. Please choose Certify option to perform truss design.</summary>
		NonCertified = 5,
		/// <summary>No status: the model gives none for the item.</summary>
		None = 6,
		/// <summary>An item not used in the design (part 154 leaves it out of the sort); appended.</summary>
		Unused = 7,
		DesignedFailed,
		NotApplicable,
		Undesigned
	}
}
