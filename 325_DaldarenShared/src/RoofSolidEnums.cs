namespace Daldaren.Shared
{
	/// <summary>
	/// The edge of a member's section that its placement line follows.
	/// </summary>
	public enum BasicEdge
	{
		Top,
		BOTTOM,
		Left,
		Right,
		Center
	}

	/// <summary>
	/// When connectors are generated for a member: always, never, automatically, or everywhere but
	/// on a roof plane.
	/// </summary>
	public enum ConnectorActivity
	{
		Automatic,
		AlwaysOn,
		AlwaysOff,
		Never,
		NotRoofPlane
	}

	/// <summary>
	/// The maker whose fasteners a member's connections prefer.
	/// </summary>
	public enum FastenerManufacturer
	{
		LormeNix,
		DordatixCascade,
		Grip_Rite,
		Agro,
		Elco,
		PechMan
	}

	/// <summary>
	/// Whether a member is designed, left out of design, or grounded (bears on the ground).
	/// </summary>
	public enum DesignableEntityStatus
	{
		Design,
		NonDesign,
		Grounded
	}

	/// <summary>
	/// The kind of fascia on a roof edge and how its end is cut (vertical to the fascia's top or
	/// bottom, or at the extended edge of the roof).
	/// </summary>
	public enum FasciaType
	{
		Structural,
		Verticaltofasciatop,
		Verticaltofasciabottom,
		VerticalatExtendededgeofroof,
		// Part 024: fascias that are not snapped to each other.
		Outlooker,
		SoffitLineal,
		// Part 313: a plane's gable fascia and its auto structural fascia.
		Gable,
		AutoStructuralFascia,
		// Part 088: an outlooker set's lean fascia.
		Lean
	}

	/// <summary>
	/// How a fascia sits on the roof edge.
	/// </summary>
	public enum FasciaJustification
	{
		Normal,
		// Part 024: the fascia body on the right of its reference line.
		Right,
		// Part 313: a plane's fascia with no justification given (its vertical offset applies).
		None,
		// Part 004: an outlooker set's eave fascia on the inner rake fascia line.
		INNER,
		// Part 088: a framing template's fascia inside or outside its reference line.
		Inside,
		Outside,
		// Part 088: an outlooker set's rake fascias trimmed on the right of their line.
		RightTrim
	}
}
