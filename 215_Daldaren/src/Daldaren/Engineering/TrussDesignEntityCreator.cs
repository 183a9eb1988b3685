/*
 * Builds the design-drawing entities that belong to a truss elevation: joints with their design
 * results, notes, loads, reference lines, members, connectors and bracing drawings. It also works
 * out dimension geometry for repair gussets and plates. ResetElevationTrussDesignEntities drives
 * the main path. It reuses cached entities from the elevation container where they match, builds
 * new ones otherwise, and parents each one to the truss profile. Finally it detaches old entities
 * that were not carried over and stores the new list in the container. Dimension helpers work in
 * structure coordinates, which they get by converting polygon points with the parent truss's
 * combined offset.
 */
using LormeNix.Analogs;
using LormeNix.Analogs.Analysis;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;
using LormeNix.TrussBase;
using LormeNix.TrussDesignEngine;
using LormeNix.TrussHelper;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

#nullable disable
namespace Daldaren.Engineering;

public partial class TrussDesignEntityCreator
{
  /// <summary>
  /// Produces four dimensions for a repair gusset: its length, its width, and its horizontal and
  /// vertical offsets from the reference point. It always returns true. Any offset dimension whose
  /// offset is zero is left as an empty DimensionPoints.
  /// </summary>
  private bool GetRepairGussetInformation(
    TrussDesignRepairGusset gusset,
    out TrussDesignEntityCreator.DimensionPoints lengthDimension,
    out TrussDesignEntityCreator.DimensionPoints widthDimension,
    out TrussDesignEntityCreator.DimensionPoints horizOffsetDimension,
    out TrussDesignEntityCreator.DimensionPoints vertOffsetDimension,
    ITrussProfile trussProfile)
  {
    ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Application);
    // One inch in internal units. It sets how far the length and width dimension lines sit from
    // the gusset edge.
    float distance = UnitsFactory.DefaultInstance.DistanceToInternal(1f, Units.LengthUnits.Inches);
    FPoint structureOffset = gusset.ParentTrussProfile.MessyOffset + gusset.ParentTrussProfile.CapOriginOffset;
    lengthDimension = horizOffsetDimension = widthDimension = new TrussDesignEntityCreator.DimensionPoints();
    vertOffsetDimension = new TrussDesignEntityCreator.DimensionPoints();
    float angle = gusset.RepairGusset.Angle;
    List<FPoint> rotatedPoints = new List<FPoint>();
    // Converts each polygon point to structure coordinates, then moves it into the gusset's own
    // frame by subtracting the origin and rotating by -angle. In that frame the gusset's edges are
    // axis-aligned.
    for (int index = 0; index < gusset.Polygon.NumPoints; ++index)
    {
      FPoint point = ElevationTransformUtility.ToStructurePoint(new Point2D(gusset.RepairGusset.Polygon[index].X, gusset.RepairGusset.Polygon[index].Y), new ElevationTransformUtility.PointConstructionDelegate<FPoint>(FPoint.NewInstance), structureOffset);
      float Cosx = (float) Math.Cos((double) -angle);
      float Sinx = (float) Math.Sin((double) -angle);
      FPoint Offset = new FPoint(gusset.RepairGusset.Origin.X, gusset.RepairGusset.Origin.Y);
      FPoint vector = new FPoint(point.X - Offset.X, point.Y - Offset.Y);
      float x = vector.X * Cosx - vector.Y * Sinx;
      float y = vector.X * Sinx + vector.Y * Cosx;
      rotatedPoints.Add(new FPoint(x, y));
    }
    // The min/max box in the local frame is the gusset's unrotated rectangle. Its corners are
    // listed clockwise from top-left, so the top edge runs from index 0 to 1 and the left edge
    // from 0 to 3.
    float minX = rotatedPoints.Min<FPoint>((Func<FPoint, float>) (p => p.X));
    float maxX = rotatedPoints.Max<FPoint>((Func<FPoint, float>) (p => p.X));
    float minY = rotatedPoints.Min<FPoint>((Func<FPoint, float>) (p => p.Y));
    float maxY = rotatedPoints.Max<FPoint>((Func<FPoint, float>) (p => p.Y));
    FPoint topLeft = new FPoint(minX, maxY);
    FPoint topRight = new FPoint(maxX, maxY);
    FPoint bottomLeft = new FPoint(minX, minY);
    FPoint bottomRight = new FPoint(maxX, minY);
    List<FPoint> startingPoints = new List<FPoint>()
    {
      topLeft,
      topRight,
      bottomRight,
      bottomLeft
    };
    List<FPoint> gussetCorners = new List<FPoint>();
    float cos = (float) Math.Cos((double) angle);
    float sin = (float) Math.Sin((double) angle);
    FPoint offset = new FPoint(gusset.RepairGusset.Origin.X, gusset.RepairGusset.Origin.Y);
    // Rotates each corner back by +angle and adds the origin, which undoes the earlier transform.
    // With angle 0 the corners come back unchanged, apart from the origin shift.
    foreach (FPoint corner in startingPoints)
    {
      float cornerX = corner.X * cos - corner.Y * sin + offset.X;
      float cornerY = corner.X * sin + corner.Y * cos + offset.Y;
      gussetCorners.Add(new FPoint(cornerX, cornerY));
    }
    // The length dimension spans the top edge and is labelled one inch above its midpoint. The
    // width dimension spans the left edge and is labelled one inch left of its midpoint.
    FPoint lengthMidPoint = new FPoint((gussetCorners[0].X + gussetCorners[1].X) / 2f, (gussetCorners[0].Y + gussetCorners[1].Y) / 2f);
    FPoint lengthLocation = new FPoint(lengthMidPoint.X, lengthMidPoint.Y + distance);
    FPoint widthMidPoint = new FPoint((gussetCorners[0].X + gussetCorners[3].X) / 2f, (gussetCorners[0].Y + gussetCorners[3].Y) / 2f);
    FPoint widthLocation = new FPoint(widthMidPoint.X - distance, widthMidPoint.Y);
    lengthDimension = new TrussDesignEntityCreator.DimensionPoints(gussetCorners[0], gussetCorners[1], lengthLocation);
    widthDimension = new TrussDesignEntityCreator.DimensionPoints(gussetCorners[0], gussetCorners[3], widthLocation);
    Point2D refPoint1_RealPos = new Point2D(gusset.RepairGusset.RefPoint1.X, gusset.RepairGusset.RefPoint1.Y);
    Point2D origin_RealPos = new Point2D(gusset.RepairGusset.Origin.X, gusset.RepairGusset.Origin.Y);
    // The gusset origin and the first reference point in structure coordinates. The offset
    // dimensions measure between these two points.
    FPoint structurePoint1 = ElevationTransformUtility.ToStructurePoint(refPoint1_RealPos, new ElevationTransformUtility.PointConstructionDelegate<FPoint>(FPoint.NewInstance), structureOffset);
    FPoint structurePoint2 = ElevationTransformUtility.ToStructurePoint(origin_RealPos, new ElevationTransformUtility.PointConstructionDelegate<FPoint>(FPoint.NewInstance), structureOffset);
    float distance1 = UnitsFactory.DefaultInstance.DistanceToInternal(1f, Units.LengthUnits.Inches);
    float populateDistance = UnitsFactory.DefaultInstance.DistanceToInternal(0.3f, Units.LengthUnits.Inches);
    FPoint dimensionLocation = new FPoint();
    if ((double) gusset.RepairGusset.HorizOffset != 0.0)
    {
      // The sign pushes the label one inch left for negative gusset angles and one inch right
      // otherwise. The label also sits 0.3 inch above the origin.
      float num12 = (double) gusset.RepairGusset.Angle < 0.0 ? -1f : 1f;
      // The horizontal dimension runs at the origin's Y, from the origin's X to the reference
      // point's X. Both ends are shifted one inch left.
      FPoint dim_HorizStart = new FPoint(structurePoint2.X - distance1, structurePoint2.Y);
      FPoint dim_HorizEnd = new FPoint(structurePoint1.X - distance1, structurePoint2.Y);
      dimensionLocation = new FPoint(structurePoint2.X + num12 * distance, structurePoint2.Y + populateDistance);
      horizOffsetDimension = new TrussDesignEntityCreator.DimensionPoints(dim_HorizStart, dim_HorizEnd, dimensionLocation);
      // For a non-orthogonal offset, the line keeps its midpoint and X span but is laid along the
      // gusset angle. At angle 0 the direction is (1,0) and nothing changes. At 90° the same span
      // is drawn vertically.
      if (!gusset.RepairGusset.UseOrthogonalOffset)
      {
        FPoint start = horizOffsetDimension.Start;
        FPoint end = horizOffsetDimension.End;
        FPoint midPoint = new FPoint((start.X + end.X) / 2f, (start.Y + end.Y) / 2f);
        FPoint span = end - start;
        FPoint dim_HorizStart_Movement = new FPoint((float) Math.Cos((double) angle), (float) Math.Sin((double) angle)).NormalizedVector();
        FPoint newStart = new FPoint(midPoint.X - dim_HorizStart_Movement.X * span.X / 2f, midPoint.Y - dim_HorizStart_Movement.Y * span.X / 2f);
        FPoint newEnd = new FPoint(midPoint.X + dim_HorizStart_Movement.X * span.X / 2f, midPoint.Y + dim_HorizStart_Movement.Y * span.X / 2f);
        horizOffsetDimension = new TrussDesignEntityCreator.DimensionPoints(newStart, newEnd, horizOffsetDimension.DimensionLocation);
      }
    }
    if ((double) gusset.RepairGusset.VertOffset != 0.0)
    {
      // The vertical dimension runs at one inch left of the origin's X, from the reference point's
      // Y down to the origin's Y. Its label sits a further 0.3 inch left.
      FPoint dim_VertStart = new FPoint(structurePoint2.X - distance1, structurePoint2.Y);
      FPoint dim_VertEnd = new FPoint(structurePoint2.X - distance1, structurePoint1.Y);
      dimensionLocation = new FPoint(structurePoint2.X - distance1 - populateDistance, structurePoint2.Y);
      vertOffsetDimension = new TrussDesignEntityCreator.DimensionPoints(dim_VertEnd, dim_VertStart, dimensionLocation);
      // For a non-orthogonal offset, the line is laid along the gusset's perpendicular (-sin, cos)
      // using the Y span. At angle 0 this is (0,1), which leaves the vertical line as it was.
      if (!gusset.RepairGusset.UseOrthogonalOffset)
      {
        FPoint start = vertOffsetDimension.Start;
        FPoint end = vertOffsetDimension.End;
        FPoint midPoint = new FPoint((start.X + end.X) / 2f, (start.Y + end.Y) / 2f);
        FPoint span = end - start;
        FPoint dim_VertStart_Movement = new FPoint((float) -Math.Sin((double) angle), (float) Math.Cos((double) angle)).NormalizedVector();
        FPoint newStart = new FPoint(midPoint.X - dim_VertStart_Movement.X * span.Y / 2f, midPoint.Y - dim_VertStart_Movement.Y * span.Y / 2f);
        FPoint newEnd = new FPoint(midPoint.X + dim_VertStart_Movement.X * span.Y / 2f, midPoint.Y + dim_VertStart_Movement.Y * span.Y / 2f);
        vertOffsetDimension = new TrussDesignEntityCreator.DimensionPoints(newStart, newEnd, vertOffsetDimension.DimensionLocation);
      }
    }
    return true;
  }

  /// <summary>
  /// Finds the plate's top and left sides, plus its centre, for placing offset dimensions. It
  /// returns false with null outputs for hinge plates, and when no distinct top and left side can
  /// be found.
  /// </summary>
  private bool GetPlateInformation(
    TrussDesignPlate plate,
    out LineSeg topSideSegment,
    out LineSeg leftSideSegment,
    out FPoint platePolygonCenterPoint)
  {
    if (plate.IsHingePlate)
    {
      leftSideSegment = null;
      platePolygonCenterPoint = null;
      topSideSegment = null;
      return false;
    }
    FPoint structureOffset = plate.ParentTruss.MessyOffset + plate.ParentTruss.CapOriginOffset;
    Polygon2D originalPolygon = new Polygon2D((IEnumerable<Point2D>) plate.Plate.Polygon);
    // The polygon is turned back by the plate angle only when that angle differs from zero beyond
    // the angle tolerance. This lets top and left be judged in the plate's own unrotated frame.
    if (FloatingPointExtensions.IsNotEqual(plate.Plate.PlateAngle, 0.0f, Units.ToleranceAngle))
      Polygon2DUtils.RotatePolygon(originalPolygon, -plate.Plate.ActualPlateAngle);
    PolygonN rotatedPolygon = new PolygonN(ElevationTransformUtility.ToStructurePoints(originalPolygon, new ElevationTransformUtility.PointConstructionDelegate<FPoint>(FPoint.NewInstance), structureOffset));
    float minMidX = float.MaxValue;
    int leftSideIndex = int.MinValue;
    float maxMidY = float.MinValue;
    int topSideIndex = int.MinValue;
    int sideIndex = 0;
    // The side whose midpoint has the smallest X is the left side, and the one whose midpoint has
    // the largest Y is the top side. The comparisons are strict, so on a tie the earlier side
    // wins. An empty polygon leaves both indices at int.MinValue.
    foreach (LineSeg side in rotatedPolygon.Sides)
    {
      FPoint midPoint = side.FindPointProportionFromEnd(0.5f);
      if ((double) midPoint.X < (double) minMidX)
      {
        minMidX = midPoint.X;
        leftSideIndex = sideIndex;
      }
      if ((double) midPoint.Y > (double) maxMidY)
      {
        maxMidY = midPoint.Y;
        topSideIndex = sideIndex;
      }
      ++sideIndex;
    }
    // On a rectangle the leftmost and topmost midpoints always come from different sides. The same
    // index means the polygon's shape gives no usable pair.
    if (leftSideIndex == topSideIndex || leftSideIndex == int.MinValue || topSideIndex == int.MinValue)
    {
      topSideSegment = null;
      leftSideSegment = null;
      platePolygonCenterPoint = null;
      return false;
    }
    // The indices found in the unrotated frame are applied to the plate's real, unrotated polygon
    // in structure coordinates. The segments returned are therefore the actual sides of the drawn
    // plate.
    PolygonN structurePolygon = new PolygonN(ElevationTransformUtility.ToStructurePoints(plate.Plate.Polygon, new ElevationTransformUtility.PointConstructionDelegate<FPoint>(FPoint.NewInstance), structureOffset));
    topSideSegment = structurePolygon.Side(topSideIndex);
    leftSideSegment = structurePolygon.Side(leftSideIndex);
    platePolygonCenterPoint = structurePolygon.Centre();
    return true;
  }

  /// <summary>
  /// Places an offset dimension label outside the plate. It starts at the side's midpoint and moves
  /// along the direction from the plate centre to that midpoint, scaled by movementDistance.
  /// </summary>
  private FPoint GetPlateOffsetDimensionLineLocation(
    LineSeg sideSegment,
    FPoint platePolygonCenterPoint,
    float movementDistance)
  {
    FPoint sideMidPoint = sideSegment.FindPointProportionFromEnd(0.5f);
    FPoint lineDirection = new LineSeg(platePolygonCenterPoint, sideMidPoint).LineDirection;
    return new FPoint(sideMidPoint.X + lineDirection.X * movementDistance, sideMidPoint.Y + lineDirection.Y * movementDistance);
  }

  private void AddJointsToDesignEntities(
    List<IEntity> designEntities,
    IEnumerable<IEntity> cachedEntities,
    IDesignTruss trussDesign,
    ITrussProfile trussProfile)
  {
    // Adds nothing when there is no design or no analog model, because the joints come from the
    // analog model.
    if (trussDesign == null || trussDesign.AnalogModel == null)
      return;
    List<TrussDesignJoint> designJoints = this.CreateTrussDesignJoints(trussDesign, trussProfile, cachedEntities);
    designEntities.AddRange((IEnumerable<IEntity>) designJoints);
  }

  /// <summary>
  /// Returns one design joint for each analog joint. A cached entity is reused when one matches the
  /// joint.
  /// </summary>
  public List<TrussDesignJoint> CreateTrussDesignJoints(
    IDesignTruss trussDesign,
    ITrussProfile parentTruss,
    IEnumerable<IEntity> cachedEntities)
  {
    List<TrussDesignJoint> designJoints = new List<TrussDesignJoint>();
    foreach (IJoint2 joint in trussDesign.AnalogModel.Joints)
    {
      IEntity designJoint = (IEntity) TrussDesignJointUtility.GetExisting(cachedEntities.OfType<TrussDesignJoint>(), joint);
      // A fresh joint is built when there is no cached match, or when that cached entity was
      // already used for an earlier joint. Either way, the same entity never appears twice. New
      // joints without a location are dropped.
      if (designJoint == null || EntityEnumerableUtilities.Contains((IEnumerable<IEntity>) designJoints, designJoint))
      {
        TrussDesignJoint newJoint = new TrussDesignJoint(joint);
        newJoint.Parent = (IEntityParent) parentTruss;
        designJoint = newJoint.Location != (FPoint) null ? (IEntity) newJoint : (IEntity) null;
      }
      if (designJoint != null)
        designJoints.Add((TrussDesignJoint) designJoint);
    }
    return designJoints;
  }

  /// <summary>
  /// Refreshes joint design results. Results for analysed joints go onto the existing design
  /// joints. Joints that exist only in the results get new TrussDesignJointData entities.
  /// </summary>
  private void AddFictitiousJointsAndUpdateAllJointsDesignResults(
    List<IEntity> elevationDesignEntities,
    IEnumerable<IEntity> elevationCache,
    IDesignTruss trussDesign,
    ITrussProfile trussProfile)
  {
    // Results are cleared on every joint before the engine check. So joints end up with no design
    // information when no engine or results provider is available. This method must run after the
    // joints have been added to the list.
    List<TrussDesignJoint> designJoints = elevationDesignEntities.OfType<TrussDesignJoint>().ToList<TrussDesignJoint>();
    foreach (TrussDesignJoint trussDesignJoint in designJoints)
      trussDesignJoint.ResetDesignInformation<IJointDesignResultItem>();
    ITrussDesignEngine trussDesignEngine = TrussDesignEngineUtility.Engine;
    if (trussDesignEngine == null || trussDesignEngine.DesignResultsProvider == null)
      return;
    // Result rows are grouped by joint, so each joint receives all of its rows at once.
    foreach (IGrouping<IJoint2, IJointDesignResultItem> jointGroup in trussDesignEngine.DesignResultsProvider.GetJointTableData(trussDesign).GroupBy<IJointDesignResultItem, IJoint2>((Func<IJointDesignResultItem, IJoint2>) (item => item.GetJoint())))
    {
      // A result joint that maps back to a joint already in the list gets its rows there, and the
      // loop moves to the next group.
      IEngrJoint engrJoint = jointGroup.Key as IEngrJoint;
      IJoint2 originalJoint2 = engrJoint.OriginalJoint2;
      if (originalJoint2 != null)
      {
        TrussDesignJoint trussDesignJoint = designJoints.FirstOrDefault<TrussDesignJoint>((Func<TrussDesignJoint, bool>) (j => j.Joint == originalJoint2));
        if (trussDesignJoint != null)
        {
          foreach (IJointDesignResultItem designResultItem in jointGroup)
            trussDesignJoint.AddDesignInfo(designResultItem, trussDesignJoint.ID);
          continue;
        }
      }
      // For a joint with no existing design joint, the data entity wraps the original joint when
      // there is one. Otherwise it wraps the engineering joint itself.
      IJoint2 joint = originalJoint2 ?? (IJoint2) engrJoint;
      TrussDesignJointData designJointData = new TrussDesignJointData(joint);
      designJointData.Parent = (IEntityParent) trussProfile;
      elevationDesignEntities.Add((IEntity) designJointData);
      foreach (IJointDesignResultItem designResultItem in jointGroup)
        designJointData.AddDesignInfo(designResultItem, designJointData.ID);
    }
  }

  private void AddLateralBracingToDesignEntities(
    List<IEntity> designEntities,
    IEnumerable<IEntity> cachedEntities,
    IDesignTruss trussDesign,
    ITrussProfile trussProfile)
  {
    // Lateral bracing is added only under the truss engineering configuration.
    if (!ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.TrussEngineering))
      return;
    foreach (IEntity entity in this.CreateTrussDesignLateralBracing(trussDesign, cachedEntities))
    {
      entity.Parent = (IEntityParent) trussProfile;
      designEntities.Add(entity);
    }
  }

  private void AddNotesToDesignEntities(
    List<IEntity> designEntities,
    IDesignTruss trussDesign,
    ITrussProfile trussProfile)
  {
    foreach (IEntity designNoteResultItem in this.CreateTrussDesignNoteResultItems(trussDesign))
    {
      designNoteResultItem.Parent = (IEntityParent) trussProfile;
      designEntities.Add(designNoteResultItem);
    }
  }

  private void AddConnectorsToDesignEntities(
    List<IEntity> designEntities,
    IEnumerable<IEntity> cachedEntities,
    ITrussPieces trussPieces,
    ITrussProfile trussProfile,
    bool clearLabels)
  {
    IModeledTrussFrame modeledTrussFrame = trussProfile.ModeledTrussFrame();
    // Guid.Empty is used to ask for external connections when the profile has no modeled frame.
    Guid guid = modeledTrussFrame == null ? Guid.Empty : modeledTrussFrame.ID;
    IExternalConnections externalConnections = trussPieces.GetExternalConnections(guid);
    if (externalConnections == null)
      return;
    foreach (IExternalConnectionInfo allExternalConnection in externalConnections.AllExternalConnections())
    {
      // A connector creation that returns null is skipped, and only successfully built connectors
      // are parented and added.
      TrussDesignConnector designConnector = this.CreateTrussDesignConnector(allExternalConnection, trussProfile, cachedEntities, clearLabels);
      if (designConnector != null)
      {
        designConnector.Parent = (IEntityParent) trussProfile;
        designEntities.Add((IEntity) designConnector);
      }
    }
  }

  private void AddBracingDrawingToDesignEntities(
    List<IEntity> designEntities,
    IDesignTruss trussDesign,
    ITrussProfile trussProfile)
  {
    // Bracing drawings are built only under the application configuration. Continuous chord braces
    // come first, then web braces.
    if (!ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Application))
      return;
    ITrussHelper trussHelper = TrussHelperFactory.CreateTrussHelper(true);
    foreach (IBraceDrawingInfo braceDrawingInfo in trussHelper.GetBraceDrawingInfo((ITruss) trussDesign, TrussBracedMemberType.Continuous))
    {
      IEntity entity = (IEntity) new TrussDesignChordBraceDrawingEntity(braceDrawingInfo);
      entity.Parent = (IEntityParent) trussProfile;
      designEntities.Add(entity);
    }
    foreach (IBraceDrawingInfo braceDrawingInfo in trussHelper.GetBraceDrawingInfo((ITruss) trussDesign, TrussBracedMemberType.Web))
    {
      IEntity entity = (IEntity) new TrussDesignWebBraceDrawingEntity(braceDrawingInfo);
      entity.Parent = (IEntityParent) trussProfile;
      designEntities.Add(entity);
    }
  }

  /// <summary>
  /// Rebuilds the container's design entities for one elevation, reusing its current entities as
  /// the cache. With a null design, the list stays empty, so every old entity except loads is
  /// detached.
  /// </summary>
  internal void ResetElevationTrussDesignEntities(
    TrussElevationEntityContainer container,
    IDesignTruss trussDesign,
    ITrussProfile trussProfile,
    DesignTrussChangeType changeType,
    IEntityParent parent)
  {
    if (container == null)
      return;
    IEnumerable<IEntity> trussDesignEntities = container.TrussDesignEntities;
    List<IEntity> designEntities = new List<IEntity>();
    if (trussDesign != null)
    {
      // The order matters. The results step finds joints by reading the list, so joints must
      // already be in it. Compare info is cleared only after the joints are built.
      this.AddNotesToDesignEntities(designEntities, trussDesign, trussProfile);
      this.AddJointsToDesignEntities(designEntities, trussDesignEntities, trussDesign, trussProfile);
      this.AddFictitiousJointsAndUpdateAllJointsDesignResults(designEntities, trussDesignEntities, trussDesign, trussProfile);
      TrussDesignJointUtility.ClearCompareInfo();
      this.AddReferencesLinesToDesignEntities(designEntities, trussDesignEntities, trussDesign, trussProfile);
      TrussDesignLoadContainer designLoadEntities = this.CreateTrussDesignLoadEntities(trussDesign, trussDesignEntities, parent);
      designEntities.Add((IEntity) designLoadEntities);
      this.AddAnalogMembersToDesignEntities(trussDesign, trussProfile, designEntities);
      // Every entity built here is marked as created in the elevation view.
      foreach (IEntity entity in designEntities)
        this.SetViewTypeCreatedIn(entity, ViewType.Elevation);
    }
    // Old entities that were not carried into the new list are removed from the profile and
    // unparented. Loads are never removed this way.
    foreach (IEntity entity in trussDesignEntities.Filter<IEntity>(true))
    {
      if (!designEntities.Contains(entity) && !(entity is TrussDesignLoad))
      {
        trussProfile.EntityRemoved(entity);
        entity.Parent = (IEntityParent) null;
      }
    }
    // The container now holds only the newly built list, which replaces the earlier one.
    container.TrussDesignEntities = designEntities;
  }
}
