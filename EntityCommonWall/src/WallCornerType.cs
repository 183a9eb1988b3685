namespace Daldaren.Entity
{
	/// <summary>
	/// How a wall's end meets the wall at that end (part 204's corner framing and sheathing switch
	/// on it): no corner (a free end, collinear walls, a plain butt, a 45 degree corner, a mitre, a
	/// stepped end, framed edges), or an L corner named by which faces of the two walls (inside or
	/// outside) meet.
	/// </summary>
	public enum WallCornerType
	{
		None,
		Collinear,
		PlainCorner,
		Corner45,
		Miter,
		Stepped,
		FramedEdges,
		External,
		Internal,
		OutsideDuo,
		InsideDuo,
		InsideOutside,
		OutsideInside
	}
}
