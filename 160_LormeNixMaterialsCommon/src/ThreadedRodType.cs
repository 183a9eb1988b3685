namespace LormeNix.Materials.Common
{
	/// <summary> Enumeration of threaded rod types.</summary>
	public enum ThreadedRodType:byte
	{
		/// <summary>
		/// Explicit byte values; None is the default.
		/// </summary>
		None = 0,
		/// <summary>Fully thread rod</summary>
		AllThread = 1,
		/// <summary>Partial thread rod</summary>
		PartialThread = 2
	}
}
