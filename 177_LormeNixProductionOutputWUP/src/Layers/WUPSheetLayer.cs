namespace LormeNix.Production.Output.WUP.Layers
{
  using System.Collections.Generic;
  using System.Linq;

  using Enums;
  using Components;
  using ProductionShared.DriverControlInterfaces;
  using ProductionShared.DriverControlInterfaces.AssemblyData;
  using ProductionShared.Geometry;
  using Components.Processings;
  using ProductionShared.DriverControlInterfaces.Common;
  using Utilities;
  using ProductionShared.CommonUtilities;

  /// <summary>
  /// This class represents a WUP Sheet Layer.
  /// </summary>
  public class WUPSheetLayer
  {
    /// <summary>
    /// Private variable for Layer index.
    /// </summary>
    private int _layerIndex;

    /// <summary>
    /// Private variable for IsOutside.
    /// </summary>
    private bool _isOutside;

    /// <summary>
    /// Private variable for LayerType.
    /// </summary>
    private OutputAssemblyType _layerType;

    /// <summary>
    /// Private variable for base sheet zone record.
    /// </summary>
    private IOutputWallSheetZoneRecord _baseSheetZoneRecord;

    /// <summary>
    /// Private variable for layer records.
    /// </summary>
    private List<IOutputAssemblyLayerRecord> _layerRecords = new List<IOutputAssemblyLayerRecord>();

    /// <summary>
    /// Private variable for Components.
    /// </summary>
    private List<WUPLayerComponent> _components = new List<WUPLayerComponent>();

    /// <summary>
    /// Private variable for NailingLines.
    /// </summary>
    private List<WUPNailingLine> _nailingLines = new List<WUPNailingLine>();

    /// <summary>
    /// Private variable for Routings.
    /// </summary>
    private List<WUPRouting> _routings = new List<WUPRouting>();

    /// <summary>
    /// Initializes a new instance of the <see cref="WUPSheetLayer" /> class.
    /// </summary>
    /// <param name="layerRecords">The Layer Records.</param>
    /// <param name="filteredNailingLineList">The filtered NailingLine List.</param>
    /// <param name="scheme">The scheme used in the Translation.</param>
    /// <param name="isNailingLineOnWall">A value indicating whether or not Nailing Line On Wall.</param>
    public WUPSheetLayer(List<IOutputAssemblyLayerRecord> layerRecords, List<IOutputNailingLineRecord> filteredNailingLineList, WUPScheme scheme, bool isNailingLineOnWall)
    {
      // First throws on an empty list, so at least one layer record is required; the first record
      // alone sets index, type, side and base sheet zone for the whole group.
      IOutputAssemblyLayerRecord firstLayer = layerRecords.First();

      if (WUPTypeSpecification.RoutableLayer.Contains(firstLayer.AssemblyType))
      {
        // Only routable layer types get a base sheet zone record; for every other type it stays
        // null and CreateRouting returns without adding routings.
        _baseSheetZoneRecord = firstLayer.GetLayerChildComponent().FirstOrDefault(a => a is IOutputWallSheetZoneRecord) as IOutputWallSheetZoneRecord;
      }

      _layerRecords = layerRecords;
      _layerIndex = firstLayer.AssemblyLayerIndex;
      _layerType = firstLayer.AssemblyType;
      // A positive layer index counts as outside and zero or negative as inside; a flipped scheme
      // swaps the two sides.
      _isOutside = firstLayer.AssemblyLayerIndex > 0;

      if (scheme.IsFlip)
      {
        _isOutside = !_isOutside;
      }

      // This query is deferred, so it runs again for each nailing line below and calls
      // GetAssemblyAllMemberList on every pass.
      var componentList = layerRecords.SelectMany(s => s.GetAssemblyAllMemberList()).Where(m => m.MemberIsOfType(scheme.IncludedMemberList));

      foreach (var componentRecord in componentList)
      {
        _components.Add(new WUPLayerComponent(componentRecord, _layerIndex, _isOutside, scheme));
      }

      // Components are written left to right by MinX, with MinY breaking ties, so the write order
      // follows panel position rather than record order.
      _components = _components.OrderBy(c => c.MinX).ThenBy(c => c.MinY).ToList();

      foreach (var nailingLine in this.GetNailingLineRecords(layerRecords, filteredNailingLineList, isNailingLineOnWall))
      {
        // The material list holds the members that contain the nailing line; it may be empty when
        // no member does, and the fastener lookup receives it as is.
        var materialName = componentList.Where(m => WUPCommonHelper.IsNailLineInMember(m, nailingLine)).Select(m => m.MaterialName).ToList();
        var fastenerInfoID = scheme.GetFastenerInfoID(nailingLine.NailType, materialName);
        _nailingLines.Add(new WUPNailingLine(nailingLine, fastenerInfoID));
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WUPSheetLayer" /> class.
    /// </summary>
    /// <param name="sheetLayers">The WUPSheetLayer list.</param>
    public WUPSheetLayer(List<WUPSheetLayer> sheetLayers)
    {
      // This combining constructor copies only index and side from the first layer. Layer type and
      // base sheet zone keep their defaults, so CreateRouting on the result always returns
      // straight away.
      WUPSheetLayer firstLayer = sheetLayers.First();

      _layerIndex = firstLayer.LayerIndex;
      _isOutside = firstLayer.IsOutside;
      // Each source layer is sorted by MinY alone and the layers are appended in list order, so
      // this drops the MinX ordering of the other constructor.
      _components.AddRange(sheetLayers.SelectMany(l => l.Components.OrderBy(m => m.MinY)));
      _nailingLines.AddRange(sheetLayers.SelectMany(l => l.NailingLines));
      _routings.AddRange(sheetLayers.SelectMany(l => l.Routings));
    }

    /// <summary>
    /// Gets the list of layer component.
    /// </summary>
    public List<WUPLayerComponent> Components => _components;

    /// <summary>
    /// Gets the list of nailing line.
    /// </summary>
    public List<WUPNailingLine> NailingLines => _nailingLines;

    /// <summary>
    /// Gets the list of routing.
    /// </summary>
    public List<WUPRouting> Routings => _routings;

    /// <summary>
    /// Gets the layer type of the sheet layer.
    /// </summary>
    public OutputAssemblyType LayerType => _layerType;

    /// <summary>
    /// Gets the value of Layer index.
    /// </summary>
    public int LayerIndex => _layerIndex;

    /// <summary>
    /// Gets a value indicating whether or not IsOutside.
    /// </summary>
    public bool IsOutside => _isOutside;

    /// <summary>
    /// Writes out the components, nailing lines and routings of the layer with the specified writer.
    /// </summary>
    /// <param name="writer">The wup writer.</param>
    public void Write(WUPWriter writer)
    {
      foreach (var component in _components)
      {
        component.Write(writer);
      }

      // false sorts before true. Lines whose start and end Y differ come before horizontal ones,
      // then by start X; inside that, lines whose X differs come before vertical ones, then by
      // start Y. For example, a vertical line at X=10 is written before a horizontal line at X=0.
      foreach (var nailingLine in _nailingLines.OrderBy(l => NumericComparisonHelper.IsEqual(l.StartPointY, l.EndPointY, (double)Tolerance.Distance)).ThenBy(l => l.StartPointX).ThenBy(l => NumericComparisonHelper.IsEqual(l.StartPointX, l.EndPointX, (double)Tolerance.Distance)).ThenBy(l => l.StartPointY))
      {
        nailingLine.Write(writer);
      }

      // Routings go out in the order they were added: perimeter, receptacle, opening, then layer
      // reduction.
      foreach (var routing in _routings)
      {
        routing.Write(writer);
      }
    }

    /// <summary>
    /// Translate the Sheet Layer.
    /// </summary>
    /// <param name="xAmount">The amount to translate the member in the x direction.</param>
    public void TranslateX(double xAmount)
    {
      foreach (var layerComponent in _components)
      {
        layerComponent.TranslateX(xAmount);
      }

      foreach (var nailingLine in _nailingLines)
      {
        nailingLine.TranslateX(xAmount);
      }

      foreach (var routing in _routings)
      {
        routing.TranslateX(xAmount);
      }
    }

    /// <summary>
    /// This method creates all routing for a wall panel from a layer record.
    /// </summary>
    /// <param name="panelRecord">The panel record.</param>
    /// <param name="framingLayer">The framing layer.</param>
    /// <param name="validator">The validator.</param>
    /// <param name="scheme">The scheme used in the Translation.</param>
    public void CreateRouting(IOutputWallPanelRecord panelRecord, WUPFramingLayer framingLayer, WUPValidator validator, WUPScheme scheme)
    {
      if (_baseSheetZoneRecord == null)
      {
        return;
      }

      var memberRecordList = this.Components.Select(c => c.BaseRecord).ToList();
      var topPlates = framingLayer.TopPlates;
      var bottomPlates = framingLayer.BottomPlates;

      // Max on an empty list would throw InvalidOperationException, so a layer with no components
      // yields no routings.
      if (memberRecordList.Count == 0)
      {
        return;
      }

      // For inside layers the Z band runs from the greatest member thickness up to the highest Y
      // of side view 1. Every member needs at least two side views, or ElementAt throws.
      double minY = memberRecordList.Max(s => s.Thickness);
      double maxY = memberRecordList.Max(s => s.SideViews.ElementAt(1).PointList.MaxY());

      // For outside layers the band is mirrored: minY becomes the negated greatest thickness, and
      // maxY becomes the lowest Y of side view 1. For example, thicknesses 12 and 15 give minY =
      // -15.
      if (_isOutside)
      {
        minY = -memberRecordList.Max(s => s.Thickness);
        maxY = memberRecordList.Min(s => s.SideViews.ElementAt(1).PointList.MinY());
      }

      List<WUPPerimeterRouting> perimeterRoutingList = Layers.Components.Processings.WUPPerimeterRouting.CreateRouting(_layerRecords, scheme, minY, maxY, validator);
      var openingHoleList = WUPCommonHelper.GetOpeningHoles(_layerRecords, panelRecord);
      double sheathingDepth = _baseSheetZoneRecord.Thickness;

      if (scheme.PerimeterTrimming != WUPTrimType.None)
      {
        List<PolygonN> beampocketRoutingHoles = new List<PolygonN>();

        // Beam pocket holes need both plate sets. The band lies between the lowest top plate
        // bottom (topY) and the highest bottom plate top (bottomY).
        if (topPlates.Count > 0 && bottomPlates.Count > 0)
        {
          double topY = topPlates.Min(t => t.MinY);
          double bottomY = bottomPlates.Max(b => b.MaxY);

          beampocketRoutingHoles.AddRange(WUPCommonHelper.GetBeampocketHoles(_layerRecords, panelRecord, topY, bottomY));
        }

        foreach (var perimeterRouting in perimeterRoutingList)
        {
          // The warning is raised once for each diagonal perimeter routing while an over/under
          // rout offset is set.
          if (perimeterRouting.ContainDiagonal && scheme.PerimeterOverUnderRout != 0)
          {
            validator.NotifyWarning(panelRecord.NameExternal, string.Empty, string.Empty, "Couldn't shift diagonal sheathing edges, rout lines instead will follow design.");
          }

          if (beampocketRoutingHoles.Count > 0)
          {
            // This is only needed when beam pockets exist; it is passed on as areas the beam
            // pocket routing must keep clear of.
            var blockingAreaBeampocketTopPlatePolygon = topPlates.Select(tp => tp.BaseRecord.GetMemberPolygon(true));

            if (scheme.IsRoutBeampockets)
            {
              perimeterRouting.RoutBeampockets(beampocketRoutingHoles, minY, blockingAreaBeampocketTopPlatePolygon, scheme);
            }
          }

          perimeterRouting.RoutOpenings(openingHoleList, _baseSheetZoneRecord, panelRecord, scheme);
          perimeterRouting.AddHoldownBlockingArea(WUPCommonHelper.GetHoldownPolygons(panelRecord), minY, maxY);
        }

        // General obstructions become blocking areas only for perimeter routings whose polygon
        // they touch or overlap.
        foreach (var polygonThroughOpeningRecord in panelRecord.AssemblyFeatures.OfType<IOutputAssemblyObstructionRecord>().Where(o => o.Function == ObstructionFunction.General).ToList())
        {
          PolygonN polygon = polygonThroughOpeningRecord.GetObstructionElevationPolygon();

          foreach (var perimeterRouting in perimeterRoutingList)
          {
            if (perimeterRouting.PerimeterRoutingPolygon.IsAnyPointInsideOrTouching(polygon))
            {
              perimeterRouting.AddBlockingAreaObstruction(polygon, minY);
            }
          }
        }

        // Lifting points follow the same rule but use their own elevation polygon.
        foreach (var polygonThroughOpeningRecord in panelRecord.AssemblyFeatures.OfType<IOutputAssemblyObstructionRecord>().Where(o => o.Function == ObstructionFunction.LiftingPoint).ToList())
        {
          PolygonN polygon = polygonThroughOpeningRecord.GetLiftingPointElevationPolygon();

          foreach (var perimeterRouting in perimeterRoutingList)
          {
            if (perimeterRouting.PerimeterRoutingPolygon.IsAnyPointInsideOrTouching(polygon))
            {
              perimeterRouting.AddBlockingAreaObstruction(polygon, minY);
            }
          }
        }

        // Perimeter routings are added only after every blocking area and opening has been applied
        // to them.
        _routings.AddRange(perimeterRoutingList);

        // Add ReceptacleRouting
        var receptacleRecords = WUPCommonHelper.GetReceptacleRecords(panelRecord);
        if (receptacleRecords.Count > 0)
        {
          // Receptacles are matched on the raw index sign: primary ones go to positive-index
          // layers. A flipped scheme does not change this, unlike _isOutside.
          foreach (var receptacleRecord in receptacleRecords.Where(r => r.IsPrimary == _layerIndex > 0))
          {
            WUPRouting routing = new WUPReceptacleRouting(receptacleRecord, minY, scheme, maxY);
            _routings.Add(routing);
          }
        }
        else
        {
          // The older lookup is used only when the newer one finds nothing. Records are kept only
          // when the label contains "Receptacle", and the match is case-sensitive.
          foreach (var receptacleRecord in WUPCommonHelper.GetReceptacleRecords_Old(panelRecord))
          {
            if (!string.IsNullOrEmpty(receptacleRecord.Label) && receptacleRecord.Label.Contains("Receptacle"))
            {
              WUPRouting routing = new WUPReceptacleRouting(receptacleRecord, minY, scheme, maxY);
              _routings.Add(routing);
            }
          }
        }
      }

      // Opening trimming is independent of perimeter trimming and still runs when the perimeter is
      // not trimmed. In that case perimeterRoutingList is passed along as built.
      foreach (var openingHole in openingHoleList)
      {
        bool openingHoleIsDoorWay = WUPCommonHelper.IsDoorWay(openingHole, panelRecord);

        // ---Opening Trimming---
        if (scheme.OpeningTrimming == WUPTrimType.UseRoutLines)
        {
          _routings.AddRange(this.CreateOpeningRoutLine(_baseSheetZoneRecord, openingHole, openingHoleIsDoorWay, perimeterRoutingList, scheme, minY, maxY));
        }
        else if (scheme.OpeningTrimming == WUPTrimType.UseSawLines)
        {
          _routings.AddRange(this.CreateOpeningSawLine(_baseSheetZoneRecord, openingHole, openingHoleIsDoorWay, perimeterRoutingList, scheme, minY, maxY));
        }
      }

      // The first layer record must implement IHasAssemblyFeatures, or this cast throws
      // InvalidCastException.
      foreach (var layerReductionRecord in ((IHasAssemblyFeatures)_layerRecords.First()).AssemblyFeatures.OfType<IOutputLayerReductionRecord>())
      {
        WUPRouting routing = new WUPLayerReductionRouting(layerReductionRecord, "PAF", minY, maxY, 121);
        _routings.Add(routing);
      }
    }

    /// <summary>
    /// This method creates all opening saw line routings for a wall panel from a layer record.
    /// </summary>
    /// <param name="sheetZoneRecord">The sheet zone record.</param>
    /// <param name="openingHole">The opening hole polygon.</param>
    /// <param name="isDoorway">A value indicating whether or not DoorWay.</param>
    /// <param name="perimeterRoutingList">The perimeter routing list.</param>
    /// <param name="scheme">The scheme used in the Translation.</param>
    /// <param name="sheathingDepth">The sheathing depth.</param>
    /// <param name="zPosition">The Z position.</param>
    /// <returns>Returns a list of routing.</returns>
    private List<WUPRouting> CreateOpeningSawLine(IOutputWallSheetZoneRecord sheetZoneRecord, IOutputOpeningHole openingHole, bool isDoorway, List<WUPPerimeterRouting> perimeterRoutingList, WUPScheme scheme, double sheathingDepth, double zPosition)
    {
      List<WUPRouting> routingList = new List<WUPRouting>();

      var adjustedPolygon = WUPGeometryHelper.AdjustOpeningHole(openingHole, sheetZoneRecord, scheme.SelectedPanelOrientation);

      // Only SheetOpenings values 0, 1 and 2 produce output; any other value returns an empty
      // list. On the saw-line path only courtesy cut type 3 gives cuts.
      if (sheetZoneRecord.SheetOpenings == 1)
      {
        if (sheetZoneRecord.CourtesyCut == 3)
        {
          routingList.AddRange(WUPCourtesyRectangle.CreateCourtesySafetyCuts(openingHole, isDoorway, sheetZoneRecord.CourtesyCutOffset, sheetZoneRecord.CourtesyCutLengthSize, sheetZoneRecord.CourtesyCutWidthSize, sheetZoneRecord.SafetyCutBottomHeight, sheetZoneRecord.CourtesyCutDiameter, scheme, zPosition));
        }
      }
      else if (sheetZoneRecord.SheetOpenings == 0)
      {
        // No opening routing is made when all holdbacks are zero. It is also skipped for a doorway
        // with no bottom holdback when trimming runs across the bottom and both trim types match.
        // Otherwise one routing is made.
        if (!WUPCommonHelper.IsAllHoldbacksZero(sheetZoneRecord) && (!(NumericComparisonHelper.IsLessThanOrEqual(sheetZoneRecord.BottomEdgeHoldBack, 0, Tolerance.Distance) && isDoorway) || !scheme.TrimAcrossBottom || scheme.PerimeterTrimming != scheme.OpeningTrimming))
        {
          routingList.Add(new WUPOpeningRouting(openingHole, isDoorway, adjustedPolygon, sheathingDepth, scheme.OpeningTrimming, zPosition, 121));
        }
      }
      else if (sheetZoneRecord.SheetOpenings == 2)
      {
        // Value 2 routs only openings flagged both as through the sheet and as routed.
        if (openingHole.SheetThroughOpening && openingHole.RoutOpening)
        {
          routingList.AddRange(WUPOpeningRouting.CreateOpeningRouting(openingHole, isDoorway, adjustedPolygon, perimeterRoutingList, sheathingDepth, scheme, zPosition));
        }
      }

      return routingList;
    }

    /// <summary>
    /// This method creates all opening rout line routings for a wall panel from a layer record.
    /// </summary>
    /// <param name="sheetZoneRecord">The sheet zone record.</param>
    /// <param name="openingHole">The opening hole polygon.</param>
    /// <param name="isDoorWay">A value indicating whether or not DoorWay.</param>
    /// <param name="perimeterRoutingList">The perimeter routing list.</param>
    /// <param name="scheme">The scheme used in the Translation.</param>
    /// <param name="sheathingDepth">The sheathing depth.</param>
    /// <param name="zPosition">The Z position.</param>
    /// <returns>Returns a list of routing.</returns>
    private List<WUPRouting> CreateOpeningRoutLine(IOutputWallSheetZoneRecord sheetZoneRecord, IOutputOpeningHole openingHole, bool isDoorWay, List<WUPPerimeterRouting> perimeterRoutingList, WUPScheme scheme, double sheathingDepth, double zPosition)
    {
      List<WUPRouting> routingList = new List<WUPRouting>();
      var adjustedPolygon = WUPGeometryHelper.AdjustOpeningHole(openingHole, sheetZoneRecord, scheme.SelectedPanelOrientation);

      // A negative inflation shrinks the polygon by the over/under rout amount. For example, 3
      // moves each edge 3 inward, so a 1000 x 800 opening becomes 994 x 794.
      adjustedPolygon = adjustedPolygon.GetInflatedPolygon(-scheme.OpeningOverUnderRout);

      if (sheetZoneRecord.SheetOpenings == 1)
      {
        // Courtesy cut types are 1 for circles, 2 for slots and 3 for safety cuts; other values
        // add nothing.
        if (sheetZoneRecord.CourtesyCut == 1)
        {
          routingList.AddRange(WUPCourtesyCircle.CreateCourtesyCircles(openingHole, sheathingDepth, sheetZoneRecord.CourtesyCutOffset, sheetZoneRecord.CourtesyCutDiameter, scheme, zPosition));
        }
        else if (sheetZoneRecord.CourtesyCut == 2)
        {
          routingList.AddRange(WUPCourtesyRectangle.CreateCourtesySlots(openingHole, isDoorWay, sheetZoneRecord.CourtesyCutOffset, sheetZoneRecord.CourtesyCutLengthSize, sheetZoneRecord.CourtesyCutWidthSize, sheetZoneRecord.CourtesyCutDiameter, scheme, zPosition));
        }
        else if (sheetZoneRecord.CourtesyCut == 3)
        {
          routingList.AddRange(WUPCourtesyRectangle.CreateCourtesySafetyCuts(openingHole, isDoorWay, sheetZoneRecord.CourtesyCutOffset, sheetZoneRecord.CourtesyCutLengthSize, sheetZoneRecord.CourtesyCutWidthSize, sheetZoneRecord.SafetyCutBottomHeight, sheetZoneRecord.CourtesyCutDiameter, scheme, zPosition));
        }
      }
      else if (sheetZoneRecord.SheetOpenings == 0)
      {
        if (!WUPCommonHelper.IsAllHoldbacksZero(sheetZoneRecord) && (!(NumericComparisonHelper.IsLessThanOrEqual(sheetZoneRecord.BottomEdgeHoldBack, 0, Tolerance.Distance) && isDoorWay) || !scheme.TrimAcrossBottom || scheme.PerimeterTrimming != scheme.OpeningTrimming))
        {
          routingList.Add(new WUPOpeningRouting(openingHole, isDoorWay, adjustedPolygon, sheathingDepth, scheme.OpeningTrimming, zPosition, 121));
        }
      }
      else if (sheetZoneRecord.SheetOpenings == 2)
      {
        if (openingHole.SheetThroughOpening && openingHole.RoutOpening)
        {
          routingList.AddRange(WUPOpeningRouting.CreateOpeningRouting(openingHole, isDoorWay, adjustedPolygon, perimeterRoutingList, sheathingDepth, scheme, zPosition));
        }
      }

      return routingList;
    }

    /// <summary>
    /// Returns a list of nailing line.
    /// </summary>
    /// <param name="layerRecords">The Layer Records.</param>
    /// <param name="filteredNailingLineList">The filtered NailingLine List.</param>
    /// <param name="isNailingLineOnWall">A value indicating whether or not Nailing Line On Wall.</param>
    /// <returns>Returns the list of Nailing Lines.</returns>
    private List<IOutputNailingLineRecord> GetNailingLineRecords(List<IOutputAssemblyLayerRecord> layerRecords, List<IOutputNailingLineRecord> filteredNailingLineList, bool isNailingLineOnWall)
    {
      List<IOutputNailingLineRecord> nailingLineRecords = new List<IOutputNailingLineRecord>();

      var childNailingLineList = layerRecords.SelectMany(s => s.GetNailingLineList());
      // Nailing lines owned by the layer records always take precedence. The wall-level filtered
      // list is used only when the records have none, the wall flag is set, and the layer is not a
      // solid header.
      if (childNailingLineList.Any())
      {
        nailingLineRecords.AddRange(childNailingLineList);
      }
      else if (isNailingLineOnWall && this._layerType != OutputAssemblyType.SolidHeader)
      {
        nailingLineRecords.AddRange(filteredNailingLineList);
      }

      return nailingLineRecords;
    }
  }
}
