namespace LormeNix.Materials.Common
{
	/// <summary>Enumeration of odd size treatment types.
	/// Elements are hardcoded in schema so just define enum values to match.</summary>

	public enum OddSizeTreatmentType
	{
		/// <summary>
		/// Positional values, with None 0, LOSP 1 and ACQ 2.
		/// </summary>
		None,

		/// <summary>
		/// Copper Naphthenate.
		/// </summary>
		LOSP,

		/// <summary>
		/// Alkaline-Copper-Quat.
		/// </summary>
		ACQ,

		/// <summary>Rebuilt from a legacy odd-size id (part 079): turned as the design needs.</summary>
		RotateAsRequired
	}
}
