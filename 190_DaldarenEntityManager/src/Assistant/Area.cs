/*
 * Area accumulates an ordered list of 3D points while a shape is being input and draws them as a
 * chain of input-feedback lines in plan, elevation, section and rake elevation views. AreaFactory
 * hands out instances through IArea, because Area itself has no access modifier and so is internal
 * to its assembly. Hit tests delegate to base-class helpers and only set the detail's closest end
 * to the beginning when they report a hit. Serialization runs through SerializeHelper in both
 * directions.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Interfaces;
using Wintellect.PowerCollections;
using System.Drawing;
using System.Linq;
using LormeNix.Settings;

namespace Daldaren.EntityManager.Assistant
{
    public class AreaFactory
    {
        public static IArea NewInstance()
        {
            return new Area();
        }
    }

    [Serializable]
    class Area : EntityBase, IArea
    {
        #region Attributes

        /// <summary>
        /// Vertices in input order; drawing pairs consecutive entries into lines, and LineSegment
        /// and EndPoint read the first entries.
        /// </summary>
        protected Point3DArray points
            = new Point3DArray();

        #endregion Attributes
        #region Constructors

        public Area()
        {
        }

        #endregion Constructors
        #region IArea Member Implementation
        /// <summary>
        /// Appends without checking for duplicates and always reports success.
        /// </summary>
        public bool AddPoint(Point3D aPoint)
        {
            points.Add(aPoint);
            return true;
        }

        public Point3DArray GetPoints()
        {
            return points;
        }

        public Point3D GetPoint(int index)
        {
            // The index is not range-checked here, so an out-of-range index behaves as the
            // Point3DArray indexer does.
            return points[index];
        }

        public Point3D GetLastPoint()
        {
            // An empty area yields null instead of throwing, so callers must check the result.
            if (points.Count > 0)
            {
                return points[points.Count - 1];
            }

            return null;
        }

        /// <summary>
        /// Removes the last point from the point collection. A minimum of 2 points must exist before this method
        /// will work.
        /// </summary>
        /// <returns>If the point was removed true, else false.</returns>
        public bool RemoveLastPoint()
        {
            // The first point is never removed by this call, so one remaining point returns false
            // and the area cannot be emptied this way.
            if (points.Count > 1)
            {
                int count = points.Count - 1;
                points.RemoveAt(count);
                // Compares the new last index with the old one: with 3 points, count is 2, removal
                // leaves 2 points, and 1 < 2 gives true.
                return points.Count - 1 < count;
            }
            return false;
        }


        public int NumPoints()
        {
            return points.Count;
        }
        #endregion IArea Member Implementation
        #region EntityBase Member Implementation

        public override ViewType ViewsNotValidForDrawing
        {
            get
            {
                // Clearing the ViewTypeCreatedIn bits keeps the view the entity was created in
                // drawable, even if that view is in the excluded set.
                return (ViewType.InactiveInteractController | ViewType.DrawingDisplay | ViewType.AllRakeElevationStacks | ViewType.AllRoofPitch | ViewType.Perspective) & ~ViewTypeCreatedIn;
            }
        }

        public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            DrawingBuffer lBuffer = new DrawingBuffer();
            // Only these four views produce lines; any other view gets an empty buffer.
            switch (viewType)
            {
                case ViewType.Plan:
                case ViewType.Elevation:
                case ViewType.Section:
                case ViewType.RakeElevation:
                    {
                        GroupPrimitive lGrp = new GroupPrimitive(ID);
                            lGrp.DrawOrderHint 
                                = Primitive.DrawingOrderHint.InputFeedback;
                            // Each point is joined to the next one, so 4 points give 3 lines and a
                            // single point gives an empty group that is still added to the buffer.
                            if(points.Count > 0)
                            {
                                for (int i = 0; i < points.Count; ++i)
                                {
                                    if (points.Count > 0
                                        && i + 1 < points.Count)
                                    {
                                        Point3D pt1 = points[i];
                                        Point3D pt2 = points[i + 1];
                                        // Only X and Y are used, so Z is dropped in every view.
                                        PointF tmp1 = new PointF(pt1.X, pt1.Y);
                                        PointF tmp2 = new PointF(pt2.X, pt2.Y);
                                        lGrp.Primitives.Add(new Line(Types.MaskDetail(FamilyType.InputTracker, UDLRInputLineIDs.InputLine), tmp1, tmp2));
                                    }
                                }
                            }
                        // The group mask becomes the OR of all its line masks, so it matches
                        // whatever its lines match.
                        foreach( Primitive prim in lGrp.Primitives )
                        {
                            lGrp.Mask = lGrp.Mask | prim.Mask;
                        }
                        lBuffer.Add(lGrp);
                         break;
                    }
            }
            return lBuffer;
        }
        #endregion EntityBase Member Implementation

        #region Interactive Select Implementation

        public override string EntityName
        {
            get
            {
                return "Area";
            }
        }

        public override string EntityTypeName
        {
            get { return EntityName; }
        }

        public string GetTypeName()
        {
            return "Area Entity";
        }

        public override LormeNix.Settings.InputMode SupportedInputModes
        {
            // Rake elevation input is allowed on top of whatever modes the base class supports.
            get { return base.SupportedInputModes | StructureInputMode.RakeElevation; }
        }

        #endregion

        #region Local Mask Register

        public override bool RegisterLocalMaskEnums()
        {
            return true;
        }

        #endregion Local Mask Register
        #region Persist Implementation

        /// <summary>
        /// Deserialization constructor used by the serializer; SerializeHelper restores the fields,
        /// including the point list.
        /// </summary>
        private Area(SerializationInfo info,
                   StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info,
                                  StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        #endregion Persist Implementation

        #region ISelectable Implementation

        public HitTestConstraintType HitTestConstraint
        {
            get { return HitTestConstraintType.Min; }
        }

        public float HitTest(ref HitTestDetail detail)
        {
            float closestDistance = float.MaxValue;
            if (points != null
                && points.Count > 0)
            {
                float origClose = detail.ClosestDistance;
                // Starts from float.MaxValue, so an area with no points never wins the hit test.
                closestDistance = base.HitTestLastDrawnPrimitiveBuffer(ref detail);

                // The closest end is set only when this area beats the distance already stored in
                // the detail by an earlier candidate.
                if (closestDistance < origClose)
                {
                    detail.ClosestEnd = HitTestDetail.End.Beginning;
                }
            }
            return closestDistance;
        }

        public bool HitTestLine(ref HitTestDetail detail, LineSeg lineSegment)
        {
            bool lHit = false;

            if (base.LineTestLastDrawnPrimitiveBuffer(ref detail, lineSegment))
            {
                detail.ClosestEnd = HitTestDetail.End.Beginning;
                lHit = true;
            }

            return lHit;
        }

        public bool HitTestRectangle(ref HitTestDetail detail, FRect rectangle, bool onlyInside)
        {
            bool lHit = false;
            if (base.RectangleHitTestLastDrawn(ref detail, rectangle, onlyInside))
            {
                detail.ClosestEnd = HitTestDetail.End.Beginning;
                lHit = true;
            }

            return lHit;
        }

        public LineSeg3D LineSegment(EntitySegment entitySegment)
        {
            if (points != null
                && points.Count > 1)
            {
                // The entitySegment argument is ignored; the result is always the segment from the
                // first to the second point.
                return new LineSeg3D(points[0], points[1]);
            }
            // With fewer than two points a zero-length segment at the origin is returned instead
            // of null.
            return new LineSeg3D(new Point3D(0f, 0f, 0f), new Point3D(0f, 0f, 0f));
        }

        public FPoint EndPoint(HitTestDetail detail)
        {
            if( points != null
                && points.Count > 0 )
            {
                // Projects the first vertex to 2D; an empty area reports the origin.
                return points[0].Point2D();
            }
            return new FPoint(0f, 0f);
        }

        public override void UpdateEntityInfo(EntityInfo entityInfo)
        {
            // Always labels the area as partially input, whatever its vertex count.
            entityInfo.Name = GetTypeName() + " (Partially Input)";

            int numPnts = points != null ? points.Count : 0;
            entityInfo.ShortInfo = "Vertices: " + numPnts.ToString();
        }

        #endregion
    }
}
