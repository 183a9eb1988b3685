/*
 * Defines a point-marker entity in the Assistant family, which PointFactory creates with a default
 * Point3D location and returns as IPoint. GetDrawingBuffer draws the point as an X of two diagonal
 * lines centred on the location. Each arm reaches a shared static pointSize from the centre, and
 * DrawInThisView limits the views used depending on whether Parent is a BribeLio. Hit, line and
 * rectangle testing are handed to EntityBase helpers, and a hit closer than the previous best
 * records the location as the selected point. Serialization goes through SerializeHelper, and the
 * entity adds the RakeElevation mode to the base smart-move input modes.
 */
using System;
using Daldaren.Geometry;
using System.Runtime.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Serialization;
using Daldaren.Shared;
using LormeNix.Settings;
using Daldaren.Interfaces;

namespace Daldaren.EntityManager.Assistant
{
    public class PointFactory
    {
        public static IPoint NewInstance()
        {
            return new Point();
        }
    }
    
    [Serializable]
    internal class Point : EntityBase, IPoint, ISerializable
    {
        #region Constructors

        /// <summary>
        /// Computed once for the type: half an inch converted to internal units by the default
        /// units instance. Each arm runs from -pointSize to +pointSize, so the X spans one inch on
        /// each axis.
        /// </summary>
        protected static float pointSize = UnitsFactory.DefaultInstance.DistanceToInternal(0.5f, Daldaren.Shared.Units.LengthUnits.Inches);
        /// <summary>
        /// Each instance starts with its own default Point3D, which Location, X, Y and Z read until
        /// the setter replaces it.
        /// </summary>
        protected Point3D location = new Point3D();

        public Point()
        {

        }
	#endregion


	#region Properties

        public Point3D Location
        {
            get { return this.location; }
            set { this.location = value; }
        }

        public float X { get { return this.location.X; } }
        public float Y { get { return this.location.Y; } }
        public float Z { get { return this.location.Z; } }

        #endregion

        #region Rendering
        

        /// <summary>
        /// A point whose parent is a BribeLio shows only in plan and profile views. Any other point
        /// shows only in elevation and two-dimension views, and no view type outside these four
        /// draws either.
        /// </summary>
        private bool DrawInThisView(ViewType viewType)
        {
            switch (viewType)
            {
                case ViewType.Elevation:
                case ViewType.TwoDimension:
                    return !(this.Parent is BribeLio);
                case ViewType.Plan:
                case ViewType.Profile:
                    return this.Parent is BribeLio;
                default:
                    return false;
            }
        }

        public override ViewType ViewsNotValidForDrawing
        {
            get
            {
                // The views returned are the AllTextViews and AllViewButPlan3d flags minus the
                // bits of ViewTypeCreatedIn.
                return (ViewType)(~(long)this.ViewTypeCreatedIn & ((long)(ViewType.AllTextViews | ViewType.AllViewButPlan3d)));
            }
        }


        public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            DrawingBuffer drawingBuffer = new DrawingBuffer();
            if (DrawInThisView(viewType))
            {
                GroupPrimitive pointPrimitive = new GroupPrimitive(this.ID);
                pointPrimitive.SnapTypes = Primitive.SnapType.None;

                // Despite the names, both lines are diagonals that cross at the location and
                // ignore Z. For location (10, 20) and size s, one line runs from (10-s, 20-s) to
                // (10+s, 20+s) and the other from (10-s, 20+s) to (10+s, 20-s).
                Line horizLine = new Line(Types.MaskDetail(FamilyType.Assistant, UDLRInputLineIDs.InputLine), new System.Drawing.PointF(location.X - pointSize, location.Y - pointSize), new System.Drawing.PointF(location.X + pointSize, location.Y + pointSize));
                Line verLine = new Line(Types.MaskDetail(FamilyType.Assistant, UDLRInputLineIDs.InputLine), new System.Drawing.PointF(location.X - pointSize, location.Y + pointSize), new System.Drawing.PointF(location.X + pointSize, location.Y - pointSize));

                horizLine.DrawOrderHint = verLine.DrawOrderHint = Primitive.DrawingOrderHint.SmartMove;
                pointPrimitive.Primitives.Add(horizLine);
                pointPrimitive.Primitives.Add(verLine);
                pointPrimitive.DrawOrderHint = Primitive.DrawingOrderHint.SmartMove;
                // Runs after both lines are added, so the mask is derived from the finished group.
                pointPrimitive.SetMaskFromPrimitives();

                // Snap types are cleared on each child as well as on the group, so no part of the
                // marker offers snapping.
                foreach (Primitive prim in pointPrimitive.Primitives)
                {
                    prim.SnapTypes = Primitive.SnapType.None;
                }
                drawingBuffer.Add(pointPrimitive);
            }
            return drawingBuffer;
        }
        #endregion

        #region Hit testing
        public HitTestConstraintType HitTestConstraint
        {
            get { return HitTestConstraintType.None; }
        }

        public float HitTest(ref HitTestDetail detail)
        {
            // The previous best distance is read before the base call, because detail is passed by
            // reference and the call can change it.
            float minDistance = detail.ClosestDistance;
            float hitDistance = base.HitTestLastDrawnPrimitiveBuffer(ref detail);
            // Only a strictly closer hit moves ClosestSelectedPoint to this point's 2D location.
            // The distance is returned either way.
            if (hitDistance < minDistance)
            {
                detail.ClosestSelectedPoint = this.location.Point2D();
            }

            return hitDistance;
        }

        public LineSeg3D LineSegment(EntitySegment detail)
        {
            // Returns one diagonal of the X at zero height, whatever location.Z is, and ignores
            // its argument.
            return new LineSeg3D(new Point3D(location.X - pointSize, location.Y - pointSize, 0), new Point3D(location.X + pointSize, location.Y + pointSize, 0));
        }

        public bool HitTestLine(ref HitTestDetail detail, LineSeg lineSegment)
        {
            return base.LineTestLastDrawnPrimitiveBuffer(ref detail, lineSegment);
        }

        public bool HitTestRectangle(ref HitTestDetail detail, FRect rectangle, bool onlyInside)
        {
            return base.RectangleHitTestLastDrawn(ref detail, rectangle, onlyInside);
        }

        public FPoint EndPoint(HitTestDetail detail)
        {
            // Any hit detail gives the same answer, the centre in 2D.
            return this.location.Point2D();
        }

        #endregion

        #region Naming Services
        public override string EntityName
        {
            get
            {
                // EntityName is "Point", while GetTypeName, used by UpdateEntityInfo, returns
                // "Point Entity".
                return "Point";
            }
        }

        public override string EntityTypeName
        {
            get
            {
                return this.EntityName;
            }
        }

        public string GetTypeName()
        {
            return "Point Entity";
        }

        #endregion

        #region Mask Class

        public override bool RegisterLocalMaskEnums()
        {
            Types.RegisterEntityEnum(FamilyType.Assistant, typeof(UDLRInputLineIDs));

            Types.RegisterDefaultColorStyle(FamilyType.Assistant, UDLRInputLineIDs.InputLine, System.Drawing.Color.Red, System.Drawing.Color.Red, null);

            return true;
        }


        #endregion

        // ISerializable and CloningService support
        #region Serialization

        private Point(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        #endregion

        #region IEntityID Members

        public override void UpdateEntityInfo(EntityInfo entityInfo)
        {
            entityInfo.Name = this.GetTypeName();
        }

        #endregion

        #region IPointEx Members
        /// <summary>
        /// Gets the point location in XYZ
        /// </summary>
        Point3D IPointEx.GetLocation()
        {
            // This explicit implementation can be reached only through an IPointEx reference.
            return this.Location;
        }
        #endregion

        #region Smart Move
        public override LormeNix.Settings.InputMode SupportedInputModes
        {
            get
            {
                // The RakeElevation flag is OR-ed onto whatever modes the base class allows.
                return base.SupportedInputModes | LormeNix.Settings.StructureInputMode.RakeElevation;
            }
        }
        #endregion
    }
}
