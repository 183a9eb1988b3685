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

		/// <summary>The cut's centre on its chord's centre line (suite units, relative to the truss).</summary>
		Point2D CutCenter { get; set; }

		/// <summary>The cut's length along its chord and its depth into it (inches).</summary>
		float CutLength { get; set; }

		float CutDepth { get; set; }

		/// <summary>
		/// How far the cut's near end lies from the end of its edge that the direction names (suite units).
		/// </summary>
		float CutOffsetDistance { get; set; }

		DadoCutOffsetDirection CutOffsetDirection { get; set; }
	}

	/// <summary>
	/// The end of its edge that a dado cut's offset is measured from: the upstream end (the left
	/// end, or the top of a vertical edge) or the downstream one.
	/// </summary>
	public enum DadoCutOffsetDirection
	{
		UpStream,
		DownStream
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
