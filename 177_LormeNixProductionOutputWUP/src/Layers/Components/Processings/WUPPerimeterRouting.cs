/*
 * Builds the sheathing perimeter rout lines for a panel, plus the beampocket and blocking-area
 * routs attached to it, and writes them through a WUPWriter. The static factories CreateRouting
 * (walls) and CreateFloorRoutings (floors) turn layer or panel records into one instance per
 * perimeter polygon. Callers may then call RoutOpenings and RoutBeampockets, which reshape the
 * working perimeter polygon and fill the ignore list and sub-routing lists. Write reads that
 * shared state, so those calls must come before Write for their effects to appear. TranslateX
 * moves all of this state together.
 */
using LormeNix.Production.Output.WUP.Enums;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.CommonUtilities.Extensions;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Production.Output.WUP.Layers.Components.Processings
{
  /// <summary>
  /// A perimeter rout for one polygon that writes its own shifted and extended sides, followed by
  /// the blocking-area and beampocket routs collected by the other public methods.
  /// </summary>
  public class WUPPerimeterRouting : WUPRouting
  {
    /// <summary>
    /// Polygons from RoutOpenings. A perimeter side lying on the edge of any of them is left out of
    /// the wall output. TranslateX shifts these polygons together with the perimeter.
    /// </summary>
    private List<PolygonN> _ignorePolygonList = new List<PolygonN>();
    /// <summary>
    /// True when any side is neither vertical nor horizontal within tolerance. In that case
    /// GetShiftDistances returns zero shifts, so no side is offset.
    /// </summary>
    private bool _containDiagonal;
    /// <summary>
    /// Flags saying which classified sides (left, right, top, bottom) are written. Sides that fit
    /// no class are written regardless of these flags.
    /// </summary>
    private WUPCutSides _routingSides;
    /// <summary>
    /// The clockwise polygon as built by the constructor. RoutOpenings and RoutBeampockets replace
    /// only the working polygon, so this one keeps the pre-cut outline unless the setter is used.
    /// </summary>
    private PolygonN _basePerimeterRoutingPolygon;
    /// <summary>
    /// Working polygon that Write traces. The Rout methods rebuild it and order it clockwise each
    /// time they finish.
    /// </summary>
    private PolygonN _perimeterRoutingPolygon;
    private List<WUPBlockingAreaRouting> _blockingAreaRoutings = new List<WUPBlockingAreaRouting>();
    private List<WUPBeampocketRouting> _beampocketRoutings = new List<WUPBeampocketRouting>();

    #region constructor
    public WUPPerimeterRouting(PolygonN perimeterPolygon, double sheathingDepth, WUPCutSides routingSides, WUPTrimType trimType, double zPosition)
      : base(trimType, sheathingDepth, zPosition, 121)
    {
      _routingSides = routingSides;
      // Orders the input clockwise so that it has the same winding the Rout methods restore after
      // reshaping it.
      _perimeterRoutingPolygon = WUPGeometryHelper.OrderPolygonClockwise(perimeterPolygon);
      _basePerimeterRoutingPolygon = _perimeterRoutingPolygon;
      // Computed once from the original polygon. Later cuts to _perimeterRoutingPolygon do not
      // recompute it.
      _containDiagonal = _perimeterRoutingPolygon.Sides.Any(s => !s.IsVertical(Tolerance.Distance) && !s.IsHorizontal(Tolerance.Distance));

    }
    #endregion

    #region propeties
    public PolygonN BasePerimeterRoutingPolygon
    {
      get { return _basePerimeterRoutingPolygon; }
      set { _basePerimeterRoutingPolygon = value; }
    }
    public PolygonN PerimeterRoutingPolygon
    {
      get { return _perimeterRoutingPolygon; }
      set { _perimeterRoutingPolygon = value; }
    }
    public bool ContainDiagonal
    {
      get { return _containDiagonal; }
      set { _containDiagonal = value; }
    }
    #endregion

    #region public methods
    /// <summary>
    /// Perimeter runs are written first, skipping any run with fewer than two points. Blocking
    /// areas follow, sorted left to right by their polygon's left edge, and beampockets come last
    /// in the order they were added.
    /// </summary>
    public override void Write(WUPWriter writer)
    {
      foreach (var pointList in GetPerimeterRoutingPoints(writer.Scheme))
      {
        if (pointList.Count >= 2)
          WriteContinuousPoints(writer, pointList, Type);
      }

      foreach (var blockingAreaRouting in _blockingAreaRoutings.OrderBy(r => r.BlockingAreaPolygon.Left()))
        blockingAreaRouting.Write(writer);
      foreach (var beampocketRouting in _beampocketRoutings)
        beampocketRouting.Write(writer);
    }

    /// <summary>
    /// The shift is decided by the _containDiagonal field. With no diagonal sides, shiftY is
    /// PerimeterOverUnderRout. shiftX is minus that value for sides running upward, plus it for
    /// sides running downward, and zero for horizontal sides. Example: with a rout of 3, a side
    /// going up gets shiftX −3 and shiftY 3. Any diagonal side makes both shifts zero.
    /// </summary>
    void GetShiftDistances(LineSeg line, bool containDiagonal, WUPScheme scheme, out float shiftX, out float shiftY)
    {
      shiftX = 0;
      shiftY = 0;

      if (!_containDiagonal)
      {
        if (line.LineDirection.Y > 0)
          shiftX = -scheme.PerimeterOverUnderRout;
        else if (line.LineDirection.Y < 0)
          shiftX = scheme.PerimeterOverUnderRout;
        shiftY = scheme.PerimeterOverUnderRout;
      }
    }

    /// <summary>
    /// Floors use the working polygon's sides as they are, with no shifting, classification or
    /// ignore list. Walls classify each side against the outermost top and bottom ranges before
    /// offsetting it.
    /// </summary>
    private List<List<FPoint>> GetPerimeterRoutingPoints(WUPScheme scheme)
    {
      if (scheme.ProductType == WUPProductType.Floor)
        return WUPGeometryHelper.GroupContinuousPoints(_perimeterRoutingPolygon.Sides.ToList());

      DirectedPolygon directedPolygon = new DirectedPolygon(_perimeterRoutingPolygon);

      int bottomOutSegLeftIndex;
      int bottomOutSegRightIndex;
      // Index range of the outermost bottom segments. These indexes, together with the top range,
      // drive every side classification below.
      directedPolygon.GetBottomSegmentsRange(out bottomOutSegLeftIndex, out bottomOutSegRightIndex);

      int topOutSegLeftIndex;
      int topOutSegRightIndex;
      directedPolygon.GetTopSegmentsRange(out topOutSegLeftIndex, out topOutSegRightIndex);

      List<LineSeg> pointList = new List<LineSeg>();
      foreach (var baseLine in directedPolygon.Polygon.Sides)
      {
        // Drops sides lying along an opening polygon that RoutOpenings marked to be ignored, so
        // the rout does not run across that opening's edge.
        if (_ignorePolygonList.Any(p => p.IsLineSegmentContainedOnPolygonEdge(baseLine)))
          continue;
        FPoint baseStartPoint = baseLine.StartPoint;
        FPoint baseEndPoint = baseLine.EndPoint;

        float shiftX;
        float shiftY;
        GetShiftDistances(baseLine, _containDiagonal, scheme, out shiftX, out shiftY);

        WUPCutSides cutSides = WUPCutSides.None;
        // Order matters: left and right are tested before top and bottom. A side matching both
        // kinds is treated as left or right and moved only in X.
        if (directedPolygon.IsLeftSegment(baseLine, bottomOutSegLeftIndex, bottomOutSegRightIndex, topOutSegLeftIndex, topOutSegRightIndex))
        {
          cutSides = WUPCutSides.Left;
          baseStartPoint = new FPoint(baseStartPoint.X + shiftX, baseStartPoint.Y);
          baseEndPoint = new FPoint(baseEndPoint.X + shiftX, baseEndPoint.Y);
        }
        else if (directedPolygon.IsRightSegment(baseLine, bottomOutSegLeftIndex, bottomOutSegRightIndex, topOutSegLeftIndex, topOutSegRightIndex))
        {
          cutSides = WUPCutSides.Right;
          baseStartPoint = new FPoint(baseStartPoint.X + shiftX, baseStartPoint.Y);
          baseEndPoint = new FPoint(baseEndPoint.X + shiftX, baseEndPoint.Y);
        }
        else if (directedPolygon.IsTopSegment(baseLine, topOutSegLeftIndex, topOutSegRightIndex))
        {
          cutSides = WUPCutSides.Top;
          // Top sides move up by shiftY and bottom sides move down by it. Example: with a rout of
          // 3 and no diagonals, a top side at y=100 is written at y=103.
          baseStartPoint = new FPoint(baseStartPoint.X + shiftX, baseStartPoint.Y + shiftY);
          baseEndPoint = new FPoint(baseEndPoint.X + shiftX, baseEndPoint.Y + shiftY);
        }
        else if (directedPolygon.IsBottomSegment(baseLine, bottomOutSegLeftIndex, bottomOutSegRightIndex))
        {
          cutSides = WUPCutSides.Bottom;
          baseStartPoint = new FPoint(baseStartPoint.X + shiftX, baseStartPoint.Y - shiftY);
          baseEndPoint = new FPoint(baseEndPoint.X + shiftX, baseEndPoint.Y - shiftY);
        }

        // Unclassified sides are kept unchanged and unextended, whatever the routing flags are.
        if (cutSides == WUPCutSides.None)
        {
          pointList.Add(baseLine);
        }
        else if (_routingSides.HasFlag(cutSides))
        {
          LineSeg lineSeg = new LineSeg(baseStartPoint, baseEndPoint);
          lineSeg = lineSeg.ExtendStartByLength(scheme.PerimeterOverUnderCut).ExtendEndByLength(scheme.PerimeterOverUnderCut);
          pointList.Add(lineSeg);
        }
      }

      // Joins the kept segments into lists of continuous points. Write then emits each list as one
      // connected path.
      return WUPGeometryHelper.GroupContinuousPoints(pointList);
    }

    /// <summary>
    /// Works on a copy of the perimeter and commits it, clockwise, only after all beampockets are
    /// processed. Each beampocket either becomes its own WUPBeampocketRouting, or has a notch cut
    /// from the perimeter and adds a blocking-area rout.
    /// </summary>
    public void RoutBeampockets(List<PolygonN> beampocketPolygonList, double sheathingDepth, IEnumerable<PolygonN> topPlatePolygonList, WUPScheme scheme)
    {
      PolygonN tempPerimeterPolygon = new PolygonN(_perimeterRoutingPolygon);

      foreach (var beampocketBasePolygon in beampocketPolygonList)
      {
        PolygonN beampocketRoutPolygon = new PolygonN(beampocketBasePolygon);

        // A non-zero BeampocketOverUnderRout shrinks the pocket by inflating it by the negative
        // amount. A zero value keeps an unshrunk copy.
        if (NumericComparisonHelper.IsNotZero(scheme.BeampocketOverUnderRout, Tolerance.Distance))
        {
          beampocketRoutPolygon = WUPGeometryHelper.GetInflatedPolygon(beampocketBasePolygon, -scheme.BeampocketOverUnderRout);
        }

        // Pockets that neither overlap nor touch the current perimeter are skipped entirely and
        // add no routing.
        if (tempPerimeterPolygon.IsAnyPointInsideOrTouching(beampocketRoutPolygon))
        {
          // The notch is the perimeter clipped to a rectangle spanning the pocket's horizontal
          // extent, from the pocket's bottom up to the perimeter's top.
          PolygonN routPolygon = GetBeampocketRoutPolygon(tempPerimeterPolygon, beampocketRoutPolygon);
          PolygonN blockingAreaPolygon = WUPGeometryHelper.OrderPolygonCounterClockwise(GetBeampocketBlockingAreaPolygon(beampocketBasePolygon, topPlatePolygonList));

          // The separation test checks containment against the committed perimeter, not the copy
          // already cut by earlier pockets in this loop.
          if (IsRoutBeampocketSeparate(beampocketRoutPolygon, routPolygon, _perimeterRoutingPolygon, topPlatePolygonList))
            _beampocketRoutings.Add(new WUPBeampocketRouting(WUPGeometryHelper.OrderPolygonCounterClockwise(beampocketRoutPolygon), blockingAreaPolygon, Type, sheathingDepth, ZPosition));
          else
          {
            // Both polygons are adjusted by reference before subtraction, and the adjusted notch
            // is also the one used in the point filter below.
            WUPCommonHelper.AdjustMinusPolygons(ref tempPerimeterPolygon, ref routPolygon);
            IEnumerable<PolygonN> minusPolygons = (tempPerimeterPolygon - routPolygon).Cast<PolygonN>();
            if (minusPolygons.Any())
            {
              List<FPoint> remainFPoints = new List<FPoint>();
              // Only the first polygon of the difference is kept. Its points that lie strictly
              // inside the notch are dropped, except those that coincide with a notch vertex
              // within tolerance.
              foreach (var point in minusPolygons.First().Points)
                if (!PolygonN.IsPointInside(point, routPolygon.Points) ||
                  routPolygon.Points.Any(p => p.Equal(point, Tolerance.Distance)))
                  remainFPoints.Add(point);

              tempPerimeterPolygon = new PolygonN(remainFPoints);
            }

            // The blocking area is added even when the subtraction yields no polygon and the
            // perimeter stays as it was.
            _blockingAreaRoutings.Add(new WUPBlockingAreaRouting(blockingAreaPolygon, sheathingDepth, ZPosition, WUPBlockingAreaRouting.EXPANDED_VALUE));
          }
        }
      }

      _perimeterRoutingPolygon = WUPGeometryHelper.OrderPolygonClockwise(tempPerimeterPolygon);
    }

    /// <summary>
    /// Returns true only when the pocket lies completely inside the perimeter and the rout
    /// polygon's top is at least 38.1 above the highest top-plate top. An empty top-plate list
    /// makes Max throw once the containment check passes.
    /// </summary>
    private bool IsRoutBeampocketSeparate(PolygonN beampocketBasePolygon, PolygonN beampocketRoutPolygon, PolygonN perimeterPolygon, IEnumerable<PolygonN> topPlatePolygonList)
    {
      // If beampocket is external
      if (!perimeterPolygon.CompletelyContains(beampocketBasePolygon))
        return false;

      if (NumericComparisonHelper.IsGreaterThanOrEqual(beampocketRoutPolygon.Top() - topPlatePolygonList.Max(t => t.Top()), 38.1, Tolerance.Distance))
        return true;

      return false;
    }

    private PolygonN GetBeampocketRoutPolygon(PolygonN perimeterPolygon, PolygonN beampocketPolygon)
    {
      float left;
      float bottom;
      float right;
      float top;
      // CalcBounds fills left, bottom, right, top in that order here, and top is then replaced by
      // the perimeter's top.
      beampocketPolygon.CalcBounds(out left, out bottom, out right, out top);
      top = perimeterPolygon.Top();
      PolygonN rectPolygon = WUPGeometryHelper.MakeRectanglePolygon(left, bottom, right, top);
      return perimeterPolygon.ClipConvexToConvex(rectPolygon);
    }

    /// <summary>
    /// Starts from a copy of the pocket. Each side lying on an edge of a top plate is shifted by
    /// the negative of that plate's height. Example: a plate from y=2400 to 2438 shifts a matching
    /// side by −38. Several plates can shift the same polygon in turn.
    /// </summary>
    private PolygonN GetBeampocketBlockingAreaPolygon(PolygonN beampocketPolygon, IEnumerable<PolygonN> topPlatePolygonList)
    {
      PolygonN blockingPolygon = new PolygonN(beampocketPolygon);
      foreach (var topPlatePolygon in topPlatePolygonList)
      {
        foreach (var side in blockingPolygon.Sides)
        {
          if (topPlatePolygon.IsLineSegmentContainedOnPolygonEdge(side))
          {
            float height = topPlatePolygon.Top() - topPlatePolygon.Bottom();
            blockingPolygon.ShiftEdge(side, -height);
          }
        }
      }
      return blockingPolygon;
    }

    /// <summary>
    /// Works on a copy of the perimeter and commits it clockwise at the end. Each opening can be
    /// added to the ignore list, cut out of the perimeter, or both, depending on the sheet-opening
    /// option, TrimAcrossBottom and the trim settings.
    /// </summary>
    public void RoutOpenings(IEnumerable<IOutputOpeningHole> openingHoles, IOutputWallSheetZoneRecord sheetZone, IOutputWallPanelRecord panelRecord, WUPScheme scheme)
    {
      PolygonN tempPerimeterPolygon = new PolygonN(_perimeterRoutingPolygon);

      foreach (var opening in openingHoles)
      {
        var isDoorWay = WUPCommonHelper.IsDoorWay(opening, panelRecord);
        var polygon = LormeNix.ProductionShared.CommonUtilities.CommonUtils.GetOpeningHolePolygon(opening);

        // Only UseRoutLines trimming shrinks the opening by OpeningOverUnderRout, through a
        // negative inflation.
        if (scheme.OpeningTrimming == WUPTrimType.UseRoutLines)
        {
          polygon = WUPGeometryHelper.GetInflatedPolygon(polygon, -scheme.OpeningOverUnderRout);
        }

        // Holdbacks are applied only when at least one of them is non-zero. Inside the loop, only
        // negative holdbacks move a point.
        if (!WUPCommonHelper.IsAllHoldbacksZero(sheetZone))
        {
          // Points are copied into a new array so that the edits below go to a new polygon rather
          // than the existing point array.
          var polyPoints = new FPoint[polygon.Points.Length];
          polygon.Points.CopyTo(polyPoints, 0);

          float left, top, right, bottom;

          polygon.CalcBounds(out left, out top, out right, out bottom);

          // A single point may be moved by more than one of the four tests, and the moves add up.
          for (int i = 0; i < polyPoints.Length; ++i)
          {
            if (NumericComparisonHelper.IsEqual(polyPoints[i].X, top, Tolerance.Distance) && NumericComparisonHelper.IsLessThan(sheetZone.LeftEdgeHoldBack, 0.0f, Tolerance.Distance))
            {
              polyPoints[i] = new FPoint(polyPoints[i].X - sheetZone.LeftEdgeHoldBack, polyPoints[i].Y);
            }
            if (NumericComparisonHelper.IsEqual(polyPoints[i].Y, bottom, Tolerance.Distance) && NumericComparisonHelper.IsLessThan(sheetZone.TopEdgeHoldBack, 0.0f, Tolerance.Distance))
            {
              polyPoints[i] = new FPoint(polyPoints[i].X, polyPoints[i].Y - sheetZone.TopEdgeHoldBack);
            }
            if (NumericComparisonHelper.IsEqual(polyPoints[i].X, left, Tolerance.Distance) && NumericComparisonHelper.IsLessThan(sheetZone.RightEdgeHoldBack, 0.0f, Tolerance.Distance))
            {
              polyPoints[i] = new FPoint(polyPoints[i].X + sheetZone.RightEdgeHoldBack, polyPoints[i].Y);
            }
            if (NumericComparisonHelper.IsEqual(polyPoints[i].Y, right, Tolerance.Distance) && NumericComparisonHelper.IsLessThan(sheetZone.BottomEdgeHoldBack, 0.0f, Tolerance.Distance))
            {              
              polyPoints[i] = new FPoint(polyPoints[i].X, polyPoints[i].Y + sheetZone.BottomEdgeHoldBack);
            }
          }

          polygon = new PolygonN(polyPoints.ToArray());
        }

        bool allSidesOpenings = sheetZone.SheetOpenings == SheetingOpeningsOption.All;
        bool isIndividual = sheetZone.SheetOpenings == SheetingOpeningsOption.Individual;
        // True when all openings are sheeted with every holdback zero, or when openings are
        // individual and this opening is not sheeted through.
        bool matchesSheetOption = (allSidesOpenings == true && WUPCommonHelper.IsAllHoldbacksZero(sheetZone)) || (isIndividual == true && !opening.SheetThroughOpening);

        if (matchesSheetOption)
        {
          // if trimming bottom of the wall is not wanted, perimeter location from 2nd part to the 1st part is needed
          if (!scheme.TrimAcrossBottom || scheme.OpeningTrimming == WUPTrimType.None ||
            (scheme.OpeningTrimming != scheme.PerimeterTrimming || !NumericComparisonHelper.IsZero(scheme.PerimeterOverUnderCut, Tolerance.Distance) || !NumericComparisonHelper.IsZero(scheme.PerimeterOverUnderRout, Tolerance.Distance)))
            _ignorePolygonList.Add(polygon);
        }
        else if (!scheme.TrimAcrossBottom)
        {
          // Without bottom trimming, the opening's edges are always ignored. A doorway with a
          // bottom holdback of zero or less is also subtracted from the perimeter, keeping only
          // the first resulting piece.
          _ignorePolygonList.Add(polygon);
          if (isDoorWay && NumericComparisonHelper.IsLessThanOrEqual(panelRecord.BottomEdgeHoldBack, 0.0, Tolerance.Distance))
            tempPerimeterPolygon = (tempPerimeterPolygon - polygon).ToArray().Select(p => p as PolygonN).First();
        }
        else if (scheme.OpeningTrimming != WUPTrimType.None)
        {
          // Counts the opening's vertices strictly inside the perimeter, so only openings that
          // straddle the outline are cut. Example: a 4-point window with 2 points inside is cut;
          // with 0 or 4 inside it is not. Doorways are never cut here.
          int containNumber = polygon.Points.Count(s => tempPerimeterPolygon.IsPointInside(s, false));
          if (containNumber > 0 && containNumber < polygon.Points.Length && !isDoorWay)
          {
            _ignorePolygonList.Add(polygon);
            tempPerimeterPolygon = (tempPerimeterPolygon - polygon).ToArray().Select(p => p as PolygonN).First();
          }
        }
      }
      _perimeterRoutingPolygon = WUPGeometryHelper.OrderPolygonClockwise(tempPerimeterPolygon);
    }

    /// <summary>
    /// Each polygon is ordered counterclockwise, and polygons for which that ordering returns null
    /// are skipped. The others use the holdown expansion value rather than the default one.
    /// </summary>
    public void AddHoldownBlockingArea(List<PolygonN> polygonList, double sheathingDepth, double zPosition)
    {
      foreach (var holdownPolygon in polygonList)
      {
        var blockingPolygon = WUPGeometryHelper.OrderPolygonCounterClockwise(holdownPolygon);
        if (blockingPolygon != null)
          _blockingAreaRoutings.Add(new WUPBlockingAreaRouting(blockingPolygon, sheathingDepth, zPosition, WUPBlockingAreaRouting.HOLDOWN_EXPAND_VALUE));
      }
    }

    /// <summary>
    /// Moves the working perimeter, the ignore polygons and every sub-routing by the same X amount,
    /// so the side filtering in Write still lines up afterwards.
    /// </summary>
    public override void TranslateX(double xAmount)
    {
      base.TranslateX(xAmount);

      _perimeterRoutingPolygon = _perimeterRoutingPolygon.Translation((float)xAmount, 0);

      _ignorePolygonList = _ignorePolygonList.Select(p => p.Translation((float)xAmount, 0)).ToList();

      foreach (var blockingAreaRouting in _blockingAreaRoutings)
        blockingAreaRouting.TranslateX(xAmount);

      foreach (var beampocketRouting in _beampocketRoutings)
        beampocketRouting.TranslateX(xAmount);
    }

    /// <summary>
    /// Uses the default expansion value and this routing's own ZPosition. The polygon is added
    /// without reordering its winding.
    /// </summary>
    public void AddBlockingAreaObstruction(PolygonN obstructionPolygon, double sheathingDepth)
    {
      _blockingAreaRoutings.Add(new WUPBlockingAreaRouting(obstructionPolygon, sheathingDepth, ZPosition, WUPBlockingAreaRouting.EXPANDED_VALUE));
    }
    #endregion

    #region private static methods
    /// <summary>
    /// None yields no sides. MeanRoof always yields Left and Right, adding Bottom or Top according
    /// to the scheme's trim-across flags. Any other value copies its individual flags. Example:
    /// MeanRoof with only TrimAcrossBottom gives Left|Right|Bottom.
    /// </summary>
    private static WUPCutSides GetRoutingSides(OutputCutSides cutSides, WUPScheme scheme)
    {
      WUPCutSides routingSides = WUPCutSides.None;
      if (cutSides == OutputCutSides.None)
        return routingSides;

      if (cutSides == OutputCutSides.MeanRoof)
      {
        routingSides = WUPCutSides.Left | WUPCutSides.Right;

        if (scheme.TrimAcrossBottom)
          routingSides |= WUPCutSides.Bottom;
        if (scheme.TrimAcrossTop)
          routingSides |= WUPCutSides.Top;
      }
      else
      {
        if (cutSides.HasFlag(OutputCutSides.Bottom))
          routingSides |= WUPCutSides.Bottom;
        if (cutSides.HasFlag(OutputCutSides.Top))
          routingSides |= WUPCutSides.Top;
        if (cutSides.HasFlag(OutputCutSides.Left))
          routingSides |= WUPCutSides.Left;
        if (cutSides.HasFlag(OutputCutSides.Right))
          routingSides |= WUPCutSides.Right;
      }

      return routingSides;
    }

    /// <summary>
    /// Explicit perimeter-rout outlines from the records take priority. Otherwise all member
    /// polygons are combined with a 0.25 inch offset.
    /// </summary>
    private static List<PolygonN> GetPerimeterRoutPolygons(IEnumerable<IOutputAssemblyLayerRecord> layerRecords, WUPValidator validator)
    {
      IEnumerable<IOutputAssemblyObstructionRecord> outputOutlines = layerRecords.SelectMany(l => l.GetPerimeterRoutList());
      List<PolygonN> polygonList = new List<PolygonN>();
      if (outputOutlines.Any())
      {
        foreach (var outline in outputOutlines)
          polygonList.Add(outline.Polygon.ToPolygon());

      }
      else
      {
        double offset = OutputUnits.GetInternalValue(0.25f, LormeNix.Foundation.Units.LengthMeasurementUnit.Inch);
        List<PolygonN> memberPolygonList = layerRecords.SelectMany(l => l.GetAssemblyAllMemberList()).Select(s => MemberUtils.GetMemberPolygon(s, true)).ToList();
        List<PolygonN> combinedPolygons;
        try
        {
          // Any exception while combining is swallowed and treated as no result, which leads to
          // the warning below.
          combinedPolygons = GeometryUtils.CombinePolygons(memberPolygonList, offset, true);
        }
        catch
        {
          combinedPolygons = new List<PolygonN>{};
        }

        if (memberPolygonList.Count > 0 && combinedPolygons.Count == 0)
        {
          // The warning fires only when there were members but combining produced nothing. With no
          // members, an empty list is returned silently.
          validator.NotifyWarning("Sheathing perimeter cutting for wall panel <insert wall panel label> could not be calculated and will not be included in the file output.");
        }

        foreach (var polygon in combinedPolygons)
          polygonList.Add(polygon);
      }
      return polygonList;
    }

    /// <summary>
    /// Routing sides come from the first layer record only. Returns an empty list when there are no
    /// records, no routing sides, or no perimeter polygons.
    /// </summary>
    public static List<WUPPerimeterRouting> CreateRouting(IEnumerable<IOutputAssemblyLayerRecord> layerRecords, WUPScheme scheme, double sheathingDepth, double zPosition, WUPValidator validator)
    {
      if (layerRecords == null || !layerRecords.Any())
        return new List<WUPPerimeterRouting>();

      WUPCutSides wupRoutingSides = GetRoutingSides(layerRecords.First().PerimeterSidesToCut, scheme);
      if (wupRoutingSides == WUPCutSides.None)
        return new List<WUPPerimeterRouting>(); // If there is no routing sides passed in, no need to make perimeter routing.

      List<PolygonN> perimeterRoutPolygons = GetPerimeterRoutPolygons(layerRecords, validator);
      if (perimeterRoutPolygons.Count == 0)
        return new List<WUPPerimeterRouting>();

      float overallLeft = perimeterRoutPolygons.Min(p => p.Left());
      float overallRight = perimeterRoutPolygons.Max(p => p.Right());

      List<WUPPerimeterRouting> perimeterRouts = new List<WUPPerimeterRouting>();
      foreach (PolygonN perimeterPolygon in perimeterRoutPolygons)
      {
        WUPCutSides currentWUPRoutingSide = wupRoutingSides;

        // Polygons not reaching the overall left or right extent are interior pieces, so their
        // inner edge is forced to be routed. Example: pieces spanning 0–1200 and 1200–2400 gain
        // Right and Left respectively.
        if (perimeterPolygon.Left().IsNotEqual(overallLeft, Tolerance.Distance))
          currentWUPRoutingSide |= WUPCutSides.Left;

        if (perimeterPolygon.Right().IsNotEqual(overallRight, Tolerance.Distance))
          currentWUPRoutingSide |= WUPCutSides.Right;

        perimeterRouts.Add(new WUPPerimeterRouting(perimeterPolygon, sheathingDepth, currentWUPRoutingSide, scheme.PerimeterTrimming, zPosition));
      }
      return perimeterRouts;
    }

    /// <summary>
    /// A lazy iterator, so the polygons are computed when the result is enumerated. Every floor
    /// polygon is routed on all sides using FloorPerimeterTrimming.
    /// </summary>
    public static IEnumerable<WUPPerimeterRouting> CreateFloorRoutings(IOutputFloorPanelRecord panelRecord, IEnumerable<IOutputMemberRecord> deckings, WUPScheme scheme, double sheathingDepth, double zPosition)
    {
      WUPCutSides cutSides = WUPCutSides.All;
      foreach (var polygon in GetFloorRoutHoles(panelRecord, deckings))
        yield return new WUPPerimeterRouting(polygon, sheathingDepth, cutSides, scheme.FloorPerimeterTrimming, zPosition);
    }

    /// <summary>
    /// Uses the panel's explicit outlines, converted to float points, when there are any. Otherwise
    /// it merges the decking member polygons.
    /// </summary>
    private static List<PolygonN> GetFloorRoutHoles(IOutputFloorPanelRecord panelRecord, IEnumerable<IOutputMemberRecord> deckings)
    {
      var routPolygons = new List<PolygonN>();
      var outputOutlines = panelRecord.GetPerimeterRoutList().ToList();
      if (outputOutlines.Count > 0)
      {
        foreach (var outline in outputOutlines)
          routPolygons.Add(new PolygonN(outline.Polygon.Select(p => new FPoint((float)p.X, (float)p.Y))));
      }
      else
      {
        var memberPolygons = deckings.Select(sheathing => MemberUtils.GetMemberPolygon(sheathing, true));
        routPolygons.AddRange(WUPGeometryHelper.MergePolygons(memberPolygons));
      }

      return routPolygons;
    }

    #endregion
  }

}
