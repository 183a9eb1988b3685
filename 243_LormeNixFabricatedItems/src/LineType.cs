namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// How a member's line is drawn, or how it is placed from other lines (the line parameter's
	/// kind, numbered as the truss files store them; LINE_UNDEFINED is a parameter missing its
	/// first line).
	/// </summary>
	public enum LineType
	{
		LINE_UNDEFINED = -1,
		ORIGIN = 0,
		ABOVE,
		POINTSLOPED,
		POINTTOPOINT,
		TYPE_FIXED_BY_ANGLES,
		TYPE_DIVISION,
		VERTICAL,
		HORIZONTAL,
		TYPE_SCISSORS,
		TYPE_SQUARE,
		POINTTOPOINTPERP,
		TYPE_PARALLEL_TO,
		TYPE_SQUARE_CUT_FIXED_LENGTH,
		TYPE_SQUARE_CUT_POLYGON_FIT,
		TYPE_SQUARE_CUT_PERPENDICULAR,
		TYPE_POINT_TO_POINT,
		Solid,
		// Read by part 280's repair scab.
		DEFAULT
	}
}
