// The winding directions of a segment, as part 088's gable framing sets them on collinear
// segments so that they all run the same way along their common line.
namespace Daldaren.Geometry
{
	public partial class LineSeg
	{
		/// <summary>
		/// Orders the ends so the segment turns counterclockwise (or clockwise) about the origin:
		/// the cross product of start and end is positive for counterclockwise. Collinear segments
		/// thus all get the same direction. A segment on a line through the origin has no turn; it
		/// is then ordered LeftBelowToRightAbove for counterclockwise and the mirror for clockwise.
		/// </summary>
		private void SetWinding(bool counterClockwise)
		{
			FPoint start = ptLineSeg[0];
			FPoint end = ptLineSeg[1];
			double cross = (double)start.X * end.Y - (double)start.Y * end.X;
			double length = System.Math.Sqrt(((double)end.X - start.X) * ((double)end.X - start.X) + ((double)end.Y - start.Y) * ((double)end.Y - start.Y));
			// The cross product is the segment's length times the line's distance from the origin.
			if (System.Math.Abs(cross) <= Tolerance * System.Math.Max(length, 1.0))
			{
				SetDirection(counterClockwise ? Direction.LeftBelowToRightAbove : Direction.RightAboveToLeftBelow);
				return;
			}
			if ((cross > 0) != counterClockwise)
			{
				SwapEnds();
			}
		}
	}

	public partial class LineSeg3D
	{
		/// <summary>
		/// Whether the two segments cross or touch in plan; the point is where, in plan.
		/// </summary>
		public bool Intersect(LineSeg3D seg3D, out FPoint ptOut)
		{
			return GetProjectedTo2DLnSeg().Intersect(seg3D.GetProjectedTo2DLnSeg(), out ptOut);
		}
	}
}
