using System;
using System.Collections;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.Shared;

namespace Daldaren.Woodwall.Utilities
{
	/// <summary>
	/// A set of wall elevation regions (the free area of a wall, the area a component takes, ...):
	/// removing a region takes its area away, and the queries cut the set at x or y values or lines.
	/// Written from part 204's callers.
	/// </summary>
	[Serializable]
	public class Region2DCollection : CollectionBase, IEnumerable<Region2D>
	{
		public Region2DCollection() { }

		/// <summary>A copy of each region of another set.</summary>
		public Region2DCollection(Region2DCollection regions)
		{
			if (regions != null)
				foreach (Region2D r in regions) __AddFast(new Region2D(r));
		}

		public Region2DCollection(Region2D region)
		{
			if (region != null) __AddFast(region);
		}

		/// <summary>The regions that make up a polygon's area, split at each of its corners.</summary>
		public Region2DCollection(PolygonN polygon) : this(polygon.Points) { }

		public Region2DCollection(Polygon4 polygon) : this(polygon.Points) { }

		private Region2DCollection(FPoint[] points)
		{
			List<float> xs = new List<float>();
			foreach (FPoint p in points) xs.Add(p.X);
			xs.Sort();
			for (int i = 0; i + 1 < xs.Count; i++)
			{
				float from = xs[i], to = xs[i + 1];
				if (to - from <= Units.ToleranceDistance) continue;
				float mid = (from + to) / 2;
				List<Region2D.Edge> crossing = new List<Region2D.Edge>();
				for (int k = 0; k < points.Length; k++)
				{
					FPoint a = points[k], b = points[(k + 1) % points.Length];
					if (Math.Min(a.X, b.X) <= mid && Math.Max(a.X, b.X) >= mid && Math.Abs(a.X - b.X) > Units.ToleranceDistance)
						crossing.Add(new Region2D.Edge(a.X, a.Y, b.X, b.Y));
				}
				crossing.Sort((e1, e2) => e1.At(mid).CompareTo(e2.At(mid)));
				for (int k = 0; k + 1 < crossing.Count; k += 2)
					foreach (Region2D r in Region2D.Pieces(from, to, new[] { crossing[k] }, new[] { crossing[k + 1] }))
						__AddFast(r);
			}
		}

		public Region2D this[int index]
		{
			get { return (Region2D)List[index]; }
			set { List[index] = value; }
		}

		public Region2D GetItem(int index) { return this[index]; }

		public int IndexOf(Region2D region) { return List.IndexOf(region); }

		public new IEnumerator<Region2D> GetEnumerator()
		{
			foreach (Region2D r in InnerList) yield return r;
		}

		#region Adding and removing

		public void __AddFast(Region2D region) { InnerList.Add(region); }

		public void __AddFast(Region2DCollection regions) { Add(regions); }

		public void Add(Region2D region)
		{
			if (region != null) List.Add(region);
		}

		/// <summary>Adds each region of a list, and of each set the list holds.</summary>
		public void Add(ICollection regions)
		{
			if (regions == null) return;
			foreach (object item in regions)
			{
				if (item is Region2D) Add((Region2D)item);
				else Add(item as ICollection);
			}
		}

		/// <summary>The regions of two sets together.</summary>
		public static Region2DCollection operator +(Region2DCollection first, Region2DCollection second)
		{
			Region2DCollection result = new Region2DCollection();
			result.Add(first);
			result.Add(second);
			return result;
		}

		public void AddRange(Region2DCollection regions) { Add(regions); }

		/// <summary>Takes a region's area away from the set: each region it overlaps is replaced by
		/// the parts left beside, below and above it.</summary>
		public void Remove(Region2D region)
		{
			if (region == null) return;
			List<Region2D> left = new List<Region2D>();
			foreach (Region2D r in InnerList) left.AddRange(r.Minus(region));
			InnerList.Clear();
			InnerList.AddRange(left);
		}

		public void Remove(Region2DCollection regions)
		{
			if (regions == null) return;
			foreach (Region2D r in new List<Region2D>(regions)) Remove(r);
		}

		public void __RemoveFast(Region2D region) { Remove(region); }

		public void __RemoveFast(Region2DCollection regions) { Remove(regions); }

		/// <summary>Drops the regions narrower (or, across, lower) than a length.</summary>
		public void RemoveSmallRegions(float minimum, bool alongX)
		{
			for (int i = Count - 1; i >= 0; i--)
			{
				Region2D r = this[i];
				float size = alongX ? r.Width : Math.Max(r.TopStartPt.Y - r.BtmStartPt.Y, r.TopEndPt.Y - r.BtmEndPt.Y);
				if (size < minimum) RemoveAt(i);
			}
		}

		/// <summary>Orders the regions by start then bottom and drops those without area.</summary>
		public void SortAndClean()
		{
			for (int i = Count - 1; i >= 0; i--)
				if (this[i].Area <= Units.ToleranceDistance * Units.ToleranceDistance) RemoveAt(i);
			InnerList.Sort(Comparer<Region2D>.Create((a, b) =>
				Math.Abs(a.XStart - b.XStart) > Units.ToleranceDistance ? a.XStart.CompareTo(b.XStart) : a.YBtm.CompareTo(b.YBtm)));
		}

		public Region2DCollection Sort(IComparer comparer)
		{
			InnerList.Sort(comparer);
			return this;
		}

		/// <summary>Keeps the parts of the regions above a line.</summary>
		public void SplitAboveLine(LineEq line) { SplitAtLine(line, true); }

		/// <summary>Keeps the parts of the regions below a line.</summary>
		public void SplitBelowLine(LineEq line) { SplitAtLine(line, false); }

		private void SplitAtLine(LineEq line, bool above)
		{
			List<Region2D> kept = new List<Region2D>();
			foreach (Region2D r in InnerList)
				kept.AddRange(r.Split(new Region2D.Edge(line, r.XStart, r.XEnd), above));
			InnerList.Clear();
			InnerList.AddRange(kept);
		}

		#endregion

		#region Extents

		public bool IsEmpty() { return Count == 0; }

		public float StartMostX { get { float v = float.MaxValue; foreach (Region2D r in this) v = Math.Min(v, r.XStart); return v; } }
		public float EndMostX { get { float v = float.MinValue; foreach (Region2D r in this) v = Math.Max(v, r.XEnd); return v; } }
		public float TopMostY { get { float v = float.MinValue; foreach (Region2D r in this) v = Math.Max(v, r.YTop); return v; } }
		public float BottomMostY { get { float v = float.MaxValue; foreach (Region2D r in this) v = Math.Min(v, r.YBtm); return v; } }

		/// <summary>The rectangle around all the regions, or null when there are none.</summary>
		public Region2D BoundingRegion
		{
			get
			{
				if (Count == 0) return null;
				return new Region2D(StartMostX, BottomMostY, TopMostY, EndMostX, BottomMostY, TopMostY);
			}
		}

		/// <summary>The highest of the regions' bottoms.</summary>
		public float FindHighestBottomOfRegions()
		{
			float v = float.MinValue;
			foreach (Region2D r in this) v = Math.Max(v, Math.Max(r.BtmStartPt.Y, r.BtmEndPt.Y));
			return v;
		}

		/// <summary>The lowest of the regions' tops.</summary>
		public float FindLowestTopOfRegions()
		{
			float v = float.MaxValue;
			foreach (Region2D r in this) v = Math.Min(v, Math.Min(r.TopStartPt.Y, r.TopEndPt.Y));
			return v;
		}

		public Region2D GetBottomMostRegion()
		{
			Region2D best = null;
			foreach (Region2D r in this) if (best == null || r.YBtm < best.YBtm) best = r;
			return best;
		}

		public Region2D GetTopMostRegion()
		{
			Region2D best = null;
			foreach (Region2D r in this) if (best == null || r.YTop > best.YTop) best = r;
			return best;
		}

		/// <summary>The highest top point at x of the regions there (null when none holds x).</summary>
		public FPoint GetTopMostPoint(float x)
		{
			FPoint best = null;
			foreach (Region2D r in this)
				if (r.IsXinRange(x) && (best == null || r.GetTopPointAtX(x).Y > best.Y)) best = r.GetTopPointAtX(x);
			return best;
		}

		/// <summary>The lowest bottom point at x of the regions there (null when none holds x).</summary>
		public FPoint GetBtmMostPoint(float x)
		{
			FPoint best = null;
			foreach (Region2D r in this)
				if (r.IsXinRange(x) && (best == null || r.GetBtmPointAtX(x).Y < best.Y)) best = r.GetBtmPointAtX(x);
			return best;
		}

		/// <summary>As GetTopMostPoint; past the regions, the nearest one's top line carried on to x.</summary>
		public FPoint GetTopMostPointExtended(float x)
		{
			FPoint pt = GetTopMostPoint(x);
			Region2D nearest = Nearest(x);
			return pt ?? (nearest == null ? null : nearest.GetTopPointAtX(x));
		}

		/// <summary>As GetBtmMostPoint; past the regions, the nearest one's bottom line carried on to x.</summary>
		public FPoint GetBtmMostPointExtended(float x)
		{
			FPoint pt = GetBtmMostPoint(x);
			Region2D nearest = Nearest(x);
			return pt ?? (nearest == null ? null : nearest.GetBtmPointAtX(x));
		}

		private Region2D Nearest(float x)
		{
			Region2D best = null;
			float bestDist = float.MaxValue;
			foreach (Region2D r in this)
			{
				float d = Math.Max(r.XStart - x, x - r.XEnd);
				if (d < bestDist) { bestDist = d; best = r; }
			}
			return best;
		}

		/// <summary>The highest top at x (the lowest float when no region holds x).</summary>
		public float GetTallestYFromX(float x)
		{
			FPoint pt = GetTopMostPoint(x);
			return pt == null ? float.MinValue : pt.Y;
		}

		/// <summary>A region from one x to another under the set's top and over its bottom there,
		/// carried on past the regions where needed.</summary>
		public Region2D GetExtendedRegion(float from, float to)
		{
			if (Count == 0) return null;
			return new Region2D(from, GetBtmMostPointExtended(from).Y, GetTopMostPointExtended(from).Y,
								to, GetBtmMostPointExtended(to).Y, GetTopMostPointExtended(to).Y);
		}

		#endregion

		#region Queries

		public Region2DCollection GetEverythingTowardsStart(float x) { return GetEverythingBetween(float.MinValue, x); }

		public Region2DCollection GetEverythingTowardsEnd(float x) { return GetEverythingBetween(x, float.MaxValue); }

		/// <summary>The parts of the regions between two x values.</summary>
		public Region2DCollection GetEverythingBetween(float from, float to)
		{
			Region2DCollection result = new Region2DCollection();
			foreach (Region2D r in this)
			{
				Region2D part = r.ClipX(Math.Min(from, to), Math.Max(from, to));
				if (part != null) result.__AddFast(part);
			}
			return result;
		}

		/// <summary>The parts of the regions outside two x values.</summary>
		public Region2DCollection GetEverythingExcludingBetween(float from, float to)
		{
			Region2DCollection result = GetEverythingTowardsStart(Math.Min(from, to));
			result.Add(GetEverythingTowardsEnd(Math.Max(from, to)));
			return result;
		}

		/// <summary>The parts of the regions above a height.</summary>
		public Region2DCollection GetEverythingAbove(float y) { return Split(y, true); }

		/// <summary>The parts of the regions below a height.</summary>
		public Region2DCollection GetEverythingBelow(float y) { return Split(y, false); }

		/// <summary>The parts of the regions above a line (a sloped top or bottom line of the wall).</summary>
		public Region2DCollection GetEverythingAbove(LineEq line) { return Split(line, true); }

		/// <summary>The parts of the regions below a line.</summary>
		public Region2DCollection GetEverythingBelow(LineEq line) { return Split(line, false); }

		private Region2DCollection Split(LineEq line, bool above)
		{
			Region2DCollection result = new Region2DCollection();
			foreach (Region2D r in this)
				foreach (Region2D part in r.Split(new Region2D.Edge(line, r.XStart, r.XEnd), above))
					result.__AddFast(part);
			return result;
		}

		private Region2DCollection Split(float y, bool above)
		{
			Region2DCollection result = new Region2DCollection();
			foreach (Region2D r in this)
				foreach (Region2D part in r.Split(new Region2D.Edge(r.XStart, y, r.XEnd, y), above))
					result.__AddFast(part);
			return result;
		}

		/// <summary>The regions whose x range holds x (whole).</summary>
		public Region2DCollection GetRegionsWithXValue(float x)
		{
			Region2DCollection result = new Region2DCollection();
			foreach (Region2D r in this) if (r.IsXinRange(x)) result.__AddFast(r);
			return result;
		}

		/// <summary>The regions whose height range holds y (whole).</summary>
		public Region2DCollection GetRegionsWithYValue(float y)
		{
			Region2DCollection result = new Region2DCollection();
			foreach (Region2D r in this)
				if (y >= r.YBtm - Units.ToleranceDistance && y <= r.YTop + Units.ToleranceDistance) result.__AddFast(r);
			return result;
		}

		/// <summary>The unbroken run of regions from the first one that reaches past x, toward the end.</summary>
		public Region2DCollection GetContinuousRegionsTowardsEnd(float x)
		{
			List<Region2D> sorted = SortedByX();
			Region2DCollection result = new Region2DCollection();
			foreach (Region2D r in sorted)
			{
				if (r.XEnd <= x + Units.ToleranceDistance) continue;
				if (result.Count > 0 && r.XStart > result.EndMostX + Units.ToleranceDistance) break;
				result.__AddFast(r);
			}
			return result;
		}

		/// <summary>The unbroken run of regions from the last one that starts before x, toward the start.</summary>
		public Region2DCollection GetContinuousRegionsTowardsStart(float x)
		{
			List<Region2D> sorted = SortedByX();
			sorted.Reverse();
			Region2DCollection result = new Region2DCollection();
			foreach (Region2D r in sorted)
			{
				if (r.XStart >= x - Units.ToleranceDistance) continue;
				if (result.Count > 0 && r.XEnd < result.StartMostX - Units.ToleranceDistance) break;
				result.InnerList.Insert(0, r);
			}
			return result;
		}

		/// <summary>True when the regions leave no gap along x between the first start and the last end.</summary>
		public bool IsHorizontallyContinuous()
		{
			List<Region2D> sorted = SortedByX();
			float reach = float.MinValue;
			foreach (Region2D r in sorted)
			{
				if (reach != float.MinValue && r.XStart > reach + Units.ToleranceDistance) return false;
				reach = Math.Max(reach, r.XEnd);
			}
			return true;
		}

		private List<Region2D> SortedByX()
		{
			List<Region2D> sorted = new List<Region2D>(this);
			sorted.Sort((a, b) => a.XStart.CompareTo(b.XStart));
			return sorted;
		}

		/// <summary>Of the regions stacked with a region (sharing its x range, itself included), the one
		/// whose middle lies nearest a line.</summary>
		public Region2D GetClosestStackedRegion(Region2D region, LineEq line)
		{
			Region2D best = null;
			float bestDist = float.MaxValue;
			foreach (Region2D r in this)
			{
				if (r != region && !r.IsStackedWith(region)) continue;
				FPoint mid = new FPoint(r.CenterX, (r.GetBtmPointAtX(r.CenterX).Y + r.GetTopPointAtX(r.CenterX).Y) / 2);
				float d = line.Distance(mid);
				if (d < bestDist) { bestDist = d; best = r; }
			}
			return best;
		}

		public bool Intersects(Region2D region)
		{
			foreach (Region2D r in this) if (r.Intersects(region)) return true;
			return false;
		}

		public bool Intersects(Region2DCollection regions) { return Intersects(regions, Units.ToleranceDistance); }

		public bool Intersects(Region2DCollection regions, float tolerance)
		{
			foreach (Region2D r in this)
				foreach (Region2D other in regions)
					if (r.Intersects(other, tolerance)) return true;
			return false;
		}

		/// <summary>True when part of the segment lies within one of the regions (crossing it or inside it;
		/// part 204's blocking asks it of a member's centre segment).</summary>
		public bool Overlaps(LineSeg segment)
		{
			if (segment == null) return false;
			foreach (Region2D r in this)
				if (new PolygonN(r.RegionPolygon).IsLineIntersectingOrInside(segment)) return true;
			return false;
		}

		/// <summary>True when the set holds a region with the same corners.</summary>
		public bool ContainsExplicitly(Region2D region)
		{
			foreach (Region2D r in this) if (r.IsSameAs(region)) return true;
			return false;
		}

		#endregion

		/// <summary>
		/// The height of the regions' top line at x: the highest top of the regions that span x
		/// (within the tolerance); 0 when none spans it (part 186's elevation offsets).
		/// </summary>
		public double GetHeightAtX(float x)
		{
			bool found = false;
			float height = 0;
			foreach (Region2D r in this)
			{
				if (x >= r.XStart - Units.ToleranceDistance && x <= r.XEnd + Units.ToleranceDistance)
				{
					float h = r.GetHeightAtX(x);
					height = found ? Math.Max(height, h) : h;
					found = true;
				}
			}
			return height;
		}
	}
}
