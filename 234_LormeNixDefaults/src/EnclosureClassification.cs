namespace LormeNix.Defaults
{
	/// <summary>
	/// Specifies the enclosure classification.
	/// </summary>
	public enum EnclosureClassification
	{
		/// <summary>Enclosed</summary>
		Enclosed = 0,
		/// <summary>Partially enclosed</summary>
		PartiallyEnclosed = 1,
		/// <summary>Open</summary>
		Open = 2,
		/// <summary>Partially open</summary>
		PartiallyOpen = 3
	}
}
