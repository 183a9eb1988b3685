using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.Shared;

namespace Daldaren.Woodwall.Utilities
{
	/// <summary>
	/// A region of a wall's elevation with vertical sides at XStart and XEnd and straight (possibly
	/// sloped) bottom and top lines: the area a component or member takes, or the free area left
	/// between them. Written from part 204's callers (wall regions, available and used regions).
	/// </summary>
	[Serializable]
	public class Region2D : ISerializable
	{
		/// <summary>The side of a region that a trim or an extension moves.</summary>
		public enum TrimType
		{
			/// <summary>The top moves: a trim keeps the part below the line.</summary>
			Top,
			/// <summary>The bottom moves: a trim keeps the part above the line.</summary>
			Bottom,
			/// <summary>The start side (XStart) moves.</summary>
			Start,
			/// <summary>The end side (XEnd) moves.</summary>
			End,
		}

		private float xStart, xEnd, yStartBtm, yStartTop, yEndBtm, yEndTop;

		protected Region2D() { }

		public Region2D(float x1, float y1Btm, float y1Top, float x2, float y2Btm, float y2Top)
		{
			Set(x1, y1Btm, y1Top, x2, y2Btm, y2Top);
		}

		public Region2D(Region2D region)
			: this(region.xStart, region.yStartBtm, region.yStartTop, region.xEnd, region.yEndBtm, region.yEndTop)
		{ }

		/// <summary>The region that a polygon spans between its leftmost and rightmost x.</summary>
		public Region2D(Polygon4 polygon) : this(polygon.Points) { }

		public Region2D(PolygonN polygon) : this(polygon.Points) { }

		private Region2D(FPoint[] points)
		{
			float left = float.MaxValue, right = float.MinValue;
			foreach (FPoint pt in points)
			{
				left = Math.Min(left, pt.X);
				right = Math.Max(right, pt.X);
			}
			float lo1, hi1, lo2, hi2;
			Span(points, left, out lo1, out hi1);
			Span(points, right, out lo2, out hi2);
			Set(left, lo1, hi1, right, lo2, hi2);
		}

		/// <summary>The rectangle of a bounding box.</summary>
		public Region2D(FRect bounds)
			: this(bounds.Left, Math.Min(bounds.Top, bounds.Bottom), Math.Max(bounds.Top, bounds.Bottom),
				   bounds.Right, Math.Min(bounds.Top, bounds.Bottom), Math.Max(bounds.Top, bounds.Bottom))
		{ }

		protected Region2D(SerializationInfo info, StreamingContext context)
		{
			xStart = info.GetSingle("xStart");
			xEnd = info.GetSingle("xEnd");
			yStartBtm = info.GetSingle("yStartBtm");
			yStartTop = info.GetSingle("yStartTop");
			yEndBtm = info.GetSingle("yEndBtm");
			yEndTop = info.GetSingle("yEndTop");
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("xStart", xStart);
			info.AddValue("xEnd", xEnd);
			info.AddValue("yStartBtm", yStartBtm);
			info.AddValue("yStartTop", yStartTop);
			info.AddValue("yEndBtm", yEndBtm);
			info.AddValue("yEndTop", yEndTop);
		}

		/// <summary>The axis-aligned region that bounds a polygon.</summary>
		public static Region2D CreateBoundingRegion(PolygonN polygon)
		{
			float left = float.MaxValue, right = float.MinValue, btm = float.MaxValue, top = float.MinValue;
			foreach (FPoint pt in polygon.Points)
			{
				left = Math.Min(left, pt.X);
				right = Math.Max(right, pt.X);
				btm = Math.Min(btm, pt.Y);
				top = Math.Max(top, pt.Y);
			}
			return new Region2D(left, btm, top, right, btm, top);
		}

		private void Set(float x1, float y1Btm, float y1Top, float x2, float y2Btm, float y2Top)
		{
			if (x1 > x2)
			{
				Set(x2, y2Btm, y2Top, x1, y1Btm, y1Top);
				return;
			}
			xStart = x1; yStartBtm = Math.Min(y1Btm, y1Top); yStartTop = Math.Max(y1Btm, y1Top);
			xEnd = x2; yEndBtm = Math.Min(y2Btm, y2Top); yEndTop = Math.Max(y2Btm, y2Top);
		}

		/// <summary>The lowest and highest y where the polygon's edges cross the vertical line at x.</summary>
		private static void Span(FPoint[] points, float x, out float lo, out float hi)
		{
			lo = float.MaxValue; hi = float.MinValue;
			for (int i = 0; i < points.Length; i++)
			{
				FPoint a = points[i], b = points[(i + 1) % points.Length];
				if (x < Math.Min(a.X, b.X) - Units.ToleranceDistance || x > Math.Max(a.X, b.X) + Units.ToleranceDistance)
					continue;
				if (Math.Abs(b.X - a.X) <= Units.ToleranceDistance)
				{
					lo = Math.Min(lo, Math.Min(a.Y, b.Y));
					hi = Math.Max(hi, Math.Max(a.Y, b.Y));
				}
				else
				{
					float y = a.Y + (b.Y - a.Y) * (x - a.X) / (b.X - a.X);
					lo = Math.Min(lo, y);
					hi = Math.Max(hi, y);
				}
			}
			if (lo > hi) lo = hi = 0;
		}

		#region Geometry

		public float XStart { get { return xStart; } }
		public float XEnd { get { return xEnd; } }
		/// <summary>The lowest point of the bottom line.</summary>
		public float YBtm { get { return Math.Min(yStartBtm, yEndBtm); } }
		/// <summary>The highest point of the top line.</summary>
		public float YTop { get { return Math.Max(yStartTop, yEndTop); } }
		public float Width { get { return xEnd - xStart; } }
		public float CenterX { get { return (xStart + xEnd) / 2; } }
		public float Area { get { return Width * ((yStartTop - yStartBtm) + (yEndTop - yEndBtm)) / 2; } }

		public FPoint BtmStartPt { get { return new FPoint(xStart, yStartBtm); } }
		public FPoint BtmEndPt { get { return new FPoint(xEnd, yEndBtm); } }
		public FPoint TopStartPt { get { return new FPoint(xStart, yStartTop); } }
		public FPoint TopEndPt { get { return new FPoint(xEnd, yEndTop); } }

		public LineSeg BtmSeg { get { return new LineSeg(BtmStartPt, BtmEndPt); } }
		public LineSeg TopSeg { get { return new LineSeg(TopStartPt, TopEndPt); } }
		public LineSeg StartSeg { get { return new LineSeg(BtmStartPt, TopStartPt); } }
		public LineSeg EndSeg { get { return new LineSeg(BtmEndPt, TopEndPt); } }

		/// <summary>The outline, counterclockwise from the bottom start corner.</summary>
		public Polygon4 RegionPolygon { get { return new Polygon4(BtmStartPt, BtmEndPt, TopEndPt, TopStartPt); } }

		public FPoint GetBtmPointAtX(float x) { return new FPoint(x, Lerp(yStartBtm, yEndBtm, x)); }
		public FPoint GetTopPointAtX(float x) { return new FPoint(x, Lerp(yStartTop, yEndTop, x)); }
		/// <summary>The height of the top line above the elevation's origin at x.</summary>
		public float GetHeightAtX(float x) { return GetTopPointAtX(x).Y; }

		/// <summary>
		/// Splits the region at x into the part before it and the part after it, each with the
		/// top and bottom the region has there; false (and no parts) when x is not inside the
		/// region by more than the tolerance.
		/// </summary>
		public bool VerticalSplit(float x, out Region2D left, out Region2D right)
		{
			left = null;
			right = null;
			if (x <= xStart + Units.ToleranceDistance || x >= xEnd - Units.ToleranceDistance)
				return false;
			float btm = Lerp(yStartBtm, yEndBtm, x);
			float top = Lerp(yStartTop, yEndTop, x);
			left = new Region2D(xStart, yStartBtm, yStartTop, x, btm, top);
			right = new Region2D(x, btm, top, xEnd, yEndBtm, yEndTop);
			return true;
		}

		public bool IsXinRange(float x)
		{
			return x >= xStart - Units.ToleranceDistance && x <= xEnd + Units.ToleranceDistance;
		}

		private float Lerp(float yAtStart, float yAtEnd, float x)
		{
			if (Width <= Units.ToleranceDistance) return yAtStart;
			return yAtStart + (yAtEnd - yAtStart) * (x - xStart) / Width;
		}

		#endregion

		#region Moving and changing

		public void Move(float distance)
		{
			xStart += distance;
			xEnd += distance;
		}

		/// <summary>Moves the region along the wall and up (a load cell taken to the wall's origin).</summary>
		public void Move(float dx, float dy)
		{
			Set(xStart + dx, yStartBtm + dy, yStartTop + dy, xEnd + dx, yEndBtm + dy, yEndTop + dy);
		}

		/// <summary>Mirrors the region about the middle of a length (x becomes length - x).</summary>
		public void ReverseLocation(float length)
		{
			Set(length - xEnd, yEndBtm, yEndTop, length - xStart, yStartBtm, yStartTop);
		}

		/// <summary>Moves one side outward by distance (inward when negative): the top or bottom line
		/// when vertical, else the start or end side, whose lines are carried on at their slope.</summary>
		public void Extend(float distance, bool vertical, TrimType side)
		{
			if (vertical)
			{
				if (side == TrimType.Top) { yStartTop += distance; yEndTop += distance; }
				else if (side == TrimType.Bottom) { yStartBtm -= distance; yEndBtm -= distance; }
				return;
			}
			float x1 = xStart, x2 = xEnd;
			if (side == TrimType.Start) x1 -= distance;
			else if (side == TrimType.End) x2 += distance;
			Set(x1, Lerp(yStartBtm, yEndBtm, x1), Lerp(yStartTop, yEndTop, x1),
				x2, Lerp(yStartBtm, yEndBtm, x2), Lerp(yStartTop, yEndTop, x2));
		}

		/// <summary>Cuts the region with a line. The region keeps the side the trim type leaves (below
		/// the line for Top, above it for Bottom) and returns itself; when the line does not pass through
		/// the region nothing changes.</summary>
		public Region2D Trim(LineEq line, TrimType type)
		{
			List<Region2D> cut;
			TrimCore(line, type, out cut);
			return this;
		}

		public Region2D Trim(LineSeg line, TrimType type)
		{
			return Trim(new LineEq(line), type);
		}

		/// <summary>As Trim, giving the part cut off (empty when none).</summary>
		public Region2D Trim(LineEq line, TrimType type, ref Region2DCollection cutOff)
		{
			List<Region2D> cut;
			TrimCore(line, type, out cut);
			cutOff = new Region2DCollection();
			foreach (Region2D r in cut) cutOff.__AddFast(r);
			return this;
		}

		public Region2D Trim(LineSeg line, TrimType type, ref Region2DCollection cutOff)
		{
			return Trim(new LineEq(line), type, ref cutOff);
		}

		/// <summary>As Trim, giving the largest part cut off (null when none).</summary>
		public Region2D Trim(LineEq line, TrimType type, out Region2D cutOff)
		{
			List<Region2D> cut;
			TrimCore(line, type, out cut);
			cutOff = Largest(cut);
			return this;
		}

		public Region2D Trim(LineSeg line, TrimType type, out Region2D cutOff)
		{
			return Trim(new LineEq(line), type, out cutOff);
		}

		private void TrimCore(LineEq line, TrimType type, out List<Region2D> cut)
		{
			cut = new List<Region2D>();
			if (line.IsVertical() || IntersectingSegment(line) == null) return;
			Edge edge = new Edge(line, xStart, xEnd);
			List<Region2D> below = Pieces(xStart, xEnd, new[] { BtmEdge }, new[] { TopEdge, edge });
			List<Region2D> above = Pieces(xStart, xEnd, new[] { BtmEdge, edge }, new[] { TopEdge });
			List<Region2D> kept = type == TrimType.Bottom ? above : below;
			cut = type == TrimType.Bottom ? below : above;
			Region2D keep = Largest(kept);
			if (keep == null || cut.Count == 0) { cut.Clear(); return; }
			Set(keep.xStart, keep.yStartBtm, keep.yStartTop, keep.xEnd, keep.yEndBtm, keep.yEndTop);
		}

		/// <summary>Takes another region's area off this one where it covers a whole end of it (the
		/// start or end side moves past it); a region in the middle leaves this one as it is.</summary>
		public void Remove(Region2D other)
		{
			if (!Intersects(other)) return;
			bool coversHeight = other.GetBtmPointAtX(other.CenterX).Y <= GetBtmPointAtX(other.CenterX).Y + Units.ToleranceDistance
				&& other.GetTopPointAtX(other.CenterX).Y >= GetTopPointAtX(other.CenterX).Y - Units.ToleranceDistance;
			if (!coversHeight) return;
			float x1 = xStart, x2 = xEnd;
			if (other.xStart <= xStart + Units.ToleranceDistance) x1 = Math.Min(other.xEnd, xEnd);
			else if (other.xEnd >= xEnd - Units.ToleranceDistance) x2 = Math.Max(other.xStart, xStart);
			else return;
			Set(x1, Lerp(yStartBtm, yEndBtm, x1), Lerp(yStartTop, yEndTop, x1),
				x2, Lerp(yStartBtm, yEndBtm, x2), Lerp(yStartTop, yEndTop, x2));
		}

		#endregion

		#region Relations

		/// <summary>The part of a line that lies in the region, or null.</summary>
		public LineSeg IntersectingSegment(LineEq line)
		{
			if (line.IsVertical())
			{
				float x = line.VerticallyProject(0).X;
				if (!IsXinRange(x)) return null;
				return new LineSeg(GetBtmPointAtX(x), GetTopPointAtX(x));
			}
			Edge edge = new Edge(line, xStart, xEnd);
			float from = float.NaN, to = float.NaN;
			foreach (float[] sub in SubIntervals(xStart, xEnd, new[] { BtmEdge, TopEdge, edge }))
			{
				float mid = (sub[0] + sub[1]) / 2;
				float y = edge.At(mid);
				if (y < BtmEdge.At(mid) - Units.ToleranceDistance || y > TopEdge.At(mid) + Units.ToleranceDistance) continue;
				if (float.IsNaN(from)) from = sub[0];
				to = sub[1];
			}
			if (float.IsNaN(from) || to - from <= Units.ToleranceDistance) return null;
			return new LineSeg(new FPoint(from, edge.At(from)), new FPoint(to, edge.At(to)));
		}

		public bool Intersects(Region2D other)
		{
			return Intersects(other, Units.ToleranceDistance);
		}

		/// <summary>True when the two regions share more than a touching edge.</summary>
		public bool Intersects(Region2D other, float tolerance)
		{
			float x1 = Math.Max(xStart, other.xStart), x2 = Math.Min(xEnd, other.xEnd);
			if (x2 - x1 <= tolerance) return false;
			foreach (float[] sub in SubIntervals(x1, x2, new[] { BtmEdge, TopEdge, other.BtmEdge, other.TopEdge }))
			{
				float mid = (sub[0] + sub[1]) / 2;
				float lo = Math.Max(BtmEdge.At(mid), other.BtmEdge.At(mid));
				float hi = Math.Min(TopEdge.At(mid), other.TopEdge.At(mid));
				if (hi - lo > tolerance) return true;
			}
			return false;
		}

		public bool Intersects(Polygon4 polygon)
		{
			return Intersects(new Region2D(polygon));
		}

		public bool Intersects(PolygonN polygon)
		{
			return Intersects(new Region2D(polygon));
		}

		/// <summary>True when the regions share part of their x range (one stands above the other).</summary>
		public bool IsStackedWith(Region2D other)
		{
			return Math.Min(xEnd, other.xEnd) - Math.Max(xStart, other.xStart) > Units.ToleranceDistance;
		}

		/// <summary>This region's start side lies on the other's end side.</summary>
		public bool IsStartAdjacentTo(Region2D other)
		{
			return Math.Abs(xStart - other.xEnd) <= Units.ToleranceDistance
				&& Overlap(yStartBtm, yStartTop, other.yEndBtm, other.yEndTop);
		}

		/// <summary>This region's end side lies on the other's start side.</summary>
		public bool IsEndAdjacentTo(Region2D other)
		{
			return Math.Abs(xEnd - other.xStart) <= Units.ToleranceDistance
				&& Overlap(yEndBtm, yEndTop, other.yStartBtm, other.yStartTop);
		}

		/// <summary>This region's bottom line lies on the other's top line.</summary>
		public bool IsBtmAdjacentTo(Region2D other)
		{
			return LinesMeet(BtmEdge, other.TopEdge, other);
		}

		/// <summary>This region's top line lies on the other's bottom line.</summary>
		public bool IsTopAdjacentTo(Region2D other)
		{
			return LinesMeet(TopEdge, other.BtmEdge, other);
		}

		/// <summary>One of this region's sides lies on a side of the other: its start or end on the
		/// other's end or start, or its bottom or top on the other's top or bottom (part 103 labels
		/// the members that border an opening this way).</summary>
		public bool IsAdjacentTo(Region2D other)
		{
			return IsStartAdjacentTo(other) || IsEndAdjacentTo(other) || IsBtmAdjacentTo(other) || IsTopAdjacentTo(other);
		}

		private bool LinesMeet(Edge mine, Edge theirs, Region2D other)
		{
			float x1 = Math.Max(xStart, other.xStart), x2 = Math.Min(xEnd, other.xEnd);
			if (x2 - x1 <= Units.ToleranceDistance) return false;
			return Math.Abs(mine.At(x1) - theirs.At(x1)) <= Units.ToleranceDistance
				&& Math.Abs(mine.At(x2) - theirs.At(x2)) <= Units.ToleranceDistance;
		}

		private static bool Overlap(float lo1, float hi1, float lo2, float hi2)
		{
			return Math.Min(hi1, hi2) - Math.Max(lo1, lo2) > Units.ToleranceDistance;
		}

		/// <summary>Same corners within the distance tolerance.</summary>
		internal bool IsSameAs(Region2D other)
		{
			float tol = Units.ToleranceDistance;
			return other != null && Math.Abs(xStart - other.xStart) <= tol && Math.Abs(xEnd - other.xEnd) <= tol
				&& Math.Abs(yStartBtm - other.yStartBtm) <= tol && Math.Abs(yStartTop - other.yStartTop) <= tol
				&& Math.Abs(yEndBtm - other.yEndBtm) <= tol && Math.Abs(yEndTop - other.yEndTop) <= tol;
		}

		#endregion

		#region Region algebra

		/// <summary>A straight bottom or top line over an x range.</summary>
		internal struct Edge
		{
			private readonly float x0, y0, x1, y1;

			public Edge(float x0, float y0, float x1, float y1) { this.x0 = x0; this.y0 = y0; this.x1 = x1; this.y1 = y1; }

			public Edge(LineEq line, float from, float to)
				: this(from, line.VerticallyProject(from).Y, to, line.VerticallyProject(to).Y) { }

			public float At(float x)
			{
				if (Math.Abs(x1 - x0) <= float.Epsilon) return y0;
				return y0 + (y1 - y0) * (x - x0) / (x1 - x0);
			}
		}

		internal Edge BtmEdge { get { return new Edge(xStart, yStartBtm, xEnd, yEndBtm); } }
		internal Edge TopEdge { get { return new Edge(xStart, yStartTop, xEnd, yEndTop); } }

		/// <summary>Splits [from, to] where any two of the edges cross, so that their order is the
		/// same over each part.</summary>
		internal static List<float[]> SubIntervals(float from, float to, Edge[] edges)
		{
			List<float> cuts = new List<float> { from, to };
			for (int i = 0; i < edges.Length; i++)
				for (int j = i + 1; j < edges.Length; j++)
				{
					float d0 = edges[i].At(from) - edges[j].At(from), d1 = edges[i].At(to) - edges[j].At(to);
					if ((d0 < 0 && d1 > 0) || (d0 > 0 && d1 < 0))
						cuts.Add(from + (to - from) * d0 / (d0 - d1));
				}
			cuts.Sort();
			List<float[]> result = new List<float[]>();
			for (int i = 0; i + 1 < cuts.Count; i++)
				if (cuts[i + 1] - cuts[i] > Units.ToleranceDistance / 10)
					result.Add(new[] { cuts[i], cuts[i + 1] });
			return result;
		}

		/// <summary>The regions over [from, to] between the highest of the bottoms and the lowest of
		/// the tops, where that leaves any area.</summary>
		internal static List<Region2D> Pieces(float from, float to, Edge[] bottoms, Edge[] tops)
		{
			Edge[] all = new Edge[bottoms.Length + tops.Length];
			bottoms.CopyTo(all, 0);
			tops.CopyTo(all, bottoms.Length);
			List<Region2D> result = new List<Region2D>();
			if (to - from <= Units.ToleranceDistance) return result;
			foreach (float[] sub in SubIntervals(from, to, all))
			{
				float mid = (sub[0] + sub[1]) / 2;
				Edge btm = Pick(bottoms, mid, true), top = Pick(tops, mid, false);
				if (top.At(mid) - btm.At(mid) <= Units.ToleranceDistance) continue;
				Region2D piece = new Region2D(sub[0], btm.At(sub[0]), Math.Max(btm.At(sub[0]), top.At(sub[0])),
											  sub[1], btm.At(sub[1]), Math.Max(btm.At(sub[1]), top.At(sub[1])));
				if (piece.Area > Units.ToleranceDistance * Units.ToleranceDistance) result.Add(piece);
			}
			return result;
		}

		private static Edge Pick(Edge[] edges, float x, bool highest)
		{
			Edge best = edges[0];
			foreach (Edge e in edges)
				if (highest ? e.At(x) > best.At(x) : e.At(x) < best.At(x)) best = e;
			return best;
		}

		/// <summary>This region less another: the parts beside it, below it and above it.</summary>
		internal List<Region2D> Minus(Region2D other)
		{
			List<Region2D> result = new List<Region2D>();
			if (!Intersects(other))
			{
				result.Add(this);
				return result;
			}
			float x1 = Math.Max(xStart, other.xStart), x2 = Math.Min(xEnd, other.xEnd);
			result.AddRange(Pieces(xStart, x1, new[] { BtmEdge }, new[] { TopEdge }));
			result.AddRange(Pieces(x1, x2, new[] { BtmEdge }, new[] { TopEdge, other.BtmEdge }));
			result.AddRange(Pieces(x1, x2, new[] { BtmEdge, other.TopEdge }, new[] { TopEdge }));
			result.AddRange(Pieces(x2, xEnd, new[] { BtmEdge }, new[] { TopEdge }));
			return result;
		}

		/// <summary>The part of this region between two x values, or null.</summary>
		internal Region2D ClipX(float from, float to)
		{
			float x1 = Math.Max(xStart, from), x2 = Math.Min(xEnd, to);
			if (x2 - x1 <= Units.ToleranceDistance) return null;
			return new Region2D(x1, Lerp(yStartBtm, yEndBtm, x1), Lerp(yStartTop, yEndTop, x1),
								x2, Lerp(yStartBtm, yEndBtm, x2), Lerp(yStartTop, yEndTop, x2));
		}

		/// <summary>The parts of this region above (or below) a line.</summary>
		internal List<Region2D> Split(Edge line, bool above)
		{
			return above ? Pieces(xStart, xEnd, new[] { BtmEdge, line }, new[] { TopEdge })
						 : Pieces(xStart, xEnd, new[] { BtmEdge }, new[] { TopEdge, line });
		}

		internal static Region2D Largest(List<Region2D> regions)
		{
			Region2D best = null;
			foreach (Region2D r in regions)
				if (best == null || r.Area > best.Area) best = r;
			return best;
		}

		#endregion
	}
}
