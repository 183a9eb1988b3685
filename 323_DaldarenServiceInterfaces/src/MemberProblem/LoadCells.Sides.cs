using Daldaren.Geometry;
using Daldaren.Shared;

namespace Daldaren.Engineering
{
	public partial class LoadCells
	{
		/// <summary>
		/// The two sides of the cell a load at the point spans between, along the strong axis
		/// through the point: the start side (left, or bottom for an upright axis) and the end
		/// side, the nearest side pieces the line crosses either way (null where it crosses none).
		/// topSideExists tells whether the start side is carried (a member's edge), bottomSideExists
		/// the end side, as the wall load applicator reads them. The members (of the kind asked for)
		/// of the cell's other sides that meet each side's lower and upper end are given, and
		/// whether a side that carries nothing itself hands its load on to those two members
		/// (startSideBrg, endSideBrg: it comes from a connection and both members are found).
		/// </summary>
		public void GetCellSidesForLoad<T>(FPoint point, out LineSeg startWall, out LineSeg endWall, out bool topSideExists, out bool bottomSideExists,
			out T botStartMember, out T topStartMember, out T botEndMember, out T topEndMember, out bool startSideBrg, out bool endSideBrg) where T : class
		{
			startWall = endWall = null;
			topSideExists = bottomSideExists = false;
			botStartMember = topStartMember = botEndMember = topEndMember = null;
			startSideBrg = endSideBrg = false;
			if (StrongAxis == null || point == null || CellSegmentsList == null)
			{
				return;
			}
			// The axis runs along (B, -A); it is turned to point right (or up when upright).
			FPoint direction = new FPoint(StrongAxis.B, -StrongAxis.A);
			if (direction.X < -Units.ToleranceDistance || (System.Math.Abs(direction.X) <= Units.ToleranceDistance && direction.Y < 0f))
			{
				direction = new FPoint(-direction.X, -direction.Y);
			}
			LineEq span = StrongAxis.ParallelPoint(point);
			CellSegments start = null, end = null;
			float startDistance = float.MaxValue, endDistance = float.MaxValue;
			foreach (CellSegments side in CellSegmentsList)
			{
				FPoint crossing;
				if (side.ACellSegment == null || !span.Intersect(side.ACellSegment, out crossing) || crossing == null)
				{
					continue;
				}
				float along = (crossing.X - point.X) * direction.X + (crossing.Y - point.Y) * direction.Y;
				if (along < 0f && -along < startDistance)
				{
					startDistance = -along;
					start = side;
				}
				else if (along >= 0f && along < endDistance)
				{
					endDistance = along;
					end = side;
				}
			}
			if (start != null)
			{
				startWall = start.ACellSegment;
				topSideExists = start.ProvidesSupport;
				EndMembers(start, direction, out botStartMember, out topStartMember);
				startSideBrg = !start.ProvidesSupport && start.ConnectionCA != null && botStartMember != null && topStartMember != null;
			}
			if (end != null)
			{
				endWall = end.ACellSegment;
				bottomSideExists = end.ProvidesSupport;
				EndMembers(end, direction, out botEndMember, out topEndMember);
				endSideBrg = !end.ProvidesSupport && end.ConnectionCA != null && botEndMember != null && topEndMember != null;
			}
		}

		// The members of the other sides that meet the side's two ends: the lower end first (the
		// left one for a side across an upright axis).
		private void EndMembers<T>(CellSegments side, FPoint direction, out T lower, out T upper) where T : class
		{
			lower = upper = null;
			FPoint across = System.Math.Abs(direction.X) >= System.Math.Abs(direction.Y) ? new FPoint(0f, 1f) : new FPoint(1f, 0f);
			FPoint a = side.ACellSegment.StartPoint, b = side.ACellSegment.EndPoint;
			if ((a.X * across.X + a.Y * across.Y) > (b.X * across.X + b.Y * across.Y))
			{
				FPoint swap = a;
				a = b;
				b = swap;
			}
			foreach (CellSegments other in CellSegmentsList)
			{
				if (ReferenceEquals(other, side) || other.ACellSegment == null || other.ConnectionCA == null)
				{
					continue;
				}
				T member = other.ConnectionCA.GetSupportByType<T>();
				if (member == null)
				{
					continue;
				}
				if (lower == null && Touches(other.ACellSegment, a))
				{
					lower = member;
				}
				if (upper == null && Touches(other.ACellSegment, b))
				{
					upper = member;
				}
			}
		}

		private static bool Touches(LineSeg segment, FPoint point)
		{
			return segment.StartPoint.Equal(point, Units.ToleranceDistance) || segment.EndPoint.Equal(point, Units.ToleranceDistance);
		}
	}
}
