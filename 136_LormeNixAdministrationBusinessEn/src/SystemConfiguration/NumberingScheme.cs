namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
	/// <summary>
	/// NumberingScheme
	/// </summary>
	public enum NumberingScheme
	{
		/// <summary>
		/// Create new Reference.
		/// </summary>
		CreateNewReference,

		/// <summary>
		/// Inherit the Scheme.
		/// </summary>
		InheritScheme,

		/// <summary>
		/// Keep Sequence Number only. 
		/// </summary>
		KeepSequenceNumberOnly,

		/// <summary>
		/// Change the ID character only. 
		/// </summary>
		ChangeIDCharOnly,

		// A plain sequence and a dated one, the numbering system business controller's (part 137) schemes that are no new reference; appended.
		Sequence,
		DateSequence,
		// The schemes the numbering screens (part 135) name that have none above, appended; then the name they read for one above.
		Blank,
		NewSequenceNumber,
		RefValueOnly,
		// A project quote's scheme: its reference is built from the numbering of the status that last created a new reference (the tract screens, part 182); appended.
		ProjectQuote,
	}
}
