namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Identifies which direction names are taken into account.
	/// </summary>
	public enum DirectionDictionaryConsideration
	{
		/// <summary>
		/// Only the standard direction names.
		/// </summary>
		Standard,
		/// <summary>
		/// The standard and the alternative direction names.
		/// </summary>
		StandardAndAlternative,
		// Read by the North American building codes (part 226) under these names.
		None,
	}
}
