using System;
using LormeNix.DisplayProperties;

namespace LormeNix.Defaults
{

	/// <summary>
    /// Truss design status.
	/// </summary>
	[Flags]
	public enum DesignStatus
	{
		/// <summary>Status-Not Designed. Please choose Analyze option to perform truss design.</summary>
		[LocDisplayName(TrussInterfaces.Resources.Strings.NotDesignedValue)]
		NotDesigned = 1,
		/// <summary>Status-Failed. Modify truss to design.</summary>
		[LocDisplayName(TrussInterfaces.Resources.Strings.FailedValue)]
		Failed = 2,
		/// <summary>Status-Designed. You may apply seal and show certification information on truss drawing.</summary>
		[LocDisplayName(TrussInterfaces.Resources.Strings.DesignedValue)]
		Designed = 4,
		/// <summary>Status-Designed with Warnings</summary>
		[LocDisplayName(TrussInterfaces.Resources.Strings.WarningsValue)]
		Warnings = 8,
		/// <summary>Status-Designed. You may apply seal and show certification information on truss drawing.</summary>
		[LocDisplayName(TrussInterfaces.Resources.Strings.DesignWithWarningsValue)]
		DesignWithWarnings = Designed + Warnings,
		/// <summary>Status-Designed. You may apply seal and show certification information on truss drawing.</summary>
		[LocDisplayName(TrussInterfaces.Resources.Strings.DetailOnlyValue)]
		[Obsolete]
		DetailOnly = 16,
		/// <summary>Status-Designed. You may apply seal and show certification information on truss drawing.</summary>
		[LocDisplayName(TrussInterfaces.Resources.Strings.NonStructuralValue)]
		NonStructural = DetailOnly,
		/// <summary>Status-Not Certified. Please choose Certify option to perform truss design.</summary>
		[LocDisplayName(TrussInterfaces.Resources.Strings.NonCertifiedValue)]
		NonCertified = 32,
		/// <summary>Not Classified</summary>
		[LocDisplayName(TrussInterfaces.Resources.Strings.ValidationRequiredValue)]
		ValidationRequired = 64,
		/// <summary>Not Classified</summary>
		[LocDisplayName(TrussInterfaces.Resources.Strings.ConnectorDesignIndeterminateValue)]
		ConnectorDesignIndeterminate = 128,
		/// <summary>Not Classified</summary>
		[LocDisplayName(TrussInterfaces.Resources.Strings.DesignIndeterminateValue)]
		DesignIndeterminate = 256,
		// Part 204 (the wall design's groupings): passed, failed, blocked by an analysis failure,
		// and passed by design of experience (DOE).
		Blocked = 512,
		DOE = 1024,
		// Part 134 (the engineering review of a designed truss): designed with warnings or with
		// errors issued, and the reviewer's verdicts (rejected, locked, approved, satisfactory,
		// reviewed), which its review status is kept over.
		WarningsIssued = Warnings,
		ErrorsIssued = 2048,
		Rejected = 4096,
		Locked = 8192,
		Approved = 16384,
		Satisfactory = 32768,
		Reviewed = 65536
	}
}
