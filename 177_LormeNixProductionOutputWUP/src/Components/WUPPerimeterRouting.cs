/*
 * Turns merged sheathing or decking outlines into perimeter routing paths and writes them,
 * together with beam-pocket and blocking-area routings, to a stream. The static factories build
 * one instance per merged polygon. RoutOpenings and RoutBeampockets then cut openings and beam
 * pockets out of the working polygon and record the edges that must not be routed. Write turns the
 * remaining sides into offset, extended line groups and emits them. Both Rout methods replace the
 * working polygon, and Write reads the ignore list that RoutOpenings fills, so both must run
 * before Write for their effects to reach the output.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using LormeNix.Production.Output.WUP.Enums;
using LormeNix.Production.Output.WUP.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LormeNix.Production.Output.WUP.Components
{
	public class WUPPerimeterRouting : WUPRouting
	{
		#region private

		/// <summary>
		/// Governs whether top sides are routed on non-floor products; when false, top sides are
		/// skipped entirely.
		/// </summary>
		private bool _isTrimTop;
		private bool _isTrimBottom;
		private bool _containDiagonal;
		/// <summary>
		/// Keeps the polygon as it was built in the constructor, even after RoutOpenings and
		/// RoutBeampockets replace the working polygon.
		/// </summary>
		private PolygonN _basePerimeterRoutingPolygon;
		/// <summary>
		/// Working outline that the Rout methods reshape and Write routes; it is always kept in
		/// clockwise order.
		/// </summary>
		private PolygonN _perimeterRoutingPolygon;
		/// <summary>
		/// Hole polygons whose edges are skipped when the perimeter lines are generated, filled by
		/// RoutOpenings.
		/// </summary>
		private List<PolygonN> _ignorePolygonList = new List<PolygonN>();
		private List<WUPBlockingAreaRouting> _blockingAreaRoutings = new List<WUPBlockingAreaRouting>();
		private List<WUPBeampocketRouting> _beampocketRoutings = new List<WUPBeampocketRouting>();

		#endregion

		#region constructor

		public WUPPerimeterRouting(PolygonN perimeterPolygon, double sheathingDepth, double spacing, bool trimTop, bool trimBottom, string trimmingType)
			: base(trimmingType, sheathingDepth)	
		{	
			_isTrimTop = trimTop;
			_isTrimBottom = trimBottom;
			// Clockwise ordering makes upward and downward sides correspond to the two vertical
			// flanks, which the sign choice for the X offset relies on; the whole outline is
			// shifted by spacing along X.
			_perimeterRoutingPolygon = WUPGeometryHelper.OrderPolygonClockwise(perimeterPolygon).Translation((float)spacing, 0);
            _basePerimeterRoutingPolygon = _perimeterRoutingPolygon;
            // A single side that is neither vertical nor horizontal within tolerance marks the
            // whole polygon as diagonal, and that disables the over/under routing offset for every
            // side.
            _containDiagonal = _perimeterRoutingPolygon.Sides.Any(s => !s.IsVertical(LormeNix.ProductionShared.Geometry.Tolerance.Distance) && !s.IsHorizontal(LormeNix.ProductionShared.Geometry.Tolerance.Distance));
		}

        public PolygonN BasePerimeterRoutingPolygon { get => _basePerimeterRoutingPolygon; set => _basePerimeterRoutingPolygon = value; }

        public PolygonN PerimeterRoutingPolygon { get => _perimeterRoutingPolygon; set => _perimeterRoutingPolygon = value; }
        public bool ContainDiagonal { get => _containDiagonal; set => _containDiagonal = value; }
        #endregion

        #region public

        public override void Write(StreamWriter writer, WUPScheme scheme)
		{
			// Each group is a run of connected points; groups with fewer than two points cannot
			// form a segment and are dropped.
			var routingPointsGroups = WritePerimeterRoutingWithSchemeValue(scheme);

			foreach(var routingPoints in routingPointsGroups)
			{
                if (routingPoints.Count >= 2)
                {
                    WriteContinuousPoints(writer, routingPoints, this.Type, scheme.IsIncludeDecimals);
                }
			}

			// Blocking areas are written left to right by their leftmost X, while beam-pocket
			// routings keep the order in which RoutBeampockets added them.
			foreach (var br in _blockingAreaRoutings.OrderBy(r => r.BlockingAreaPolygon.Left()))
			{
				br.Write(writer, scheme);
			}

			foreach (var br in _beampocketRoutings)
			{
				br.Write(writer, scheme);
			}

			writer.Flush();
		}

		#endregion

        #region private

        /// <summary>
        /// Treats a side as top when either endpoint reaches the lower of the two flank tops. For
        /// example, a left flank up to 2400 and a right flank up to 3000 give topY 2400, so a
        /// sloped side from (0,2400) to (W,3000) counts as top. Needs at least one left and one
        /// right side, since Max over an empty sequence throws.
        /// </summary>
        private bool IsTopLine(PolygonN polygon,LineSeg line)
        {
           
            var leftTopY = polygon.Sides.Where(s => IsLeftLine(polygon, s)).Max(s => Math.Max(s.StartPoint.Y, s.EndPoint.Y));
           
            var rightTopY = polygon.Sides.Where(s => IsRightLine(polygon, s)).Max(s => Math.Max(s.StartPoint.Y, s.EndPoint.Y));
             
            var topY = Math.Min(leftTopY, rightTopY);
            return line.StartPoint.Y.IsGreaterThanOrEqual(topY, LormeNix.ProductionShared.Geometry.Tolerance.Distance) || line.EndPoint.Y.IsGreaterThanOrEqual(topY, LormeNix.ProductionShared.Geometry.Tolerance.Distance);
           
        }

        /// <summary>
        /// Mirror of IsTopLine: the threshold is the higher of the two flank bottoms, and a side is
        /// bottom when either endpoint is at or below it.
        /// </summary>
        private bool IsBottomLine(PolygonN polygon, LineSeg line)
        {
            var leftBottomY = polygon.Sides.Where(s => IsLeftLine(polygon, s)).Min(s => Math.Min(s.StartPoint.Y, s.EndPoint.Y));

            var rightBottomY = polygon.Sides.Where(s => IsRightLine(polygon, s)).Min(s => Math.Min(s.StartPoint.Y, s.EndPoint.Y));

            var bottomY = Math.Max(leftBottomY, rightBottomY);
            return line.StartPoint.Y.IsLessThanOrEqual(bottomY, LormeNix.ProductionShared.Geometry.Tolerance.Distance) || line.EndPoint.Y.IsLessThanOrEqual(bottomY, LormeNix.ProductionShared.Geometry.Tolerance.Distance);
        }

        /// <summary>
        /// Only X coordinates are compared, against the two leftmost points. An upward side must
        /// run from the first to the second point and any other side from the second to the first,
        /// so a horizontal side falls into the second branch.
        /// </summary>
        private bool IsLeftLine(PolygonN polygon, LineSeg line)
        {
            var twoMostLeftePoints = polygon.Points.TwoMostLeftPoints();
            if(line.LineDirection.Y > 0)
            {
                return line.StartPoint.X.IsEqual(twoMostLeftePoints.ElementAt(0).X, LormeNix.ProductionShared.Geometry.Tolerance.Distance) && line.EndPoint.X.IsEqual(twoMostLeftePoints.ElementAt(1).X, LormeNix.ProductionShared.Geometry.Tolerance.Distance);
            }
            else
            {
                return line.StartPoint.X.IsEqual(twoMostLeftePoints.ElementAt(1).X, LormeNix.ProductionShared.Geometry.Tolerance.Distance) && line.EndPoint.X.IsEqual(twoMostLeftePoints.ElementAt(0).X, LormeNix.ProductionShared.Geometry.Tolerance.Distance);
            }

        }

        /// <summary>
        /// Same test as IsLeftLine, using the two rightmost points instead.
        /// </summary>
        private bool IsRightLine(PolygonN polygon, LineSeg line)
        {
            var twoMostLeftePoints = polygon.Points.TwoMostRightPoints();
            if (line.LineDirection.Y > 0)
            {
                return line.StartPoint.X.IsEqual(twoMostLeftePoints.ElementAt(0).X, LormeNix.ProductionShared.Geometry.Tolerance.Distance) && line.EndPoint.X.IsEqual(twoMostLeftePoints.ElementAt(1).X, LormeNix.ProductionShared.Geometry.Tolerance.Distance);
            }
            else
            {
                return line.StartPoint.X.IsEqual(twoMostLeftePoints.ElementAt(1).X, LormeNix.ProductionShared.Geometry.Tolerance.Distance) && line.EndPoint.X.IsEqual(twoMostLeftePoints.ElementAt(0).X, LormeNix.ProductionShared.Geometry.Tolerance.Distance);
            }
        }

        private List<List<FPoint>> WritePerimeterRoutingWithSchemeValue(WUPScheme scheme)
		{
            // Floor outlines are routed exactly as they are, with no offsets, no extension, no
            // trim flags and no ignore list.
            if(scheme.ProductType == WUPProductType.Floor)
			{
                return _perimeterRoutingPolygon.Sides.ToList().GroupContinuousPoints();
			}

            var routingLines = new List<LineSeg>();

            foreach (var baseLine in _perimeterRoutingPolygon.Sides) 
			{
				// Sides lying on an edge of an opening hole are left unrouted, so the opening
				// trimming handles them.
				if (_ignorePolygonList.Any(p => p.IsLineSegmentContainedOnPolygonEdge(baseLine))) 
				{
					continue;
				}
				else
				{
                    //Move start and end point of per line 
                    var startPoint = baseLine.StartPoint;
                    var endPoint = baseLine.EndPoint;
                    float x = 0, y = 0;
                    // With a diagonal present, x and y stay 0, so the sides are only lengthened by
                    // the over/under cut. Otherwise an upward side moves by -rout in X and a
                    // downward side by +rout, and a horizontal side gets x 0. For example, rout 3
                    // moves an upward left flank at X 0 to X -3.
                    if (!_containDiagonal)
                    {
                        if (baseLine.LineDirection.Y > 0)
                        {
                            x = -scheme.PerimeterOverUnderRout;
                        }
                        else if (baseLine.LineDirection.Y < 0)
                        {
                            x = scheme.PerimeterOverUnderRout;
                        }

                        y = scheme.PerimeterOverUnderRout;
                    }
                    // Flanks are tested before top and bottom, so a side that matches both is
                    // treated as a flank and shifted only in X.
                    if (IsLeftLine(_perimeterRoutingPolygon, baseLine))
                    {
                        startPoint = new FPoint(startPoint.X + x, startPoint.Y);
                        endPoint = new FPoint(endPoint.X + x, endPoint.Y);
                    }
                    else if (IsRightLine(_perimeterRoutingPolygon, baseLine))
                    {
                        startPoint = new FPoint(startPoint.X + x, startPoint.Y);
                        endPoint = new FPoint(endPoint.X + x, endPoint.Y);
                    }
                    else if (IsTopLine(_perimeterRoutingPolygon, baseLine))
                    {
                        if (!_isTrimTop)
                        {
                            continue;
                        }
                        startPoint = new FPoint(startPoint.X + x, startPoint.Y + y);
                        endPoint = new FPoint(endPoint.X + x, endPoint.Y + y);
                    }
                    else if (IsBottomLine(_perimeterRoutingPolygon, baseLine))
                    {
                        if (!_isTrimBottom)
                        {
                            continue;
                        }
                        // Bottom sides move down by y, the opposite direction from top sides.
                        startPoint = new FPoint(startPoint.X + x, startPoint.Y - y);
                        endPoint = new FPoint(endPoint.X + x, endPoint.Y - y);
                    }
                    else
                    {
                        // Inner sides, such as steps or notches, are routed as they are, without
                        // offset or extension.
                        routingLines.Add(baseLine);
                        continue;
                    }

                    var line = new LineSeg(startPoint, endPoint);
                    // Both ends are lengthened by the same over/under cut, so the cut runs past
                    // the corners.
                    line = line.ExtendStartByLength(scheme.PerimeterOverUnderCut).ExtendEndByLength(scheme.PerimeterOverUnderCut);

                    routingLines.Add(line);
                }
            }
            return routingLines.GroupContinuousPoints();
		}

		public void RoutBeampockets(IEnumerable<IOutputAssemblyRecord> beampocketList, double spacing,  double topPlateMinY, double bottomPlateMaxY, double sheathingDepth, IEnumerable<PolygonN> topPlatePolygonList)
		{
			// Works on a copy so each beam pocket is clipped against the outline as already
			// reduced by earlier pockets; the result is stored only after the loop.
			var beampocketHoles = beampocketList.SelectMany(b => b.GetBeampocketHoles(spacing, topPlateMinY, bottomPlateMaxY));

            var tempbasePerimeterRoutingPolygon = new PolygonN(_perimeterRoutingPolygon);
			foreach (var beampocketHole in beampocketHoles)
			{
                if (tempbasePerimeterRoutingPolygon.IsAnyPointInsideOrTouching(beampocketHole))
				{
                    var beampocketRoutPolygon = GetBeampocketRoutPolygon(tempbasePerimeterRoutingPolygon, beampocketHole);
					// The blocking area is computed from the raw hole and the top plates,
					// independent of whether the pocket is routed separately or cut into the
					// perimeter.
					var beampocketBlockingAreaPolygon = GetBeampocketBlockingAreaPolygon(beampocketHole, spacing, topPlatePolygonList).OrderPolygonCounterClockwise();
                    // The separation test is run against the polygon as it stood before this call,
                    // not against the reduced copy.
                    if (IsRoutBeampocketSeparate(beampocketHole, beampocketRoutPolygon, _perimeterRoutingPolygon, topPlatePolygonList))
                    {
                        _beampocketRoutings.Add(new WUPBeampocketRouting(beampocketHole.OrderPolygonCounterClockwise(), beampocketBlockingAreaPolygon, this.Type, sheathingDepth));
                    }
                    else
                    {
                        // Subtraction may yield several pieces; only the first is kept as the new
                        // working outline.
                        tempbasePerimeterRoutingPolygon = (tempbasePerimeterRoutingPolygon - beampocketRoutPolygon).ToArray().Select(p => p as PolygonN).First();
                        _blockingAreaRoutings.Add(new WUPBlockingAreaRouting(beampocketBlockingAreaPolygon, sheathingDepth));
                    }
				}
			}
            _perimeterRoutingPolygon = tempbasePerimeterRoutingPolygon.OrderPolygonClockwise();
        }

        /// <summary>
        /// A pocket is routed on its own only when it lies wholly inside the perimeter and its rout
        /// polygon reaches at least 38.1 above the highest top plate. For example, a rout top of
        /// 2500 over a plate top of 2440 gives 60, so it is separate. Needs a non-empty plate list,
        /// since Max over an empty sequence throws.
        /// </summary>
        private bool IsRoutBeampocketSeparate(PolygonN beampocketBasePolygon, PolygonN beampocketRoutPolygon, PolygonN perimeterPolygon, IEnumerable<PolygonN> topPlatePolygonList)
        {
            if (!perimeterPolygon.CompletelyContains(beampocketBasePolygon))
            {
                return false;
            }
            if(((double)(beampocketRoutPolygon.Top() - topPlatePolygonList.Max(t => t.Top()))).IsGreaterThanOrEqual(38.1, LormeNix.ProductionShared.Geometry.Tolerance.Distance))
            {
                return true;
            }
            return false;
        }

		/// <summary>
		/// Builds a rectangle spanning the hole's X range from the hole's bottom up to the
		/// perimeter top, then clips the perimeter to it, so the cut runs from the pocket to the
		/// top edge.
		/// </summary>
		private PolygonN GetBeampocketRoutPolygon(PolygonN perimeterPolygon, PolygonN beampocketPolygon)
		{
			float left, right, bottom, top;
			beampocketPolygon.CalcBounds(out left, out right, out bottom, out top);
			var top2 = perimeterPolygon.Top();
            var beampocketPolygon2 = WUPGeometryHelper.MakeRectanglePolygon(left, right, bottom, top2);
			return perimeterPolygon.ClipConvexToConvex(beampocketPolygon2);
		}

		/// <summary>
		/// Each hole side that lies on a top plate edge is pulled in by the plate's height. For
		/// example, a plate from Y 2400 to 2438 shifts that side by -38. Plates are first shifted
		/// by spacing to match the routing coordinates.
		/// </summary>
		private PolygonN GetBeampocketBlockingAreaPolygon(PolygonN beampocketPolygon, double spacing, IEnumerable<PolygonN> topPlatePolygonList)
        {
            var result = new PolygonN(beampocketPolygon);
            foreach (var t in topPlatePolygonList)
            {
                var topPlatePolygon = t.Translation((float)spacing, 0);

                foreach (var line in result.Sides)
                {
                    if (topPlatePolygon.IsLineSegmentContainedOnPolygonEdge(line))
                    {
                        var shiftValue = topPlatePolygon.Top() - topPlatePolygon.Bottom();

                        result.ShiftEdge(line, -shiftValue);
                    }
                }
            }

			return result;
        }

		public void RoutOpenings(IEnumerable<IOutputOpeningHole> openingHoles, IOutputWallSheetZoneRecord sheetZone, WUPScheme scheme, double spacing)
        {
			var tempPerimeterPolygon = new PolygonN(_perimeterRoutingPolygon);

            foreach (var opening in openingHoles)
            {
                var openingHolePolygon = WUPGeometryHelper.GetOpeningHolePolygon(opening);
                // Only negative holdbacks are applied, and each one enlarges the hole outward.
                // Bounds are taken once, so matching uses the original extents. For example,
                // LeftEdgeHoldBack -10 moves points on a right bound at 900 to 910.
                if (!WUPCommonHelper.IsAllHoldbacksZero(sheetZone))
                {
                    
                    var points = new FPoint[openingHolePolygon.Points.Length];
                    openingHolePolygon.Points.CopyTo(points, 0);
                    float left, right, bottom, top;
                    openingHolePolygon.CalcBounds(out left, out right, out bottom, out top);
                    for (int i = 0; i < points.Count(); i++)
                    {
                        if(points[i].X.IsEqual(right, Tolerance.Distance)&& sheetZone.LeftEdgeHoldBack.IsLessThan(0, Tolerance.Distance))
                        {
                            points[i] = new FPoint(points[i].X - sheetZone.LeftEdgeHoldBack, points[i].Y);
                        }
                        if (points[i].Y.IsEqual(top, Tolerance.Distance) && sheetZone.TopEdgeHoldBack.IsLessThan(0, Tolerance.Distance))
                        {
                            points[i] = new FPoint(points[i].X, points[i].Y - sheetZone.TopEdgeHoldBack);
                        }
                        if (points[i].X.IsEqual(left, Tolerance.Distance) && sheetZone.RightEdgeHoldBack.IsLessThan(0, Tolerance.Distance))
                        {
                            points[i] = new FPoint(points[i].X + sheetZone.RightEdgeHoldBack, points[i].Y);
                        }
                        if (points[i].Y.IsEqual(bottom, Tolerance.Distance) && sheetZone.BottomEdgeHoldBack.IsLessThan(0, Tolerance.Distance))
                        {
                            points[i] = new FPoint(points[i].X, points[i].Y + sheetZone.BottomEdgeHoldBack);
                        }
                    }
                   
                    openingHolePolygon = new PolygonN(points.ToArray());
                }
				// The holdback step works in unshifted coordinates, and the final hole is shifted
				// by spacing like the perimeter.
				openingHolePolygon = openingHolePolygon.Translation((float)spacing, 0);

				if ((sheetZone.SheetOpenings == 0 && WUPCommonHelper.IsAllHoldbacksZero(sheetZone)) ||
                    (sheetZone.SheetOpenings == 2 && opening.SheetThroughOpening == false))
				{
					// The hole is ignored unless trimming across the bottom is on, opening
					// trimming is set and equals perimeter trimming, and both over/under values
					// are zero; only in that case do its edges stay in the perimeter routing.
					if (!scheme.TrimAcrossBottom || scheme.SelectedOpeningTrimming == "None" || scheme.SelectedOpeningTrimming != scheme.SelectedPerimeterTrimming || !scheme.PerimeterOverUnderCut.IsZero(LormeNix.ProductionShared.Geometry.Tolerance.Distance) || !scheme.PerimeterOverUnderRout.IsZero(LormeNix.ProductionShared.Geometry.Tolerance.Distance))
					{
                        _ignorePolygonList.Add(openingHolePolygon);
					}
                }
                else if (!scheme.TrimAcrossBottom)
                {
                    _ignorePolygonList.Add(openingHolePolygon);
                    // With no bottom trimming, only doorway holes are cut from the outline; other
                    // holes are just ignored.
                    if (WUPCommonHelper.IsDoorWay(opening))
                    {
                        tempPerimeterPolygon = (tempPerimeterPolygon - openingHolePolygon).ToArray().Select(p => p as PolygonN).First();
                    }
                }
                else if (scheme.SelectedOpeningTrimming != "None")
				{
                    // Counts the hole's vertices strictly inside the outline; a count strictly
                    // between zero and all vertices means the hole straddles the perimeter edge.
                    int containsPointCount = openingHolePolygon.Points.Count(s => tempPerimeterPolygon.IsPointInside(s,false));

					if (containsPointCount > 0 && containsPointCount < openingHolePolygon.Points.Count() && !WUPCommonHelper.IsDoorWay(opening))
					{
						_ignorePolygonList.Add(openingHolePolygon);
                        tempPerimeterPolygon = (tempPerimeterPolygon - openingHolePolygon).ToArray().Select(p => p as PolygonN).First();
                    }
                }
            }
            // Clockwise order is restored after subtraction, since the side classification depends
            // on it.
            _perimeterRoutingPolygon = tempPerimeterPolygon.OrderPolygonClockwise();
        }
		#endregion

		#region create

		/// <summary>
		/// Polygons come from GetMemberPolygon(true) and are merged first, so adjacent sheets form
		/// one routing outline; trim flags and trimming type come from the scheme.
		/// </summary>
		public static List<WUPPerimeterRouting> CreateRouting(IEnumerable<IOutputMemberRecord> sheathingMemberList, WUPScheme scheme, double spacing, double sheathingDepth)
		{
			var sheathingPolygons = sheathingMemberList.Select(s => s.GetMemberPolygon(true));

			var result = new List<WUPPerimeterRouting>();

			foreach (var polygon in sheathingPolygons.MergePolygons())
			{
				result.Add(new WUPPerimeterRouting(polygon, sheathingDepth, spacing, scheme.TrimAcrossTop, scheme.TrimAcrossBottom, scheme.SelectedPerimeterTrimming));
			}

			return result;
		}

		/// <summary>
		/// Lazy iterator: merging runs on each enumeration, and every instance yields new objects.
		/// Top and bottom trimming are forced on, but Write ignores them for floor products anyway.
		/// </summary>
		public static IEnumerable<WUPPerimeterRouting> CreateFloorRoutings(IEnumerable<IOutputMemberRecord> deckings, WUPScheme scheme, double spacing, double sheathingDepth)
		{
            var sheathingPolygons = deckings.Select(sheathing => sheathing.GetMemberPolygon(true));

			foreach (var polygon in sheathingPolygons.MergePolygons())
			{
				yield return new WUPPerimeterRouting(polygon, sheathingDepth, spacing, true, true, scheme.FloorPerimeterTrimming);
			}
		}

		#endregion
	}
}
