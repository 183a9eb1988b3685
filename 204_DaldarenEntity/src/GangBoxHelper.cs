/*
 * Static geometry helpers that turn gang box properties and a wall into polygons and drawing
 * primitives for plan and elevation views. An elevation shape is centred on a wall-local x, and
 * its bottom sits at the vertical offset minus the justification adjustment. A plan shape is a
 * rectangle that runs from the chosen wall face into the wall by the material depth. The transform
 * helpers move points between world and wall-local space through the wall's plan view transformer.
 */
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Entity
{
  public static class GangBoxHelper
  {
    /// <summary>
    /// A circle is drawn only when the material is circular, the view is Elevation and a diameter
    /// exists. In that case the elevation rectangle is still built, but only to find the circle's
    /// centre. Every other case draws a filled polyline.
    /// </summary>
    public static Primitive CreateGangBoxPrimitive(ViewType currentView, IGangBoxProperties gangBoxProperties,
      IInteractiveWoodWall wall, Point3D gangBoxLocation, bool input = false)
    {
      Mask details = Types.MaskDetail(FamilyType.Wall, GangBoxLineIDs.GangBox);

      if (gangBoxProperties.IsCircularMaterial && currentView == ViewType.Elevation &&
          gangBoxProperties.GetMaterialDiameter() != null)
      {
        var height = gangBoxProperties.GangBoxMaterialHeight;
        var width = gangBoxProperties.GangBoxMaterialWidth;
        var polygon = GetElevationGangBoxPolygon(wall, gangBoxProperties, gangBoxLocation, width, height, input);

        var circlePrimitive = new Circle(details, polygon.Centre(),
          gangBoxProperties.GetMaterialDiameter().Value / 2);

        circlePrimitive.FillMask = circlePrimitive.Mask;
        circlePrimitive.ColorLineStyle = gangBoxProperties.GetColorLineStyleInfo();

        return circlePrimitive;
      }

      // For views other than Plan and Elevation, CreateGangBoxPolygon returns an empty polygon.
      var polygonToDraw = CreateGangBoxPolygon(currentView, gangBoxProperties, wall, gangBoxLocation, input);
      var polyLinePrimitive = new PolyLine(details, polygonToDraw);

      polyLinePrimitive.FillMask = polyLinePrimitive.Mask;
      polyLinePrimitive.ColorLineStyle = gangBoxProperties.GetColorLineStyleInfo();

      return polyLinePrimitive;
    }

    public static Primitive CreateGangBoxToleranceOutline(IGangBoxProperties properties,
      IInteractiveWoodWall containingWall, Point3D placementLocation)
    {
      Mask details = Types.MaskDetail(FamilyType.Wall, GangBoxLineIDs.GangBoxToleranceOutline);
      // The tolerance box is taller and wider than the material. Its bottom drops by half the
      // vertical tolerance, so the extra height is split above and below, and it is moved further
      // by the tolerance offsets. Example: VerticalOffset 12, adjustment 2, tolerance offset 0,
      // height 4 and vertical tolerance 1 give bottom 9.5, top 14.5 and centre 12, which matches
      // the material box from 10 to 14.
      var materialHeightWithTolerance = properties.GangBoxMaterialHeight + properties.VerticalTolerance;
      var materialWidthWithTolernace = properties.GangBoxMaterialWidth + properties.HorizontalTolerance;
      var localPlacementPoint = TransformToLocal(placementLocation, containingWall);
      var xCenterOfTolerance = containingWall.GetLocalWallXElevView(localPlacementPoint.Point2D()) +
                               properties.ToleranceHorizontalOffset;
      var yBottomOfTolerance = properties.VerticalOffset - properties.VerticalJustificationHeightAdjustment +
                               properties.ToleranceVerticalOffset - (properties.VerticalTolerance / 2);
      var yTopOfTolerance = yBottomOfTolerance + materialHeightWithTolerance;
      var yCenterOfTolerance = yBottomOfTolerance + (materialHeightWithTolerance / 2);

      // The circular outline is centred at the tolerance centre, with its diameter enlarged by
      // DiameterTolerance.
      if (properties.IsCircularMaterial && properties.GetMaterialDiameter() != null)
      {
        var diameterWithTolerance = properties.GetMaterialDiameter().Value + properties.DiameterTolerance;
        return new Circle(details, new FPoint(xCenterOfTolerance, yCenterOfTolerance), diameterWithTolerance / 2);
      }
      else
      {
        // Example: width 4 with horizontal tolerance 2 gives a half-width of 3 on each side of the
        // centre.
        var xOffsetWithTolerance = materialWidthWithTolernace / 2;
        var toleranceOutlinePolygon = new PolygonN(4);
        // The corner order is bottom-left, top-left, top-right, bottom-right, the same as in
        // GetElevationGangBoxPolygon.
        toleranceOutlinePolygon[0] = new FPoint(xCenterOfTolerance - xOffsetWithTolerance, yBottomOfTolerance);
        toleranceOutlinePolygon[1] = new FPoint(xCenterOfTolerance - xOffsetWithTolerance, yTopOfTolerance);
        toleranceOutlinePolygon[2] = new FPoint(xCenterOfTolerance + xOffsetWithTolerance, yTopOfTolerance);
        toleranceOutlinePolygon[3] = new FPoint(xCenterOfTolerance + xOffsetWithTolerance, yBottomOfTolerance);

        return new PolyLine(details, toleranceOutlinePolygon);
      }
    }

    /// <summary>
    /// A line perpendicular to the chosen face passes through the location and meets both wall
    /// lines. The face line is shifted by the depth toward the opposite line to form the back edge.
    /// The perpendicular line is shifted by plus and minus widthOffset, which callers pass as half
    /// the width, to form the sides.
    /// </summary>
    public static PolygonN GetPlanGangBoxPolygon(IInteractiveWoodWall wall, FPoint gangBoxLocation, float widthOffset,
      float materialDepth, WallFace wallFace)
    {
      var polyLine = new PolygonN(4);
      var wallFacePerpLine = wallFace == WallFace.Primary ? wall.PrimaryLine : wall.SecondaryLine;
      var oppositePerpLine = wallFace == WallFace.Primary ? wall.SecondaryLine : wall.PrimaryLine;
      var widthPerpLine = wallFacePerpLine.Perpendicular(gangBoxLocation);
      var startPoint = widthPerpLine.Intersect(wallFacePerpLine);
      var endPoint = widthPerpLine.Intersect(oppositePerpLine);
      // Multiplying the depth by this sign makes the back edge move toward the opposite wall line
      // whichever face is chosen.
      var startToEndSign = startPoint.Sign(endPoint);
      var depthPerpLine = wallFacePerpLine.ParallelDis(materialDepth * startToEndSign);
      var leftOffsetLine = widthPerpLine.ParallelDis(widthOffset);
      var rightOffsetLine = widthPerpLine.ParallelDis(-widthOffset);

      polyLine[0] = wallFacePerpLine.Intersect(leftOffsetLine);
      polyLine[1] = depthPerpLine.Intersect(leftOffsetLine);
      polyLine[2] = depthPerpLine.Intersect(rightOffsetLine);
      polyLine[3] = wallFacePerpLine.Intersect(rightOffsetLine);

      return polyLine;
    }

    public static PolygonN GetElevationGangBoxPolygon(IInteractiveWoodWall wall,
      IGangBoxProperties gangBoxProperties, Point3D gangBoxLocation, float materialWidth, float materialHeight,
      bool input, bool checkingInterference = false)
    {
      // When input is true, X is used as given and the location is not transformed.
      var xPosition = gangBoxLocation.X;
      if (!input)
      {
        // We don't transform location of a gang box that is being dragged in the elevation view
        // because that location is already in local space
        var localLocation = TransformToLocal(gangBoxLocation, wall);

        // When checking interference on a wall that starts at its right end, the raw local X is
        // used instead of the elevation-view x.
        if (checkingInterference && wall.StartsAtRightEnd)
          xPosition = localLocation.X;
        else
          xPosition = wall.GetLocalWallXElevView(localLocation.Point2D());
      }

      // Example: VerticalOffset 12, adjustment 2, height 4, width 3 and x 20 give a rectangle from
      // (18.5, 10) to (21.5, 14).
      var yBottom = gangBoxProperties.VerticalOffset - gangBoxProperties.VerticalJustificationHeightAdjustment;
      var yTop = yBottom + materialHeight;
      var xOffset = materialWidth / 2;
      var polyLine = new PolygonN(4);
      polyLine[0] = new FPoint(xPosition - xOffset, yBottom);
      polyLine[1] = new FPoint(xPosition - xOffset, yTop);
      polyLine[2] = new FPoint(xPosition + xOffset, yTop);
      polyLine[3] = new FPoint(xPosition + xOffset, yBottom);

      return polyLine;
    }

    /// <summary>
    /// Reverse maps a world point into wall-local space; TransformToGlobal below uses Move for the
    /// opposite direction.
    /// </summary>
    public static Point3D TransformToLocal(Point3D point, IInteractiveWoodWall containingWall)
    {
      var transform = containingWall.PlanViewTransformer;

      return transform.Reverse(point);
    }

    public static Point3D TransformToGlobal(Point3D point, IInteractiveWoodWall containingWall)
    {
      var transform = containingWall.PlanViewTransformer;

      return transform.Move(point);
    }

    /// <summary>
    /// The plan rectangle is built from half the material width on each side and the material
    /// depth. The elevation rectangle uses the full width and height.
    /// </summary>
    private static PolygonN CreateGangBoxPolygon(ViewType currentView, IGangBoxProperties gangBoxProperties,
      IInteractiveWoodWall wall, Point3D gangBoxLocation, bool input)
    {
      var height = gangBoxProperties.GangBoxMaterialHeight;
      var width = gangBoxProperties.GangBoxMaterialWidth;
      var depth = gangBoxProperties.GangBoxMaterialDepth;
      var offset = width / 2;
      var polyLine = new PolygonN();

      if (currentView == ViewType.Plan)
      {
        polyLine = GetPlanGangBoxPolygon(wall, gangBoxLocation.Point2D(), offset, depth, gangBoxProperties.WallFace);
      }
      else if (currentView == ViewType.Elevation)
      {
        polyLine = GetElevationGangBoxPolygon(wall, gangBoxProperties, gangBoxLocation, width, height, input);
      }

      return polyLine;
    }
  }
}
