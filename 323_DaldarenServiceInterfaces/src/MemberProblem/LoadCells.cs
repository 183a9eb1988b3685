using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.Engineering
{
	/// <summary>
	/// How a load cell's decking spans: across, from its left side to its right (the wall load
	/// applicator's cells), or up, from its bottom side to its top.
	/// </summary>
	public enum DeckingType
	{
		LeftSpan,
		BottomSpan
	}

	/// <summary>
	/// An area of a framed surface that takes the loads falling on it (a member's own area, or an
	/// area between members, LoadCells). Written from its callers (part 204's wall load applicator).
	/// </summary>
	public interface ILoadCell
	{
		PolygonN CellPolygon { get; }
	}

	/// <summary>
	/// The area of one member: the loads on it go to the member, along its reference segment.
	/// </summary>
	public class MemberLoadCell<T> : ILoadCell
	{
		public MemberLoadCell(T member, PolygonN cellPolygon, LineSeg referenceSegment)
		{
			Member = member;
			CellPolygon = cellPolygon;
			ReferenceSegment = referenceSegment;
		}

		public T Member { get; }

		public PolygonN CellPolygon { get; }

		public LineSeg ReferenceSegment { get; }
	}

	/// <summary>
	/// One side piece of a load cell: the connection analog it comes from (a member's edge, or a
	/// boundary spacer), which of the analog's segments, whether it carries the cell (a member's
	/// edge does), the analog's side the cell lies on, and the piece itself.
	/// </summary>
	public class CellSegments
	{
		public enum SegSideUsed
		{
			Left,
			Right
		}

		public CellSegments(ConnectionAnalog connectionCA, int indexCASegment, bool providesSupport, SegSideUsed sideUsed, LineSeg aCellSegment)
		{
			ConnectionCA = connectionCA;
			IndexCASegment = indexCASegment;
			ProvidesSupport = providesSupport;
			SideUsed = sideUsed;
			ACellSegment = aCellSegment;
		}

		public ConnectionAnalog ConnectionCA { get; }

		public int IndexCASegment { get; }

		public bool ProvidesSupport { get; }

		public SegSideUsed SideUsed { get; }

		public LineSeg ACellSegment { get; }
	}

	/// <summary>
	/// An area between members, bounded by its side pieces (CellSegments, in order round the
	/// cell). Its loads span along the strong axis to the sides that carry them: the decking's span
	/// (across, between carried left and right sides, or up, between carried bottom and top sides)
	/// where both its sides carry, else the other; with neither it has no strong axis and takes no
	/// load. A cell given its axis is an unsupported
	/// cell (one whose centre lies in an opening).
	/// </summary>
	public partial class LoadCells : ILoadCell
	{
		public LoadCells(IEntity parent, ArrayList cellSegments, DeckingType deckingType)
		{
			Parent = parent;
			CellSegmentsList = cellSegments;
			DeckingType = deckingType;
			CellPolygon = BuildPolygon(cellSegments);
			StrongAxis = FindStrongAxis();
		}

		public LoadCells(IEntity parent, ArrayList cellSegments, DeckingType deckingType, LineEq strongAxis)
		{
			Parent = parent;
			CellSegmentsList = cellSegments;
			DeckingType = deckingType;
			CellPolygon = BuildPolygon(cellSegments);
			StrongAxis = strongAxis;
			IsUnsupportedCell = true;
		}

		public IEntity Parent { get; }

		public ArrayList CellSegmentsList { get; }

		public DeckingType DeckingType { get; }

		public PolygonN CellPolygon { get; }

		public LineEq StrongAxis { get; }

		public bool IsUnsupportedCell { get; }

		/// <summary>
		/// The cell cut into bands across its strong axis at each end of its side pieces, so that
		/// each band has the same carrying sides along its length; a cell with no strong axis, or
		/// whose pieces give no cut, is returned whole. An unsupported cell's bands stay
		/// unsupported when keepUnsupported is set, else they find their own axis.
		/// </summary>
		public IEnumerable<ILoadCell> BreakAtVertices(bool keepUnsupported)
		{
			if (StrongAxis == null || CellPolygon == null)
			{
				return new List<ILoadCell> { this };
			}
			// Bands across a horizontal axis are cut at heights, across a vertical one at x.
			bool acrossHeights = StrongAxis.IsHorizontal();
			List<float> cuts = new List<float>();
			foreach (CellSegments segment in CellSegmentsList)
			{
				foreach (FPoint point in new[] { segment.ACellSegment.StartPoint, segment.ACellSegment.EndPoint })
				{
					float value = acrossHeights ? point.Y : point.X;
					if (!cuts.Any(c => System.Math.Abs(c - value) < Units.ToleranceDistance))
					{
						cuts.Add(value);
					}
				}
			}
			cuts.Sort();
			if (cuts.Count < 3)
			{
				return new List<ILoadCell> { this };
			}
			List<ILoadCell> bands = new List<ILoadCell>();
			for (int i = 0; i + 1 < cuts.Count; i++)
			{
				float low = cuts[i], high = cuts[i + 1];
				ArrayList pieces = new ArrayList();
				foreach (CellSegments segment in CellSegmentsList)
				{
					LineSeg piece = CutToBand(segment.ACellSegment, acrossHeights, low, high);
					if (piece != null)
					{
						pieces.Add(new CellSegments(segment.ConnectionCA, segment.IndexCASegment, segment.ProvidesSupport, segment.SideUsed, piece));
					}
				}
				if (pieces.Count < 3)
				{
					continue;
				}
				bands.Add(keepUnsupported && IsUnsupportedCell
					? new LoadCells(Parent, pieces, DeckingType, StrongAxis)
					: new LoadCells(Parent, pieces, DeckingType));
			}
			return bands.Count > 0 ? bands : new List<ILoadCell> { this };
		}

		// The part of a side piece within the band; a piece along the band's edge stays whole.
		private static LineSeg CutToBand(LineSeg segment, bool acrossHeights, float low, float high)
		{
			float tol = Units.ToleranceDistance;
			float a = acrossHeights ? segment.StartPoint.Y : segment.StartPoint.X;
			float b = acrossHeights ? segment.EndPoint.Y : segment.EndPoint.X;
			if (System.Math.Abs(a - b) < tol)
			{
				return a > low - tol && a < high + tol ? segment : null;
			}
			float from = System.Math.Max(System.Math.Min(a, b), low), to = System.Math.Min(System.Math.Max(a, b), high);
			if (to - from < tol)
			{
				return null;
			}
			FPoint start = PointAt(segment, acrossHeights, a < b ? from : to);
			FPoint end = PointAt(segment, acrossHeights, a < b ? to : from);
			return new LineSeg(start, end);
		}

		private static FPoint PointAt(LineSeg segment, bool acrossHeights, float value)
		{
			FPoint s = segment.StartPoint, e = segment.EndPoint;
			float sv = acrossHeights ? s.Y : s.X, ev = acrossHeights ? e.Y : e.X;
			float t = (value - sv) / (ev - sv);
			return new FPoint(s.X + t * (e.X - s.X), s.Y + t * (e.Y - s.Y));
		}

		private static IEnumerable<FPoint> Vertices(PolygonN polygon)
		{
			for (int i = 0; i < polygon.NumPoints; i++)
			{
				yield return polygon[i];
			}
		}

		private static PolygonN BuildPolygon(ArrayList cellSegments)
		{
			List<FPoint> points = new List<FPoint>();
			foreach (CellSegments segment in cellSegments)
			{
				FPoint start = segment.ACellSegment.StartPoint;
				if (points.Count == 0 || !points[points.Count - 1].Equal(start, Units.ToleranceDistance))
				{
					points.Add(start);
				}
			}
			if (points.Count > 1 && points[0].Equal(points[points.Count - 1], Units.ToleranceDistance))
			{
				points.RemoveAt(points.Count - 1);
			}
			return points.Count >= 3 ? new PolygonN(points.ToArray()) : null;
		}

		private LineEq FindStrongAxis()
		{
			if (CellPolygon == null)
			{
				return null;
			}
			float tol = Units.ToleranceDistance;
			float minX = Vertices(CellPolygon).Min(p => p.X), maxX = Vertices(CellPolygon).Max(p => p.X);
			float minY = Vertices(CellPolygon).Min(p => p.Y), maxY = Vertices(CellPolygon).Max(p => p.Y);
			List<LineSeg> carried = CellSegmentsList.Cast<CellSegments>().Where(s => s.ProvidesSupport).Select(s => s.ACellSegment).ToList();
			bool leftRight = carried.Any(s => s.IsVertical(tol) && System.Math.Abs(s.StartPoint.X - minX) < tol)
				&& carried.Any(s => s.IsVertical(tol) && System.Math.Abs(s.StartPoint.X - maxX) < tol);
			bool bottomTop = carried.Any(s => s.IsHorizontal(tol) && System.Math.Abs(s.StartPoint.Y - minY) < tol)
				&& carried.Any(s => s.IsHorizontal(tol) && System.Math.Abs(s.StartPoint.Y - maxY) < tol);
			// The decking's own span is taken where both its sides carry, else the other span.
			if (leftRight && (DeckingType == DeckingType.LeftSpan || !bottomTop))
			{
				return new LineEq(0, 1, 0);
			}
			return bottomTop ? new LineEq(1, 0, 0) : null;
		}
	}
}
