/*
 * Holds and draws snap points for a wall so they can be picked in extruded plan and elevation
 * views. The factory creates a new entity for a given wall on each call; the entity keeps separate
 * plan and elevation point arrays, draws each point as a small snappable circle plus a
 * non-snapping point, and hit tests the stored points. Every instance built by deserialization
 * adds itself to a static list, and CleanUpAfterJobLoad later removes each of those from its
 * parent container and drops the list, so it has to run after a job has been loaded.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Daldaren.Serialization;
using Daldaren.Geometry;
using Daldaren.Woodwall.Utilities;

using Daldaren.ServiceInterfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Entity.SheetZones
{
  public class SheetZoneSnapPointsEntityFactory
  {
    public static ISheetZoneSnapPointsEntity NewInstance(IWoodWall parent)
    {
      return new SheetZoneSnapPointsEntity(parent);
    }

    public static void CleanUpAfterJobLoad()
    {
      if (SheetZoneSnapPointsEntity.snapPointsLoadedWithJob != null)
      {
        // Walking from the end keeps the remaining indices valid should a removal shrink the list.
        for (int i = SheetZoneSnapPointsEntity.snapPointsLoadedWithJob.Count - 1; i >= 0; i--)
        {
          SheetZoneSnapPointsEntity.snapPointsLoadedWithJob[i].RemoveFromParentContainer();
        }
        //hokey double check that i don't still have sheetzonesnaps.
        SheetZoneSnapPointsEntity.snapPointsLoadedWithJob = null;
      }
    }
  }

  [Serializable]
  class SheetZoneSnapPointsEntity : EntityBase, ISheetZoneSnapPointsEntity
  {//this is a dummy entity to get around the fact that tasks surface won't draw the wall framing members.
    private FPointArray planSnapPoints;
    private FPointArray elevationSnapPoints;
    private IWoodWall parentWall;

    #region data members
    #endregion

    #region Properties
    /// <summary>
    /// The getter never returns null: a missing array, including one cleared through the setter, is
    /// replaced by a new empty one and kept.
    /// </summary>
    public FPointArray PlanSnapPoints
    {
      get
      {
        if (planSnapPoints == null)
        { planSnapPoints = new FPointArray(); }
        return planSnapPoints;
      }
      set
      {
        planSnapPoints = value;
      }
    }

    public FPointArray ElevationSnapPoints
    {
      get
      {
        if (elevationSnapPoints == null)
        { elevationSnapPoints = new FPointArray(); }
        return elevationSnapPoints;
      }
      set
      {
        elevationSnapPoints = value;
      }
    }
    public IWoodWall ParentWall
    {
      get
      {
        return this.parentWall;
      }
    }

    #endregion

    public SheetZoneSnapPointsEntity(IWoodWall parent)
    {
      this.parentWall = parent;
    }

    #region IEntity Overrides

    public override string EntityName
    {
      get { return Strings.Text(Strings.ID.SNAP_POINTS_NAME); }
    }

    public override string EntityTypeName
    {
      get { return Strings.Text(Strings.ID.SNAP_POINTS_ENTITY_TYPE_NAME); }
    }

    public class DrawingMaskCache
    {
      /// <summary>
      /// Visibility comes from the sheet zone snap point mask, while colour reuses the wall member
      /// plan mask.
      /// </summary>
      public static Mask SheetZoneSnapPointsVisibility = Types.MaskDetail(FamilyType.SheetZoneSnapPoints, SheetZoneSnapPointsLineID.SheetZoneSnapPoints);
      public static Mask SheetZoneSnapPointsColor = Daldaren.Woodwall.Utilities.DrawingMaskCache.WoodWallMemberPlan;
    }

    public override bool RegisterLocalMaskEnums()
    {
      Types.RegisterEntityEnum(FamilyType.SheetZoneSnapPoints, typeof(SheetZoneSnapPointsLineID));

      return true;
    }

    public override ViewType ViewsNotValidForDrawing
    {
      get
      {
        return ViewMask.Elevation | ViewMask.AnyPlan | ViewMask.Report;
      }
    }

    /// <summary>
    /// Shared by all instances: null until the first deserialized instance creates it, then reset
    /// to null by CleanUpAfterJobLoad.
    /// </summary>
    internal static List<SheetZoneSnapPointsEntity> snapPointsLoadedWithJob;
    #endregion

    #region IDraw Implementation
    public override Daldaren.Shared.DrawingPrimitives.DrawingBuffer GetDrawingBuffer(Daldaren.Shared.ViewType viewType, DrawingBufferArgs args)
    {
      // Any view other than extruded plan or elevation gets the shared read-only buffer, and
      // nothing is cached in LastDrawnPrimitives.
      if (viewType != ViewType.ExtrudedPlanView
        && viewType != ViewType.ElevationView)
      {
        return DrawingBuffer.ReadonlySingleton;
      }

      DrawingBuffer buffer = new DrawingBuffer();
      Daldaren.Shared.DrawingPrimitives.GroupPrimitive group;
      group = new Daldaren.Shared.DrawingPrimitives.GroupPrimitive(this.ID, Primitive.VisibilityCheckType.CheckChildren);

      FPointArray snapPointsArray;
      if (viewType == ViewType.ElevationView)
      {
        snapPointsArray = ElevationSnapPoints;
      }
      else
      {
        snapPointsArray = PlanSnapPoints;
      }

      foreach (FPoint point in snapPointsArray)
      {
        FPoint drawPoint = point;
        // Elevation points are mirrored when the wall starts at its right end; plan points are
        // drawn as stored.
        if (viewType == ViewType.ElevationView && parentWall.StartsAtRightEnd)
        {
          drawPoint = parentWall.MirrorElevation(drawPoint);
        }
        // Each circle has a quarter-inch radius converted to internal units.
        float radius = Units.TolQuarterInchToInternal;
        Circle circle = new Circle(DrawingMaskCache.SheetZoneSnapPointsVisibility, drawPoint, radius);
        circle.ColorMask = circle.FillMask = DrawingMaskCache.SheetZoneSnapPointsColor;
        circle.VisibleWhenTiny = false; //small circle is good enough

        // Snapping is carried by the circle alone, as an end-point snap; the point primitive below
        // is drawn with no snap.
        circle.SnapTypes = Daldaren.Shared.DrawingPrimitives.Primitive.SnapType.EndPointSnap;
        circle.DrawOrderHint = Daldaren.Shared.DrawingPrimitives.Primitive.DrawingOrderHint.FramingModelPrimitives;
        group.Primitives.Add(circle);

        PointPrim pointPrim = new PointPrim(DrawingMaskCache.SheetZoneSnapPointsVisibility, drawPoint, false);
        pointPrim.ColorMask = DrawingMaskCache.SheetZoneSnapPointsColor;
        pointPrim.SnapTypes = Daldaren.Shared.DrawingPrimitives.Primitive.SnapType.None; //no snaps for this line for now.
        pointPrim.DrawOrderHint = Daldaren.Shared.DrawingPrimitives.Primitive.DrawingOrderHint.FramingModelPrimitivePoint;
        group.Primitives.Add(pointPrim);
      }
      group.DrawOrderHint = Daldaren.Shared.DrawingPrimitives.Primitive.DrawingOrderHint.FramingModelPrimitives;
      group.SetMaskFromPrimitives();

      buffer.Add(group);
      // Storing the buffer per view lets HitTest measure against these primitives through
      // HitTestLastDrawnPrimitiveBuffer.
      this.LastDrawnPrimitives.SetBuffer(viewType, buffer);
      return buffer;
    }
    #endregion

    #region ISelectable Implementation

    public HitTestConstraintType HitTestConstraint
    {
      get
      {
        return HitTestConstraintType.None;
      }
    }

    /// <summary>
    /// Returns float.MaxValue for views other than extruded plan and elevation. Otherwise it starts
    /// from the last drawn primitives' distance and records a stored point as the closest only when
    /// that point is nearer.
    /// </summary>
    public float HitTest(ref HitTestDetail detail)
    {
      float TEST_DIST_MIN = float.MaxValue;

      if (detail.ViewType == ViewType.ExtrudedPlanView || detail.ViewType == ViewType.ElevationView)
      {
        FPointArray points;
        if (detail.ViewType == ViewType.ExtrudedPlanView)
        {
          // Plan points are copied into a new array before the loop, while elevation points are
          // used in place.
          points = new FPointArray(this.PlanSnapPoints);
        }
        else
        {
          points = ElevationSnapPoints;
        }
        // Starts from the distance to the last drawn primitives, so a stored point only wins when
        // its distance is smaller.
        TEST_DIST_MIN = base.HitTestLastDrawnPrimitiveBuffer(ref detail);

        if (points.Count > 0)
        {

          foreach (FPoint point in points)
          {
            // Linear distance is compared against the primitive hit distance, so both use the
            // same scale.
            float distance = (float)Math.Sqrt(point.DistanceSq(detail.RequestedSelectionPoint));
            if (distance < TEST_DIST_MIN)
            {
              TEST_DIST_MIN = distance;
              detail.ClosestSelectedPoint = point;
              // The closest segment is a zero-length segment at the point, with z set to 0.
              detail.ClosestSelectedSegment = new LineSeg3D(new Point3D(point, 0), new Point3D(point, 0));
            }
          }

          // Whenever any point exists, the returned distance and ClosestDistance become 0,
          // whichever point was nearest.
          TEST_DIST_MIN = 0;
          detail.ClosestDistance = TEST_DIST_MIN;
        }
      }
      return TEST_DIST_MIN;
    }

    /// <summary>
    /// Line and rectangle selection never hit this entity, and LineSegment returns a default
    /// segment.
    /// </summary>
    public bool HitTestLine(ref HitTestDetail detail, LineSeg lineSegment)
    {
      return false;
    }

    public bool HitTestRectangle(ref HitTestDetail detail, FRect rectangle, bool onlyInside)
    {
      return false;
    }

    public LineSeg3D LineSegment(EntitySegment entitySegment)
    {
      return new LineSeg3D();
    }

    #endregion

    #region Constructors ==============================================================
    /// <summary>
    /// Restores fields through SerializeHelper, then registers this instance for
    /// CleanUpAfterJobLoad.
    /// </summary>
    protected SheetZoneSnapPointsEntity(SerializationInfo info, StreamingContext context)
        : base()
    {
      SerializeHelper.DataIn(this, info, context);
      if (snapPointsLoadedWithJob == null)
      { snapPointsLoadedWithJob = new List<SheetZoneSnapPointsEntity>(); }
      snapPointsLoadedWithJob.Add(this);
    }
    #endregion
    #region ISerializable Implementation [To change update code below]
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      SerializeHelper.DataOut(this, info, context);
    }
    #endregion
  }
}
