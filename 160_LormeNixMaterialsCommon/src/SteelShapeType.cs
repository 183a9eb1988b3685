namespace LormeNix.Materials.Common
{
	/// <summary>Enumeration of steel shape types.
	/// Elements are hardcoded in schema so just define enum values to match.</summary>
	/// <remarks>I have inquired to the rationale for these codes. They were arbitrarily missing from the schema documentation.</remarks>
	public enum SteelShapeType
	{
		/// <summary>
		/// These are fixed codes listed out of numeric order. Each of 0 to 21 is used exactly once,
		/// so a new shape needs 22 or higher.
		/// </summary>
		WShape = 11,
		MShape = 14,
		HPShape = 13,
		SShape = 18,
		CShape = 0,
		MCShape = 15,
		LShape = 4,
		TwoLShape = 12,
		WTShape = 20,
		MTShape = 16,
		STShape = 19,
		PipeShape = 17,
		HSSShape = 3,
		UBShape = 9,
		UCShape = 10,
		PFCShape = 5,
		UAShape = 8,
		EAShape = 2,
		RHSShape = 6,
		SHSShape = 7,
		CHSShape = 1,
		TShape = 21
	}
}
