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
		DEFAULT,
		// Part 168's names: where it means a value above, the same value; else a new one after them.
		delta = 18,
		ho = 19,
		line = 20,
		parallelpoint = 21,
		parallelpointsqueeze = 22,
		perpendicularpoint = 23,
		planesheaving = 24,
		plumboutline = 25,
		spacingtable = 26,
		specialcut = 27,
		specialcut_fixedlength = 28,
		squeeze = 29,
		squeeze_bearingcans = 30,
		squeeze_bottomchord = 31,
		vo = 32,
		// Part 189's names (the North American truss helper), each a new value after the ones above.
		LINETYPE_SIMPLE,
		LINETYPE_VRT_HORZ,
	}
}
