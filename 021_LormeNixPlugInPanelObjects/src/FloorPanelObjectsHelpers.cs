/*
 * Fills a FloorPanelObj export record from a FloorPanelEntity: lifting points, centre of gravity,
 * saw lines, router lines, obstructions and connectors. Every plan coordinate is mapped back
 * through transformer.Reverse and then converted by InternalToDistance into the caller's length
 * unit, and lifting points and centre of gravity also undo the panel's elevation rotation about
 * its polygon centre. CreateFloorSawLineObjs is the main path: it routes openings and step floors,
 * subtracts openings from the decking outline, then either emits plain perimeter saw lines or
 * walks the single cut-out outline corner by corner to shorten saw lines and add router lines.
 * TurnPolygonSidesToSegments is shared by every routing method and by the corner walk. Several
 * methods append to lists on the passed panel or reverse polygons in place, so the order of calls
 * matters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.ServiceManager.PanelLifting;

using LormeNix.PlugIn.Settings;

namespace LormeNix.PlugIn.PanelObjects
{
  /// <summary>
  /// Stateless static helpers; all results go into the FloorPanelObj that is passed in, never into
  /// fields.
  /// </summary>
  public static class FloorPanelObjectsHelpers
  {
    /// <summary>
    /// Appends one LiftingPointObj per location point of each ILiftingPoint child of the panel, or
    /// one at the lifting point's centre when its location info has no points; lifting points whose
    /// location info is out of bounds produce nothing.
    /// </summary>
    public static void CalculateFloorPanelLiftingPoints( ref FloorPanelObj floorPanelObj, FloorPanelEntity floorPanel, PlanViewTransformer transformer, Units.LengthUnits distanceUnitType )
    {
      // Initial setup
      var units = UnitsFactory.DefaultInstance;
      // The rotation uses the negated elevation angle about the polygon centre, while
      // CalculateFloorPanelCenterOfGravity rotates by the positive angle; each point is rotated
      // first and only then passed through transformer.Reverse.
      Transform elevTransformReverse = new Transform();
      elevTransformReverse.Rotate( floorPanel.PanelPolygon.Centre(), -floorPanel.GetPanelElevTransform().Angle() );
      // Every lifting point gets the same Z, the panel object's CoordZStop, and the same depth,
      // the decking depth in output units.
      float zPosition = floorPanelObj.CoordZStop;
      float depth = units.InternalToDistance( floorPanel.DeckingDepth, distanceUnitType );

      // Builds one exported point: rotate, reverse-transform, convert X and Y to output units,
      // copy the converted radius, width and length, and map the top hole shape to an obstruction
      // shape.
      Func<ILiftingPoint, FPoint, LiftingPointObj> createLiftingPointObj = ( liftingPoint, point ) =>
      {
        var liftingPointObj = new LiftingPointObj();
        FPoint transformedLiftingPointLocationOnPanel = ( FPoint )transformer.Reverse( elevTransformReverse.TransformPoint( point ) );
        liftingPointObj.Point = new Point3DObj( units.InternalToDistance( transformedLiftingPointLocationOnPanel.X, distanceUnitType ),
                                                units.InternalToDistance( transformedLiftingPointLocationOnPanel.Y, distanceUnitType ),
                                                zPosition );
        liftingPointObj.Radius = units.InternalToDistance( liftingPoint.Radius, distanceUnitType );
        liftingPointObj.Width = units.InternalToDistance( liftingPoint.Width, distanceUnitType );
        liftingPointObj.Length = units.InternalToDistance( liftingPoint.Length, distanceUnitType );
        liftingPointObj.Depth = depth;

        // Round maps to Circular and Obround to Obround; any other top hole shape is exported as
        // Rectangular.
        if( liftingPoint.Properties.TopHoleShape == LiftingPointShape.Round )
        {
          liftingPointObj.Shape = ObstructionShape.Circular;
        }
        else if( liftingPoint.Properties.TopHoleShape == LiftingPointShape.Obround )
        {
          liftingPointObj.Shape = ObstructionShape.Obround;
        }
        else
        {
          liftingPointObj.Shape = ObstructionShape.Rectangular;
        }

        return liftingPointObj;
      };

      foreach( var liftingPoint in floorPanel.Entities.OfType<ILiftingPoint>() )
      {
        var locInfo = liftingPoint.CalculateLocationInfo();

        if( locInfo.IsOutOfBounds )
          continue;

        // A lifting point whose location info holds three points yields three objects that share
        // the same radius, width, length and depth but have different positions.
        if( locInfo.Points.Any() )
          floorPanelObj.LiftingPoints.AddRange( locInfo.Points.Select( point => createLiftingPointObj( liftingPoint, point ) ) );
        else
        {
          // With no computed location points, the lifting point's 3D centre is reduced to 2D and
          // exported as a single point.
          var point = liftingPoint.Center.Point2D();
          floorPanelObj.LiftingPoints.Add( createLiftingPointObj( liftingPoint, point ) );
        }
      }

    }

    /// <summary>
    /// Computes the centre of gravity in internal units, rotates only its X and Y by the elevation
    /// angle about the polygon centre, reverse-transforms them, and converts all three coordinates;
    /// Z is converted directly and is neither rotated nor transformed.
    /// </summary>
    public static void CalculateFloorPanelCenterOfGravity( ref FloorPanelObj floorPanelObj, FloorPanelEntity floorPanel, PlanViewTransformer transformer, Units.LengthUnits distanceUnitType )
    {
      var units = UnitsFactory.DefaultInstance;

      // Get Logical Center of Gravity
      Point3D locationOfCenterOfGravity = floorPanel.CalculateCenterOfGravity();

      Transform elevTransform = new Transform();
      elevTransform.Rotate( floorPanel.PanelPolygon.Centre(), floorPanel.GetPanelElevTransform().Angle() );

      // Transform to Display Center of Gravity
      FPoint centerOfGravityNoRotation = ( FPoint )transformer.Reverse( elevTransform.TransformPoint( new FPoint( locationOfCenterOfGravity.X, locationOfCenterOfGravity.Y ) ) );

      floorPanelObj.CenterOfGravity = new Point3DObj( units.InternalToDistance( centerOfGravityNoRotation.X, distanceUnitType ),
                                                      units.InternalToDistance( centerOfGravityNoRotation.Y, distanceUnitType ),
                                                      units.InternalToDistance( locationOfCenterOfGravity.Z, distanceUnitType ) );
    }

    /// <summary>
    /// Produces saw and router lines for the decking. Openings and step floors are routed first;
    /// with no openings, or when subtracting openings leaves several polygons, plain perimeter saw
    /// lines are emitted; with one result polygon its corners are walked to build offset saw lines
    /// and corner router lines. Needs at least one decking entry and a first sheathing region that
    /// casts to FloorDeckingContainer; otherwise the indexing or the cast throws.
    /// </summary>
    public static void CreateFloorSawLineObjs( FloorPanelObj panel, IFloorContainer container, PlanViewTransformer transformer, Units.LengthUnits distanceUnitType, FloorPanelEntity floorPanel, SchemeDef options )
    {
      // general purpose variable initialization
      var units = UnitsFactory.DefaultInstance;
      // Fixed offsets of 5 and 6 inches converted to the output unit; in millimetres they become
      // 127 and 152.4. The saw offset shortens saw lines at inside corners and the route offset
      // places the router path there.
      float sawOffset = units.ConvertUnit( 5, Units.LengthUnits.Inches, distanceUnitType );
      float routeOffset = units.ConvertUnit( 6, Units.LengthUnits.Inches, distanceUnitType );
      // ZStart takes the decking's CoordZStop and ZStop takes its CoordZStart, so every saw line
      // and plunge runs from the stop face to the start face.
      float ZStart = panel.Decking[0].CoordZStop;
      float ZStop = panel.Decking[0].CoordZStart;
      var floorRegion = ( FloorDeckingContainer )floorPanel.SheathingRegions[0];
      PolygonN floorDecking = floorRegion.PlanPolygon;
      // The outline is brought into panel coordinates but stays in internal units; conversion to
      // output units happens per point in the later steps.
      floorDecking = transformer.Reverse(floorDecking);
      List<LineSeg3D> logicSawingLines = new List<LineSeg3D>();

      var openings = container.GetAllEntitiesOfType( typeof( IFloorOpening ), false );
      var stepFloors = container.GetAllEntitiesOfType( typeof( IStepFloor ), false );
      // Runs before the opening check, so step floors are routed even when the container has no
      // openings.
      ExportRoutOpeningsAndSteps( panel, transformer, distanceUnitType, options, units, ZStart, ZStop, floorDecking, openings, stepFloors );

      // No openings: each decking side becomes one perimeter saw line and vertical obstructions
      // are routed, with no corner handling.
      if( openings.Count == 0 )
      {
        DoSimpleSawLines( panel, distanceUnitType, units, floorDecking, ZStart, ZStop, options );
        GetAndRoutVerticalObstructions( transformer, floorPanel, panel, units, distanceUnitType, ZStart, ZStop, floorDecking, options );
        return;
      }


      // The decking outline goes first as the outer boundary; SetUpOpeningPolys then appends the
      // openings that act as holes.
      var listPolys = new ArrayList();
      listPolys.Add( floorDecking );
      SetUpOpeningPolys( transformer, openings, floorDecking, listPolys );

      var cutOutPols = PolygonN.SubtractHoles( listPolys ).OfType<PolygonN>().ToList();
      // More than one polygon after subtracting holes means the outline cannot be walked as one
      // loop, so the perimeter is sawn plainly and openings lying wholly inside the decking are
      // routed instead.
      if( cutOutPols.Count > 1 )
      {
        //user defined cutouts inside the panel, else connected to non rectangular
        //or an invalid problem

        DoSimpleSawLines( panel, distanceUnitType, units, floorDecking, ZStart, ZStop, options );
        RoutCompletelyContainedOpenings( panel, transformer, distanceUnitType, units, openings, floorDecking, ZStart, ZStop, options );
        GetAndRoutVerticalObstructions( transformer, floorPanel, panel, units, distanceUnitType, ZStart, ZStop, floorDecking, options );
        return;
      }
      // Only the single remaining polygon is walked; if the subtraction returned no polygon,
      // indexing [0] throws. Reversing it sets the orientation that the corner cross-product test
      // relies on.
      var cutOutPoly = cutOutPols[0];
      cutOutPoly.Reverse();

      // StartingPoint is null, so TurnPolygonSidesToSegments adds no router points and only
      // collects segments; this router line is never added to the panel.
      RoutLineObj routeLine = new RoutLineObj();
      routeLine.StartingPoint = null;

      TurnPolygonSidesToSegments( cutOutPoly, ZStart, ZStop, units, distanceUnitType, routeLine, logicSawingLines );

      // Starts empty; PopulateSawAndRoutingLineLists adds one SawLineObj per segment when
      // perimeter saw lines are on, and otherwise none are produced.
      List<SawLineObj> logicSawLines = new List<SawLineObj>( logicSawingLines.Count );

      // user options for sawlines
      if( options.ProvidePerimeterSawLines )
      {
        PopulateSawAndRoutingLineLists( panel, logicSawingLines, logicSawLines, sawOffset, routeOffset, ZStart, ZStop );
      }


      // Vertical obstruction routing is added after the corner router lines and before the saw
      // lines are copied.
      GetAndRoutVerticalObstructions( transformer, floorPanel, panel, units, distanceUnitType, ZStart, ZStop, floorDecking, options );

      // Only saw lines with both ends set are exported, so lines reset to an empty SawLineObj for
      // short segments, or never given an end, are dropped here.
      foreach( var i in logicSawLines )
      {
        if( i.StartPoint != null && i.EndPoint != null )
        {
          panel.SawLines.Add( i );
        }
      }
    }

    /// <summary>
    /// Routes step floors and then openings only when the scheme option asks for it; with the
    /// option off, neither list gets router lines here.
    /// </summary>
    private static void ExportRoutOpeningsAndSteps( FloorPanelObj panel, PlanViewTransformer transformer, Units.LengthUnits distanceUnitType, SchemeDef options, Units units, float ZStart, float ZStop, PolygonN floorDecking, EntityCollection openings, EntityCollection stepFloors )
    {
      if( options.RoutOpeningsAndSteps )
      {
        GetAllRoutFromStepFloors( panel, transformer, distanceUnitType, units, ZStart, ZStop, floorDecking, stepFloors );
        GetAllRoutFromFloorOpenings( panel, transformer, distanceUnitType, units, ZStart, ZStop, floorDecking, openings );
      }
    }

    /// <summary>
    /// For each opening whose panel-space polygon touches or lies in the decking, clips it to the
    /// decking with a convex clip and routes the clipped outline: the line starts at the first
    /// clipped vertex at ZStart, plunges to ZStop, then TurnPolygonSidesToSegments adds the end of
    /// each side at ZStop. A four-sided clip gives one plunge point plus four side ends.
    /// </summary>
    private static void GetAllRoutFromFloorOpenings( FloorPanelObj panel, PlanViewTransformer transformer, Units.LengthUnits distanceUnitType, Units units, float ZStart, float ZStop, PolygonN floorDecking, EntityCollection openings )
    {
      if( openings == null || openings.Count == 0 )
        return;

      // The foreach casts each entity to IFloorOpening, so an entity of another type throws
      // InvalidCastException.
      foreach( IFloorOpening opening in openings)
      {
        PolygonN poly = opening.GetPolygon();
        poly = transformer.Reverse(poly);
        if( floorDecking.IsAnyPointInsideOrTouching(poly) )
        {
          RoutLineObj routerLine = new RoutLineObj();
          PolygonN intersectingPoly = poly.ClipConvexToConvex(floorDecking);

          if( intersectingPoly.NumberOfSides == 0 )
          {
            // An empty clip skips only this opening; later openings in the collection are still
            // processed.
            continue;
          }

          // The first clipped vertex is converted here, while the clipped polygon itself stays in
          // internal units for TurnPolygonSidesToSegments to convert.
          Point3DObj start = new Point3DObj(units.InternalToDistance(intersectingPoly.Points.First().X, distanceUnitType), units.InternalToDistance(intersectingPoly.Points.First().Y, distanceUnitType), ZStart);

          routerLine.StartingPoint = start;
          routerLine.addRL( start.X, start.Y, ZStop );

          TurnPolygonSidesToSegments(intersectingPoly, ZStart, ZStop, units, distanceUnitType, routerLine);

          panel.RouterLines.Add(routerLine);
        }
      }
    }

    /// <summary>
    /// Same routine as for openings, applied to step floor polygons: touch test, convex clip,
    /// plunge at the first clipped vertex, then trace the sides.
    /// </summary>
    private static void GetAllRoutFromStepFloors( FloorPanelObj panel, PlanViewTransformer transformer, Units.LengthUnits distanceUnitType, Units units, float ZStart, float ZStop, PolygonN floorDecking, EntityCollection stepFloors )
    {
      if( stepFloors == null || stepFloors.Count == 0 )
        return;

      foreach( IStepFloor opening in stepFloors)
      {
        PolygonN poly = opening.GetPolygon();
        poly = transformer.Reverse(poly);
        if( floorDecking.IsAnyPointInsideOrTouching(poly) )
        {
          RoutLineObj routerLine = new RoutLineObj();
          PolygonN intersectingPoly = poly.ClipConvexToConvex(floorDecking);

          if( intersectingPoly.NumberOfSides == 0 )
          {
            // Same as for openings, an empty clip skips only this step floor.
            continue;
          }

          Point3DObj start = new Point3DObj(units.InternalToDistance(intersectingPoly.Points.First().X, distanceUnitType), units.InternalToDistance(intersectingPoly.Points.First().Y, distanceUnitType), ZStart);

          routerLine.StartingPoint = start;
          routerLine.addRL( start.X, start.Y, ZStop );

          TurnPolygonSidesToSegments(intersectingPoly, ZStart, ZStop, units, distanceUnitType, routerLine);

          panel.RouterLines.Add(routerLine);
        }
      }
    }

    /// <summary>
    /// Routes rectangular and circular vertical obstructions found on either side of any connection
    /// involving the panel, only when the option is set and FileVersion equals "4.0" exactly. An
    /// obstruction that appears in several connections, or on both sides of one, is collected and
    /// routed once per appearance.
    /// </summary>
    private static void GetAndRoutVerticalObstructions( PlanViewTransformer transformer, FloorPanelEntity floorPanel, FloorPanelObj panel, Units units, Units.LengthUnits distanceUnit, float zStart, float zStop, PolygonN deckingPolygon, SchemeDef options )
    {
      // only export for older versions
      if( options.RoutVerticalObstructions && options.FileVersion == "4.0" )
      {
        IConnectionList listAssocConn;

        listAssocConn = floorPanel.ContainingJob.ConnectionManager.GetAllConnectionInvolvingIStructural( floorPanel );

        if( listAssocConn.Count > 0 )
        {
          List<IVerticalObstruction> listVertObstructions = new List<IVerticalObstruction>();
          foreach( IConnection connection in listAssocConn )
          {
            // Both ends of a connection are checked independently, so supported and supporter can
            // each add an obstruction.
            if( connection.Supported is IVerticalObstruction obs )
              listVertObstructions.Add( obs );

            if( connection.Supporter is IVerticalObstruction obs2 )
              listVertObstructions.Add( obs2 );
          }

          foreach( IVerticalObstruction obs in listVertObstructions )
          {
            var lineObj = new RoutLineObj();
            // looking for rectangular obs
            if( obs.Properties.CrossSection == ObstructionProperties.ObstructionCrossSection.Rectangular )
            {
              // The rectangular outline is forced clockwise and traced like an opening, plunging
              // at its first vertex; it is not clipped to the decking.
              PolygonN transformedPoly = transformer.Reverse( obs.PlanPolygon );

              // need to flip poly dir
              if( !transformedPoly.IsClockwise() )
                transformedPoly.Reverse();

              var start = new Point3DObj( units.InternalToDistance( transformedPoly.Points.First().X, distanceUnit ), units.InternalToDistance( transformedPoly.Points.First().Y, distanceUnit ), zStart );
              lineObj.StartingPoint = start;
              lineObj.addRL( start.X, start.Y, zStop );

              TurnPolygonSidesToSegments( transformedPoly, zStart, zStop, units, distanceUnit, lineObj );
            }
            else if( obs.Properties.CrossSection == ObstructionProperties.ObstructionCrossSection.Circular )
            {
              // A circular obstruction gets a plunge at the bottom of the circle (centre Y minus
              // radius), a move to the top and a move back to the bottom, all at zStop; with
              // centre (10,20) and radius 2 the points are (10,18), (10,18), (10,22), (10,18).
              float radius = units.InternalToDistance( obs.Properties.Radius, distanceUnit );
              FPoint transformedCenter = ( FPoint )transformer.Reverse( obs.Location );
              var center = new Point3DObj( units.InternalToDistance( transformedCenter.X, distanceUnit ), units.InternalToDistance( transformedCenter.Y, distanceUnit ), zStart );
              // top and bottom
              lineObj.h = -radius;
              lineObj.setStartPt( center.X, center.Y - radius, center.Z );
              lineObj.addRL( center.X, center.Y - radius, zStop );
              lineObj.addRL( center.X, center.Y + radius, zStop );
              lineObj.addRL( center.X, center.Y - radius, zStop );
            }
            else
            {
              // Elliptical or other cross sections produce no router line.
              continue;
            }
            panel.RouterLines.Add( lineObj );
          }
        }
      }
    }

    /// <summary>
    /// Adds obstruction objects for every obstruction on either side of the panel's connections
    /// whose plan polygon intersects the panel's gap polygon. Each side is tested separately, and
    /// an obstruction reached through several connections is added once per connection.
    /// </summary>
    public static void CreateObstructionObjs( ref FloorPanelObj floorPanelObj, FloorPanelEntity floorPanel, PlanViewTransformer transformer, Units units, Units.LengthUnits distanceUnit )
    {
      var connections = floorPanel.ContainingJob.ConnectionManager.GetAllConnectionInvolvingIStructural( floorPanel );

      // we care about expanded at this point as we are adding hardware.
      var poly = floorPanel.GapPolygon;

      if( connections.Count > 0 )
      {
        foreach( IConnection connection in connections )
        {
          if( connection.Supporter is IObstruction supporter && poly.Intersect( connection.Supporter.PlanPolygon ) )
          {
            floorPanelObj.Obstructions.AddRange( CreateClippedObstructionObjs( floorPanel, supporter, poly, transformer, units, distanceUnit ) );
          }

          if( connection.Supported is IObstruction supported && poly.Intersect( connection.Supported.PlanPolygon ) )
          {
            floorPanelObj.Obstructions.AddRange( CreateClippedObstructionObjs( floorPanel, supported, poly, transformer, units, distanceUnit ) );
          }
        }
      }
    }

    /// <summary>
    /// Lazy iterator: nothing is built until the caller enumerates, which AddRange does at once.
    /// Vertical obstructions are typed GlulamBeam and all others Tube; every piece shares the
    /// shape, label and converted diameter, and Depth comes from the panel's decking depth, not
    /// from the obstruction.
    /// </summary>
    private static IEnumerable<ObstructionObj> CreateClippedObstructionObjs( FloorPanelEntity floorPanel, IObstruction obstruction, PolygonN panelPoly, PlanViewTransformer transformer, Units units, Units.LengthUnits distanceUnit )
    {
      var type = obstruction is IVerticalObstruction ? ObstructionType.GlulamBeam : ObstructionType.Tube;

      var shape = GetObstructionShape( obstruction.Properties );

      var label = obstruction.GetLabel();

      var polys = GetLocalObstructionPolygons( obstruction, shape, panelPoly, transformer, units, distanceUnit );

      foreach( var poly in polys )
      {
        yield return new ObstructionObj()
        {
          ObstructionType = type,
          Shape = shape,
          Label = label,
          Polygon = poly,
          Diameter = units.InternalToDistance( obstruction.Properties.Diameter, distanceUnit ),
          Depth = units.InternalToDistance( floorPanel.DeckingDepth, distanceUnit )
        };
      }
    }

    /// <summary>
    /// Maps the cross section to an export shape; any value other than rectangular, circular or
    /// elliptical falls back to Rectangular.
    /// </summary>
    private static ObstructionShape GetObstructionShape( Daldaren.Shared.DisplayProperties.ObstructionProperties properties )
    {
      switch( properties.CrossSection )
      {
      case ObstructionProperties.ObstructionCrossSection.Rectangular:
        return ObstructionShape.Rectangular;

      case ObstructionProperties.ObstructionCrossSection.Circular:
        return ObstructionShape.Circular;

      case ObstructionProperties.ObstructionCrossSection.Elliptical:
        return ObstructionShape.Ellipse;

      default:
        return ObstructionShape.Rectangular;
      }
    }

    /// <summary>
    /// Vertical round or elliptical obstructions become one 16-sided polygon built from the first
    /// cylinder polygon between the reference edge ends, not clipped to the panel. All other
    /// obstructions are forced clockwise and clipped against the panel polygon, giving zero or more
    /// pieces.
    /// </summary>
    private static IEnumerable<PolygonN> GetLocalObstructionPolygons( IObstruction obstruction, ObstructionShape shape, PolygonN panelPoly, PlanViewTransformer transformer, Units units, Units.LengthUnits distanceUnit )
    {
      PolygonN poly;
      if( obstruction is IVerticalObstruction && (shape == ObstructionShape.Circular || shape == ObstructionShape.Ellipse))
      {
        var line = obstruction.ReferenceEdge;
        // The cast throws if a vertical obstruction carries properties of another type.
        var vertObs = ( VerticalObstructionProperties )obstruction.Properties;

        var flags = Polygon3DFactoryFlags.SetNumberOfSides;

        poly = new PolygonN( Polygon3DFactory.CreateCylinderPolygons( line.StartPoint,
                                                                       line.EndPoint,
                                                                       vertObs.Diameter,
                                                                       vertObs.Diameter,
                                                                       16,
                                                                       vertObs.Angle,
                                                                       flags )[0] );

        yield return ConvertPolyInternalToDistance( poly, transformer, units, distanceUnit );
        yield break;
      }

      poly = obstruction.PlanPolygon;
      if( !poly.IsClockwise() )
      {
        poly.Reverse();
      }

      // GenericClip returns every overlapping piece; an obstruction outside the panel yields no
      // polygons and so no obstruction objects.
      ArrayList polys = PolygonN.GenericClip( panelPoly, poly );

      foreach( PolygonN p in polys )
      {
        yield return ConvertPolyInternalToDistance( p, transformer, units, distanceUnit );
      }
    }

    /// <summary>
    /// Builds a new polygon by passing each vertex through transformer.Reverse and converting X and
    /// Y to output units; the input polygon is not changed.
    /// </summary>
    private static PolygonN ConvertPolyInternalToDistance( PolygonN poly, PlanViewTransformer transformer, Units units, Units.LengthUnits distanceUnit )
    {
      var newPoly = new PolygonN();
      foreach( FPoint point in poly.Points.Select( p => transformer.Reverse( p ) ) )
      {
        FPoint realEndPoint = FPoint.NewInstance( units.InternalToDistance( point.X, distanceUnit ), units.InternalToDistance( point.Y, distanceUnit ) );
        newPoly.AddPoint( realEndPoint );
      }
      return newPoly;
    }

    /// <summary>
    /// Takes the matching connectors from the panel's whole level and keeps those with at least one
    /// bearing whose 2D location lies inside the panel's plan polygon, adding one ConnectorObj per
    /// bearing.
    /// </summary>
    public static void CreateConnectorObjs( ref FloorPanelObj floorPanelObj, FloorPanelEntity floorPanel, float offset, PlanViewTransformer transformer, Units units, Units.LengthUnits distanceUnit )
    {
      var connectors = floorPanel.ContainingLevel.Entities.Filter<IAllowConnectorGeomBearingUpdate>( true );

      foreach( var connector in connectors )
      {
        // Would like a better way to get 2D Point of 3D Point
        if( connector.MyBearings.Length == 0 ||
            !floorPanel.PlanPolygon.IsPointInside( connector.Location.Point2D() ) )
          continue;

        foreach( var bearing in connector.MyBearings )
        {
          var connectorObj = CreateConnectorObj( connector, bearing, offset, transformer, units, distanceUnit );
          floorPanelObj.Connectors.Add( connectorObj );
        }
      }
    }

    /// <summary>
    /// Both plan polygons are converted to output units before the geometry, so offset must be
    /// given in output units.
    /// </summary>
    private static ConnectorObj CreateConnectorObj( IAllowConnectorGeomBearingUpdate connector, IBearing bearing, float offset, PlanViewTransformer transformer, Units units, Units.LengthUnits distanceUnit )
    {
      var polySupporter = ConvertPolyInternalToDistance( bearing.SupporterEntity.PlanPolygon, transformer, units, distanceUnit );
      var polySupported = ConvertPolyInternalToDistance( bearing.SupportedEntity.PlanPolygon, transformer, units, distanceUnit );
      PointObj lhs, rhs;

      // lhs and rhs are the two points stored as the connector's left and right sides.
      FindConnectorPoints( polySupporter, polySupported, offset, out lhs, out rhs );

      return new ConnectorObj()
      {
        ProductName = connector.Product,
        ConnectorType = connector.ConnectorType.ToString(),
        LeftSide = lhs,
        RightSide = rhs
      };
    }

    /// <summary>
    /// Finds the supporting segment and the two long sides of the supported member, then takes each
    /// side point as the midpoint of a segment from a point on the supporting segment (distance
    /// -2·offset from its end 0 or 1) to a point on the matching supported side (distance 2·offset
    /// from endOfSide). With offset 1.5 both distances become 3.
    /// </summary>
    private static void FindConnectorPoints( PolygonN supporterPoly, PolygonN supportedPoly, float offset, out PointObj left, out PointObj right )
    {
      int endOfSide;

      FindConnectingSegments( supporterPoly, supportedPoly, out LineSeg supportingSegment, out LineSeg supportedLeft, out LineSeg supportedRight, out endOfSide );

      // The incoming offset is doubled before use, so the effective distance is twice the value
      // the caller passes.
      offset = 2 * offset;
      var SupportLeft = new LineSeg( supportingSegment.FindPointDistFromEnd( -offset, 0 ), supportedLeft.FindPointDistFromEnd( offset, endOfSide ) );
      var SupportRight = new LineSeg( supportingSegment.FindPointDistFromEnd( -offset, 1 ), supportedRight.FindPointDistFromEnd( offset, endOfSide ) );

      left = new PointObj( SupportLeft.MidPoint.X, SupportLeft.MidPoint.Y );
      right = new PointObj( SupportRight.MidPoint.X, SupportRight.MidPoint.Y );
    }

    /// <summary>
    /// Picks the supported polygon's longest side and the side opposite it, sets both clockwise and
    /// swaps them so supportedRight's start is not on supportedLeft's left. Of the supporter's
    /// longest and opposite sides, the one nearer to supportedLeft decides which end of
    /// supportedLeft is closer to the supporter; the returned supporting segment joins that end of
    /// both supported sides.
    /// </summary>
    private static void FindConnectingSegments( PolygonN supporterPoly, PolygonN supportedPoly, out LineSeg supportingSegment, out LineSeg supportedLeft, out LineSeg supportedRight, out int end )
    {
      supportedLeft = supportedPoly.Side( supportedPoly.iIndexStartOfLongestSide() );
      supportedRight = supportedPoly.Side( supportedPoly.iIndexStartOfSideOppLongest() );

      // normalize direction
      supportedLeft.SetDirection( LineSeg.Direction.Clockwise );
      supportedRight.SetDirection( LineSeg.Direction.Clockwise );

      // make left / right relative to supported
      if( supportedLeft.IsLeft( supportedRight.StartPoint ) )
      {
        (supportedLeft, supportedRight) = (supportedRight, supportedLeft);
      }

      var segA = supporterPoly.Side( supporterPoly.iIndexStartOfLongestSide() );
      var segB = supporterPoly.Side( supporterPoly.iIndexStartOfSideOppLongest() );

      LineSeg supportingLineSeg;
      // On equal distances segB is chosen, and on equal end distances end becomes 1.
      if( segA.DistanceSq( supportedLeft ) < segB.DistanceSq( supportedLeft ) )
      {
        supportingLineSeg = segA;
      }
      else
      {
        supportingLineSeg = segB;
      }

      if( supportingLineSeg.DistanceSq( supportedLeft[0] ) < supportingLineSeg.DistanceSq( supportedLeft[1] ) )
      {
        end = 0;
      }
      else
      {
        end = 1;
      }

      // The supporting segment spans across the supported member at the end facing the supporter,
      // not along the supporter's own side.
      var newLine = new LineSeg( supportedLeft[end], supportedRight[end] );
      newLine.SetDirection( LineSeg.Direction.Clockwise );
      supportingSegment = newLine;
    }

    /// <summary>
    /// Walks adjacent segment pairs (i, i+1) for i up to Count-2, adding two saw lines on the first
    /// pass and one on each later pass, so logicLines stays index-aligned with logicSegments; four
    /// segments give passes 0, 1 and 2 and four lines. Fewer than two segments add nothing.
    /// </summary>
    private static void PopulateSawAndRoutingLineLists( FloorPanelObj panel, List<LineSeg3D> logicSegments, List<SawLineObj> logicLines, float sawOffset, float routOffset, float ZStart, float ZStop )
    {
      for( int i = 0; i <= logicSegments.Count - 2; i++ )
      {
        if( i == 0 )
        {
          // first line
          logicLines.Add( new SawLineObj() );
          logicLines.Add( new SawLineObj() );
        }

        else
        {
          logicLines.Add( new SawLineObj() );
        }

        var lineOne = new Vector3D( logicSegments[i].StartPoint, logicSegments[i].EndPoint );
        var lineTwo = new Vector3D( logicSegments[i + 1].StartPoint, logicSegments[i + 1].EndPoint );

        // We do this to see if it is an inside or outside corner.  If it is positive, it is an outside corner, if it is negative,
        //it is an inside corner
        bool insideCorner = lineOne.CrossProduct( lineTwo ).C < 0;

        // Runs before the corner handling below, which can overwrite the endpoints it set on lines
        // i and i+1.
        DoFirstAndLastLines( panel, sawOffset, routOffset, logicSegments, ZStart, ZStop, logicLines[i], logicLines[i + 1], logicLines, i, insideCorner, logicSegments.Count );

        // if it is an outside corner, we just draw the lines as normal and the lines intersect
        if( !insideCorner )
        {
          // At an outside corner the saw lines simply meet at the shared vertex.
          logicLines[i].EndPoint = new Point3DObj( logicSegments[i].EndPoint.X, logicSegments[i].EndPoint.Y, ZStop );
          logicLines[i + 1].StartPoint = new Point3DObj( logicSegments[i + 1].StartPoint.X, logicSegments[i + 1].StartPoint.Y, ZStart );
        }

        // for inside corners we offset the saw lines appropriately and start a router line.  We could continue the router line at the intersection of the saw lines that cross,
        //but our machine cannot do lines that intersect so we just make the lines end at the intersection and we send separate router lines to have it cut out the
        //material inbetween.  There are 4 cases for inside corners, first three the end of segment one starts the router line and sawline.  The 4th case starts the router line at the start
        //of segment two and makes the saw line end at the start of segment two
        else
        {
          // The corner case depends on the direction of segment i, matched within 0.001; a segment
          // that is neither horizontal nor vertical matches none of the four flags, so no offsets
          // are applied at its corner.
          var vecOne = logicSegments[i].ToVector3D();
          var routerLine = new RoutLineObj();
          // A is always horizontal and fliping it reverses concave / convex direction   A is x axis
          bool negativeHorizontal = vecOne.A.IsLessThan( 0.0f, 0.001f ) && vecOne.B.IsZero( 0.001f );
          bool positiveHorizontal = vecOne.A.IsGreaterThan( 0.0f, 0.001f ) && vecOne.B.IsZero( 0.001f );
          bool positiveVertical = vecOne.B.IsGreaterThan( 0.0f, 0.001f ) && vecOne.A.IsZero( 0.001f );
          bool negativeVertical = vecOne.B.IsLessThan( 0.0f, 0.001f ) && vecOne.A.IsZero( 0.001f );

          // At an inside corner a segment needs at least three saw offsets; with a saw offset of 5
          // a segment under 15 long is treated as too short.
          if( !IsTooShort( logicSegments[i], sawOffset, insideCorner, panel ) )
          {
            //start of router line
            // case 3, horizontal line, so we add router lines in the vertical direction
            if( negativeHorizontal )
            {
              // Example with corner (100,50), saw offset 5, route offset 6: the router goes from
              // (106,50) down to ZStop, across to (100,50), then to (100,56); saw line i ends at
              // (105,50) and saw line i+1 starts at (100,55), so the saw lines stop short of the
              // corner and the router clears between them.
              routerLine.setStartPt( logicSegments[i].EndPoint.X + routOffset, logicSegments[i].EndPoint.Y, logicSegments[i].StartPoint.Z );
              routerLine.addRL( logicSegments[i].EndPoint.X + routOffset, logicSegments[i].EndPoint.Y, logicSegments[i].EndPoint.Z );
              routerLine.addRL( logicSegments[i].EndPoint.X, logicSegments[i].EndPoint.Y, logicSegments[i].EndPoint.Z );
              logicLines[i].EndPoint = new Point3DObj( logicSegments[i].EndPoint.X + sawOffset, logicSegments[i].EndPoint.Y, logicSegments[i].EndPoint.Z );
              if( !IsTooShort( logicSegments[i + 1], sawOffset, insideCorner, panel ) )
              {
                logicLines[i + 1].StartPoint = new Point3DObj( logicSegments[i + 1].StartPoint.X, logicSegments[i + 1].StartPoint.Y + sawOffset, logicSegments[i + 1].StartPoint.Z );
                routerLine.addRL( logicSegments[i + 1].StartPoint.X, logicSegments[i + 1].StartPoint.Y + routOffset, logicSegments[i + 1].EndPoint.Z );
              }
            }
            // case 2, horizontal line, so we add router lines in the vertical direction
            else if( positiveHorizontal )
            {
              // Mirror of the previous case for a segment heading in positive X: offsets apply in
              // negative X on segment i and negative Y on segment i+1.
              routerLine.setStartPt( logicSegments[i].EndPoint.X - routOffset, logicSegments[i].EndPoint.Y, logicSegments[i].StartPoint.Z );
              routerLine.addRL( logicSegments[i].EndPoint.X - routOffset, logicSegments[i].EndPoint.Y, logicSegments[i].EndPoint.Z );
              routerLine.addRL( logicSegments[i].EndPoint.X, logicSegments[i].EndPoint.Y, logicSegments[i].EndPoint.Z );
              logicLines[i].EndPoint = new Point3DObj( logicSegments[i].EndPoint.X - sawOffset, logicSegments[i].EndPoint.Y, logicSegments[i].EndPoint.Z );
              if( !IsTooShort( logicSegments[i + 1], sawOffset, insideCorner, panel ) )
              {
                logicLines[i + 1].StartPoint = new Point3DObj( logicSegments[i + 1].StartPoint.X, logicSegments[i + 1].StartPoint.Y - sawOffset, logicSegments[i + 1].StartPoint.Z );
                routerLine.addRL( logicSegments[i + 1].StartPoint.X, logicSegments[i + 1].StartPoint.Y - routOffset, logicSegments[i + 1].EndPoint.Z );
              }
            }
            // case 1, vertical line, so we add router lines in the horizontal direction
            else if( negativeVertical )
            {
              // Segment heading in negative Y: offsets apply in positive Y on segment i and
              // negative X on segment i+1.
              routerLine.setStartPt( logicSegments[i].EndPoint.X, logicSegments[i].EndPoint.Y + routOffset, logicSegments[i].StartPoint.Z );
              routerLine.addRL( logicSegments[i].EndPoint.X, logicSegments[i].EndPoint.Y + routOffset, logicSegments[i].EndPoint.Z );
              routerLine.addRL( logicSegments[i].EndPoint.X, logicSegments[i].EndPoint.Y, logicSegments[i].EndPoint.Z );
              logicLines[i].EndPoint = new Point3DObj( logicSegments[i].EndPoint.X, logicSegments[i].EndPoint.Y + sawOffset, logicSegments[i].EndPoint.Z );
              if( !IsTooShort( logicSegments[i + 1], sawOffset, insideCorner, panel ) )
              {
                logicLines[i + 1].StartPoint = new Point3DObj( logicSegments[i + 1].StartPoint.X - sawOffset, logicSegments[i + 1].StartPoint.Y, logicSegments[i + 1].StartPoint.Z );
                routerLine.addRL( logicSegments[i + 1].StartPoint.X - routOffset, logicSegments[i + 1].StartPoint.Y, logicSegments[i + 1].EndPoint.Z );
              }
            }
            // case 4, vertical line, so we add router lines in the horizontal direction
            else if( positiveVertical )
            {
              // Segment heading in positive Y: offsets apply in negative Y on segment i and
              // positive X on segment i+1.
              routerLine.setStartPt( logicSegments[i].EndPoint.X, logicSegments[i].EndPoint.Y - routOffset, logicSegments[i].StartPoint.Z );
              routerLine.addRL( logicSegments[i].EndPoint.X, logicSegments[i].EndPoint.Y - routOffset, logicSegments[i].EndPoint.Z );
              routerLine.addRL( logicSegments[i].EndPoint.X, logicSegments[i].EndPoint.Y, logicSegments[i].EndPoint.Z );
              logicLines[i].EndPoint = new Point3DObj( logicSegments[i].EndPoint.X, logicSegments[i].EndPoint.Y - sawOffset, logicSegments[i].EndPoint.Z );
              if( !IsTooShort( logicSegments[i + 1], sawOffset, insideCorner, panel ) )
              {
                logicLines[i + 1].StartPoint = new Point3DObj( logicSegments[i + 1].StartPoint.X + sawOffset, logicSegments[i + 1].StartPoint.Y, logicSegments[i + 1].StartPoint.Z );
                routerLine.addRL( logicSegments[i + 1].StartPoint.X + routOffset, logicSegments[i + 1].StartPoint.Y, logicSegments[i + 1].EndPoint.Z );
              }
            }
            // Added even when segment i+1 is too short, in which case the router path ends at the
            // corner.
            panel.RouterLines.Add( routerLine );
          }

          // what if segment 1 is too short for any kind of router line
          else if( IsTooShort( logicSegments[i], sawOffset, insideCorner, panel ) )
          {
            // A short segment is not sawn: its saw line is replaced with an empty one, which the
            // output filter drops, and the router traces the whole segment from its start instead.
            logicLines[i] = new SawLineObj();
            routerLine.setStartPt( logicSegments[i].StartPoint.X, logicSegments[i].StartPoint.Y, logicSegments[i].StartPoint.Z );
            routerLine.addRL( logicSegments[i].StartPoint.X, logicSegments[i].StartPoint.Y, logicSegments[i].EndPoint.Z );
            routerLine.addRL( logicSegments[i].EndPoint.X, logicSegments[i].EndPoint.Y, logicSegments[i].EndPoint.Z );

            if( !IsTooShort( logicSegments[i + 1], sawOffset, insideCorner, panel ) )
            {
              //start of router line
              // case 3, horizontal line, so we add router lines in the vertical direction
              if( negativeHorizontal )
              {
                logicLines[i + 1].StartPoint = new Point3DObj( logicSegments[i + 1].StartPoint.X, logicSegments[i + 1].StartPoint.Y + sawOffset, logicSegments[i + 1].StartPoint.Z );
                routerLine.addRL( logicSegments[i + 1].StartPoint.X, logicSegments[i + 1].StartPoint.Y + routOffset, logicSegments[i + 1].EndPoint.Z );
              }
              // case 2, horizontal line, so we add router lines in the vertical direction
              else if( positiveHorizontal )
              {
                logicLines[i + 1].StartPoint = new Point3DObj( logicSegments[i + 1].StartPoint.X, logicSegments[i + 1].StartPoint.Y - sawOffset, logicSegments[i + 1].StartPoint.Z );
                routerLine.addRL( logicSegments[i + 1].StartPoint.X, logicSegments[i + 1].StartPoint.Y - routOffset, logicSegments[i + 1].EndPoint.Z );
              }
              // case 1, vertical line, so we add router lines in the horizontal direction
              else if( negativeVertical )
              {
                logicLines[i + 1].StartPoint = new Point3DObj( logicSegments[i + 1].StartPoint.X - sawOffset, logicSegments[i + 1].StartPoint.Y, logicSegments[i + 1].StartPoint.Z );
                routerLine.addRL( logicSegments[i + 1].StartPoint.X - routOffset, logicSegments[i + 1].StartPoint.Y, logicSegments[i + 1].EndPoint.Z );
              }
              // case 4, vertical line, so we add router lines in the horizontal direction
              else if( positiveVertical )
              {
                logicLines[i + 1].StartPoint = new Point3DObj( logicSegments[i + 1].StartPoint.X + sawOffset, logicSegments[i + 1].StartPoint.Y, logicSegments[i + 1].StartPoint.Z );
                routerLine.addRL( logicSegments[i + 1].StartPoint.X + routOffset, logicSegments[i + 1].StartPoint.Y, logicSegments[i + 1].EndPoint.Z );
              }
              // Added only when segment i+1 is long enough; if both segments are too short, this
              // router line is discarded.
              panel.RouterLines.Add( routerLine );
            }
          }
        }
      }
    }

    /// <summary>
    /// Routes openings that exclude decking and lie wholly inside the decking, tracing the
    /// unclipped polygon from its first vertex. It uses the vertical obstruction option and the
    /// "4.0" version check, not the openings option.
    /// </summary>
    private static void RoutCompletelyContainedOpenings( FloorPanelObj panel, PlanViewTransformer transformer, Units.LengthUnits distanceUnitType, Units units, EntityCollection openings, PolygonN floorDecking, float ZStart, float ZStop, SchemeDef options )
    {
      if( options.RoutVerticalObstructions && options.FileVersion == "4.0" )
      {
        foreach( IFloorOpening opening in openings)
        {
          PolygonN poly = opening.GetPolygon();
          poly = transformer.Reverse(poly);
          if( opening.ExcludeFloorDecking && floorDecking.CompletelyContains(poly) )
          {
            RoutLineObj routerLine = new RoutLineObj();
            Point3DObj start = new Point3DObj(units.InternalToDistance(poly.Points.First().X, distanceUnitType), units.InternalToDistance(poly.Points.First().Y, distanceUnitType), ZStart);

            routerLine.StartingPoint = start;
            routerLine.addRL( start.X, start.Y, ZStop );

            TurnPolygonSidesToSegments(poly, ZStart, ZStop, units, distanceUnitType, routerLine);

            panel.RouterLines.Add(routerLine);
          }
        }
      }
    }

    /// <summary>
    /// Appends as holes only the openings that exclude decking and overlap the outline, each
    /// reversed if clockwise so every hole is non-clockwise when SubtractHoles runs.
    /// </summary>
    private static void SetUpOpeningPolys( PlanViewTransformer transformer, EntityCollection openings, PolygonN floorDecking, ArrayList polygonList )
    {
      foreach( IFloorOpening opening in openings)
      {
        PolygonN poly = opening.GetPolygon();
        poly = transformer.Reverse(poly);
        if( opening.ExcludeFloorDecking && poly.Overlaps(floorDecking) )
        {
          if( poly.IsClockwise() )
            poly.Reverse();
          polygonList.Add(poly);
        }
      }
    }

    /// <summary>
    /// Converts each side to output units as a 3D segment from zstart to zstop, and appends the end
    /// of each side at zstop to the router line only when its StartingPoint is already set. Callers
    /// first set the start and plunge point, so the router path then follows the outline vertex by
    /// vertex and finishes at the end of the last side.
    /// </summary>
    private static void TurnPolygonSidesToSegments( PolygonN polygon, float zstart, float zstop, Units units, Units.LengthUnits distanceUnit, RoutLineObj routLine, List<LineSeg3D> logicSegs = null )
    {
      foreach( LineSeg l in polygon.Sides )
      {
        // note in floor panels, we don't care about Z current coords because all saw cuts are at the same height when
        //looking at the panel from the bottom up

        var startX = units.InternalToDistance( l.StartPoint.X, distanceUnit );
        var startY = units.InternalToDistance( l.StartPoint.Y, distanceUnit );
        var endX = units.InternalToDistance( l.EndPoint.X, distanceUnit );
        var endY = units.InternalToDistance( l.EndPoint.Y, distanceUnit );

        var start = new Point3D( startX, startY, zstart );
        var end = new Point3D( endX, endY, zstop );
        var logicSeg = new LineSeg3D( start, end );

        // sets up router lines
        if( routLine.StartingPoint != null )
          routLine.addRL( end.X, end.Y, zstop );

        // don't always used the logic lines, but when we want them we need to status quo this information
        if( logicSegs != null )
          logicSegs.Add( logicSeg );
      }
    }

    /// <summary>
    /// When perimeter saw lines are on, reverses the caller's decking polygon in place and emits
    /// one saw line per side. The polygon stays reversed for every later call that receives it.
    /// </summary>
    private static void DoSimpleSawLines( FloorPanelObj panel, Units.LengthUnits distanceUnitType, Units units, PolygonN floorDecking, float ZStart, float ZStop, SchemeDef options )
    {
      // User Options for Sawlines
      if( options.ProvidePerimeterSawLines )
      {
        floorDecking.Reverse();
        foreach( LineSeg l in floorDecking.Sides )
        {
          float startPointX = units.InternalToDistance( l.StartPoint.X, distanceUnitType );
          float startPointY = units.InternalToDistance( l.StartPoint.Y, distanceUnitType );
          float endPointX = units.InternalToDistance( l.EndPoint.X, distanceUnitType );
          float endPointY = units.InternalToDistance( l.EndPoint.Y, distanceUnitType );
          SawLineObj sl = new SawLineObj();
          sl.StartPoint = new Point3DObj( startPointX, startPointY, ZStart );
          sl.EndPoint = new Point3DObj( endPointX, endPointY, ZStop );
          panel.SawLines.Add( sl );
        }
      }
    }

    /// <summary>
    /// Sets the saw lines for the first pair of segments when it is an outside corner, and for the
    /// last pair of segments; middle passes change nothing here.
    /// </summary>
    private static void DoFirstAndLastLines( FloorPanelObj panel, float sawOffset, float routOffset, List<LineSeg3D> segments, float ZStart, float ZStop, SawLineObj currentSawLine, SawLineObj nextSawLine, List<SawLineObj> processedSawLines, int i, bool insideCorner, int segmentCount )
    {
      //for first line in the polygon we never want to add length (This is only true once we start taking into account openings and inside corners/cut outs)

      if( i == 0 && !insideCorner )
      {
        // The first outside corner gets a full-length saw line on segment 0 and the start of
        // segment 1, and the early return skips the last-pair handling.
        currentSawLine.StartPoint = new Point3DObj( segments[i].StartPoint.X, segments[i].StartPoint.Y, ZStart );
        currentSawLine.EndPoint = new Point3DObj( segments[i].EndPoint.X, segments[i].EndPoint.Y, ZStop );
        nextSawLine.StartPoint = new Point3DObj( segments[i + 1].StartPoint.X, segments[i + 1].StartPoint.Y, ZStart );
        return;
      }

      //at the end we need to have all cuts to be at the same lengths so we need stats on all possible conditions
      if( i == segmentCount - 2 )  //last iteration of loop
      {
        // The current saw line ends at the segment's end only when the previous segment is long
        // enough; the corner handling that follows in the caller can still move it.
        if( !IsTooShort( segments[i - 1], sawOffset, insideCorner, panel ) )
        {
          currentSawLine.EndPoint = new Point3DObj( segments[i].EndPoint.X, segments[i].EndPoint.Y, ZStop );
        }

        //this means we skipped the last segment to Center Edges so we need to edit the start point of the processed saw line to
        //create a "center lined saw line near the edge of the panel

        if( IsTooShort( segments[i], sawOffset, insideCorner, panel ) )
        {
          // A too-short second-to-last segment is routed along its full length instead of sawn.
          RoutLineObj nameTBD = new RoutLineObj();
          nameTBD.setStartPt( segments[i].StartPoint.X, segments[i].StartPoint.Y, segments[i].StartPoint.Z );
          nameTBD.addRL( segments[i].StartPoint.X, segments[i].StartPoint.Y, segments[i].EndPoint.Z );
          nameTBD.addRL( segments[i].EndPoint.X, segments[i].EndPoint.Y, segments[i].EndPoint.Z );

          panel.RouterLines.Add( nameTBD );
        }

        //changes the start point to be partially contained within the first cut so we have an appropriate saw kerf at the ends
        else if( !IsTooShort( segments[i], sawOffset, insideCorner, panel ) )
        {
          var lineVec = segments[i].ToVector3D();

          // A long last-but-one segment heading in negative Y at an inside corner starts one saw
          // offset lower in Y; one heading in positive X starts one saw offset further along X;
          // any other direction keeps the start set earlier.
          if( lineVec.B.IsLessThan( 0.0f, 0.001f ) && insideCorner )
          {
            currentSawLine.StartPoint = new Point3DObj( segments[i].StartPoint.X, segments[i].StartPoint.Y - sawOffset, ZStart );
          }
          else if( lineVec.A.IsGreaterThan( 0.0f, 0.001f ) )
          {
            currentSawLine.StartPoint = new Point3DObj( segments[i].StartPoint.X + sawOffset, segments[i].StartPoint.Y, ZStart );
          }

          //when the length is less than two offsets then the middle line will be closer to it's start point & meet the border of the
          //saw offset, but not create overlapping saw lines
          currentSawLine.EndPoint = new Point3DObj( segments[i].EndPoint.X, segments[i].EndPoint.Y, ZStop );


        }
        //similar situation as the segment before, but it is the second to last not the last that is too short
        else
        {
          currentSawLine.StartPoint = new Point3DObj( segments[i].StartPoint.X, segments[i].StartPoint.Y, ZStart );
          currentSawLine.EndPoint = new Point3DObj( segments[i].EndPoint.X, segments[i].EndPoint.Y, ZStop );
        }

        //for end saw lines, want to do simillar right to last saw line
        if( IsTooShort( segments[i + 1], sawOffset, insideCorner, panel ) )
        {
          RoutLineObj nameTBD2 = new RoutLineObj();
          nameTBD2.setStartPt( segments[i + 1].StartPoint.X, segments[i + 1].StartPoint.Y, segments[i + 1].StartPoint.Z );
          nameTBD2.addRL( segments[i + 1].StartPoint.X, segments[i + 1].StartPoint.Y, segments[i + 1].EndPoint.Z );
          nameTBD2.addRL( segments[i + 1].EndPoint.X, segments[i + 1].EndPoint.Y, segments[i + 1].EndPoint.Z );
          panel.RouterLines.Add( nameTBD2 );
        }
        else
        {
          nextSawLine.StartPoint = new Point3DObj( segments[i + 1].StartPoint.X, segments[i + 1].StartPoint.Y, ZStart );
          nextSawLine.EndPoint = new Point3DObj( segments[i + 1].EndPoint.X, segments[i + 1].EndPoint.Y, ZStop );
        }
      }
    }

    /// <summary>
    /// A segment is too short when it is under twice the given length at an outside corner or under
    /// three times it at an inside corner. With length 5, a segment of length 12 passes at an
    /// outside corner (threshold 10) but fails at an inside corner (threshold 15).
    /// </summary>
    public static bool IsTooShort( LineSeg3D line, float length, bool insideCorner, FloorPanelObj floorPanel )
    {
      if( !insideCorner )
      {
        if( line.Length() < 2 * length )
        {
          return true;
        }
        else
        {
          return false;
        }
      }
      if( line.Length() < 3 * length )
      {
        return true;
      }
      return false;
    }
  }
}
