/*
 * Provides a drawable two-point line entity in the Assistant family, which LineFactory creates and
 * hands back only through the ILine interface. The entity holds two 2D endpoints and a snap flag.
 * GetDrawingBuffer turns them into one grouped line primitive for plan, elevation and
 * two-dimension views, and the snap flag decides whether the group and the line accept snapping.
 * The hit-test members report no hit for any input, while LineSegment lifts the endpoints to a 3D
 * segment at zero height. Serialization goes through SerializeHelper in both directions.
 */
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DrawingPrimitives;
using System;
using Daldaren.Shared;
using System.Runtime.Serialization;
using Daldaren.Serialization;
namespace Daldaren.EntityManager.Assistant
{
    public class LineFactory
    {
        /// <summary>
        /// allowSnap defaults to false, so a line made without the third argument is drawn with
        /// snapping switched off.
        /// </summary>
        public static ILine NewInstance(FPoint startPoint, FPoint endPoint, bool allowSnap = false)
        {
            return new LineEntity(startPoint, endPoint, allowSnap);
        }

    }

    [Serializable]
    internal class LineEntity : EntityBase, ILine, ISerializable
    {

        private FPoint startPoint;
        private FPoint endPoint;

        private bool allowSnap;

        public LineEntity(FPoint startPoint, FPoint endPoint, bool allowSnap)
        {
            this.startPoint = startPoint;
            this.endPoint = endPoint;

            this.allowSnap = allowSnap;
        }

        public FPoint Start
        {
            get { return startPoint; }
            set { startPoint = value; }
        }

        public FPoint End
        {
            get { return endPoint; }
            set { endPoint = value; }
        }

        public bool AllowSnap
        {
            get { return this.allowSnap; }
            set { this.allowSnap = value; }
        }

        #region Rendering

        public override ViewType ViewsNotValidForDrawing
        {
            get
            {
                // Casting to long lets the complement work on the flags. The result is every view
                // in the union of AllTextViews and AllViewButPlan3d except the bits of the view
                // the entity was created in.
                return (ViewType)(~(long)this.ViewTypeCreatedIn & ((long)(ViewType.AllTextViews | ViewType.AllViewButPlan3d)));
            }
        }

        public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            DrawingBuffer drawingBuffer = new DrawingBuffer();

            // Any other view type gets back an empty buffer, so nothing is drawn there.
            if (viewType == ViewType.Plan || viewType == ViewType.Elevation || viewType == ViewType.TwoDimension)
            {
                GroupPrimitive lines = new GroupPrimitive(this.ID);
                lines.DrawOrderHint = Primitive.DrawingOrderHint.SmartMove;
                // The group and its single line take the same snap setting, so snapping is either
                // on for both or off for both.
                lines.SnapTypes = (this.AllowSnap == false) ? Primitive.SnapType.None : Primitive.SnapType.All;

                // The mask detail links the line to the Assistant family's InputLine entry, whose
                // red default style is registered in RegisterLocalMaskEnums.
                Line line = new Line(Types.MaskDetail(FamilyType.Assistant, UDLRInputLineIDs.InputLine), startPoint, endPoint);
                line.DrawOrderHint = Primitive.DrawingOrderHint.SmartMove;
                line.SnapTypes = (this.AllowSnap == false) ? Primitive.SnapType.None : Primitive.SnapType.All;
                lines.Primitives.Add(line);
                
                // Called after the line is added, so the group's mask is derived with that line in
                // its primitives.
                lines.SetMaskFromPrimitives();
                drawingBuffer.Add(lines);
            }

            return drawingBuffer;
        }




        #endregion

        #region IEntityID Members

        public override void UpdateEntityInfo(EntityInfo entityInfo)
        {
            // The name comes from GetTypeName, which returns the same text as EntityName.
            entityInfo.Name = this.GetTypeName();
        }

        #endregion

        #region Naming Services
        public override string EntityName
        {
            get
            {
                return "Line Entity";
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
            return "Line Entity";
        }

        #endregion


        #region Mask Class

        public override bool RegisterLocalMaskEnums()
        {
            // Registers the UDLRInputLineIDs enum under the Assistant family and gives InputLine
            // red as both default colors. The method reports true unconditionally.
            Types.RegisterEntityEnum(FamilyType.Assistant, typeof(UDLRInputLineIDs));

            Types.RegisterDefaultColorStyle(FamilyType.Assistant, UDLRInputLineIDs.InputLine, System.Drawing.Color.Red, System.Drawing.Color.Red, null);

            return true;
        }


        #endregion

        // ISerializable and CloningService support
        #region Serialization

        private LineEntity(SerializationInfo info, StreamingContext context)
        {
            // This private constructor is the deserialization path, and SerializeHelper restores
            // the state instead of reading fields one by one.
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        #endregion

        #region Hittest Members

        public HitTestConstraintType HitTestConstraint
        {
            get { return HitTestConstraintType.None; }
        }

        public float HitTest(ref HitTestDetail detail)
        {
            // Returning the largest float as the distance means this entity is never closer than
            // any other candidate.
            return float.MaxValue;
        }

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
            // The entitySegment argument is ignored, so every segment request gets the same
            // endpoints, placed at zero height.
            return new LineSeg3D(new Point3D(this.startPoint, 0), new Point3D(this.endPoint, 0));
        }

        #endregion
    }
}
