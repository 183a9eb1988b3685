namespace LormeNix.Materials.Common
{
	/// <summary>Shape enumeration. Uses a byte because the database is TINYINT.</summary>
	public enum ShapeType : byte
	{
		/// <summary>
		/// The byte underlying type matches the TINYINT column; every value stays within 0 to 255.
		/// </summary>
		NotDefined = 0,
		Flat = 1,
		IShape = 2,
		Rectangular = 3,
		Strip = 4,
		Composite = 5,	
		CShape = 6,
		Fastener = 7,
		Insulation = 8,
		TShape = 9,
		Receptacle = 10,
		// The shapes the materials screens (part 067) name.
		DurationLength = 11,
		Slotted = 12,
		Arch = 13,
		Joist = 14,
		Truss = 15,
		// The shape of the user defined categories of generic materials (part 328's storage).
		Generic = 16
	}
}
