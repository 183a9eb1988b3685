namespace LormeNix.Materials.Common
{
	/// <summary>Enumeration of rod coupler grades.
	/// Elements are hardcoded in schema so just define enum values to match.</summary>
	public enum RodCouplerGrades
	{
		/// <summary>
		/// Positional values with None 0 through GR8_HH 8; append only.
		/// </summary>
		None,
		A194_2H_HH,
		A563_A_H,
		A563_A_HH,
		A563_B_H,
		A563_DH_HH,
		GR2,
		GR5,
		GR8_HH
	}
}
