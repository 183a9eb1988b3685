using System.Collections.Generic;
using LormeNix.Geometry;

namespace LormeNix.Pieces
{
	/// <summary>
	/// A dado cut in a chord: the truss design engine's add, edit and delete commands take and return it.
	/// </summary>
	public interface IDadoCut
	{
		/// <summary>
		/// The cut's outline on its member (suite units, relative to the truss): four corners, the
		/// bottom edge from corner 0 to 3 and the top edge from corner 1 to 2 (part 215's cut entity).
		/// </summary>
		IList<Point2D> Polygon { get; }

		/// <summary>The side of the chord the cut is made from.</summary>
		DadoCutEdgePlacement CutEdgePlacement { get; set; }
	}

	/// <summary>
	/// The side of a chord a dado cut is made from: top or bottom of a sloped or level chord, left
	/// or right of a vertical one.
	/// </summary>
	public enum DadoCutEdgePlacement
	{
		Top,
		Bottom,
		Left,
		Right
	}
}
