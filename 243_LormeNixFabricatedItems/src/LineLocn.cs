namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// Where a member's line lies across its depth. Center, Top and Bottom are the positions of a
	/// member's three lines (as the truss files number them: centre 0, upper 1, lower 2, lip 3);
	/// after them the line locations that part 280's members report.
	/// </summary>
	public enum LineLocn
	{
		Center,
		Top,
		Bottom,
		Left = 4,
		Front,
		ScabOnBottom,
		PieceLocn,
		Outside,
		Inside,
		// Read by the truss analog (part 274): the member's net line.
		NET_LOCN,
		// Part 189's names (the North American truss helper), each a new value after the ones above.
		Right,
		Span,
		TOP_NODAL,
		// Part 215's repair scab entity names a scab's lines (those of the member it copies) so:
		// its top and bottom edges and its offset (reference) line, the centre line.
		TopLine = Top,
		BottomLine = Bottom,
		OffsetLine = Center,
	}
}
