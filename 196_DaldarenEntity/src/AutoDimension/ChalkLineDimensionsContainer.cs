/*
 * Holds a chalk line's two axis segments, its origin, an offset angle and the dimension entities
 * tied to it, and draws them in Plan view as axis lines broken around a circular origin symbol.
 * The origin is the intersection of the two axes, computed on first read and cached; because it is
 * not serialized, it is rebuilt the same way after loading. CalculateAxisOffsetAngle derives the
 * angle that orients the quarter pie and crosshair in the origin symbol, and GetDrawingBuffer
 * calls it when the angle is still zero. AxisUpdate rebuilds an axis from a shortened copy that is
 * kept in originalAxis. CleanUpAfterJobLoad attaches containers from older saved files to their
 * owning container.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Drawing;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using static Daldaren.Shared.Units;
using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Serialization;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using LormeNix.Geometry.Utilities;

namespace Daldaren.Entity.AutoDimension
{
    /// <summary>
    /// A container for all the auto-dimensions related to a particular chalk line
    /// </summary>
    [Serializable]
    public class ChalkLineDimensionsContainer : EntityBase, IPersist, ISerializable, IDraw, IEntityLabel, IModify
    {
        #region Data members

        /// <summary>
        /// Dimension display properties; the copy constructor gives each copy its own instance
        /// through CopyProperties.
        /// </summary>
        private DimensionPropertiesBase properties;
        /// <summary>
        /// Chalk-line drawing settings (colour, origin radius, axis length, extents); the
        /// constructor stores a new instance built from the argument rather than the argument
        /// itself.
        /// </summary>
        private ChalkLineProperties chalkLineProps;

        /// <summary>
        /// Not serialized, so it is null after loading until OriginPoint recomputes it from the two
        /// axes.
        /// </summary>
        [NonSerialized] private FPoint originPoint;
        /// <summary>
        /// Set by GenerateOriginPrimitives on each Plan draw that has both axes; the line and
        /// rectangle hit tests return false while it is null.
        /// </summary>
        [NonSerialized] private Circle originCircle;

        /// <summary>
        /// Stored in internal angle units; GetDrawingBuffer treats exactly 0 as not yet calculated
        /// and recomputes it.
        /// </summary>
        private float offsetAngle;
        /// <summary>
        /// Also used as the default label location.
        /// </summary>
        private PointF planDepthPoint; // point at which to place the display
        private bool visible;
        private List<IDimensionEntity> dimensions = new List<IDimensionEntity>();

        private enum SerializedVersion : byte
        {
            InitialVersion = 0, //used only internally
            FixedMissingParent = 1, //Moved constructor of dimensions to account for missing parent
            Current = SerializedVersion.FixedMissingParent
        }

        /// <summary>
        /// The field initializer gives InitialVersion; both public constructors set Current, and
        /// CleanUpAfterJobLoad compares against FixedMissingParent before setting Current.
        /// </summary>
        private SerializedVersion _serializedVersion = SerializedVersion.InitialVersion; // Default for deserialized object

        /// <summary>
        /// Index 0 and 1 are the two axes; the drawing code expects both to be present once an
        /// origin exists.
        /// </summary>
        private LineSeg[] axis = new LineSeg[2];
        /// <summary>
        /// Entries stay null until AxisUpdate first derives them from the matching axis.
        /// </summary>
        private LineSeg[] originalAxis = new LineSeg[2]; // needed to recreate the axis when modifying the rule

        #endregion

        #region Constructor

        /// <summary>
        /// Base constructor.  It does not create the dimensions.
        /// </summary>
        public ChalkLineDimensionsContainer(DimensionPropertiesBase dimProps, ChalkLineProperties chalkProps)
        {
            // No axes or dimensions are created here, so the axes must be assigned before
            // OriginPoint or drawing uses them.
            visible = true;
            properties = dimProps;
            chalkLineProps = new ChalkLineProperties(chalkProps);
            _serializedVersion = SerializedVersion.Current;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="toCopy"></param>
        public ChalkLineDimensionsContainer(ChalkLineDimensionsContainer toCopy)
            : base(toCopy)
        {
            this.visible = toCopy.visible;
            // Reading the source through OriginPoint computes its origin from its axes if it has
            // not been cached yet.
            this.originPoint = toCopy.OriginPoint;
            this.offsetAngle = toCopy.offsetAngle;
            this.planDepthPoint = toCopy.planDepthPoint;
            // Each non-null original axis is copied into a new segment; null entries stay null so
            // AxisUpdate can derive them later.
            for (int i = 0; i < toCopy.originalAxis.Length; i++)
            {
                if (toCopy.originalAxis[i] != null)
                {
                    this.originalAxis[i] = new LineSeg(toCopy.originalAxis[i]);
                }
            }
            this.properties = toCopy.Properties.CopyProperties();
            this.chalkLineProps = new ChalkLineProperties(toCopy.chalkLineProps);
            this._serializedVersion = SerializedVersion.Current;

            // The label copy is created with this container as its owner.
            if (toCopy.Label != null)
            {
                this.chalkLineLabel = toCopy.Label.CreateCopy(this);
            }

            //Copy the axes
            for (int i = 0; i < toCopy.Axis.Length; i++)
            {
                if (toCopy.Axis[i] != null)
                {
                    this.axis[i] = new LineSeg(toCopy.Axis[i]);
                }
            }

            // Only DimensionEntity instances whose parent is an IEntityContainer are copied; any
            // other dimension is left out of the copy.
            foreach (IDimensionEntity dim in toCopy.Dimensions)
            {
                DimensionEntity de = dim as DimensionEntity;
                if (de == null) continue;

                IEntityContainer theParent = de.Parent as IEntityContainer;
                if (theParent == null) continue;

                var newdim = new DimensionEntity(de);
                // Points the copied dimension at this new container and reports the change, so it
                // stops referring to the source chalk line.
                newdim.ParentChalkLineForOptions = this;
                newdim.EntityChanged(newdim, EntityChangeType.ChalkLineParentChanged);
                Dimensions.Add(newdim);
            }
        }

        /// <summary>
        /// Recalculate the axes.  This happens because
        /// sometimes we need to recreate the axes if they
        /// are moved around.
        /// </summary>
        /// <param name="originalAxisIndex"></param>
        /// <returns></returns>
        public LineSeg AxisUpdate(int originalAxisIndex)
        {
            LineSeg newLineSeg;
            // One inch converted to internal length units; used both to shorten and to extend the
            // axis.
            float offsetDistance = UnitsFactory.DefaultInstance.DistanceToInternal(1.0f, LengthUnits.Inches);


            // On the first call for an index, the original axis is built from the current axis,
            // running from the origin to the far end and trimmed by 1 inch at the origin end and 2
            // inches at the far end. For example, origin (0,0) and an axis ending at (100,0) in
            // inches give (1,0) to (98,0). The matching axis entry must be non-null here.
            if (originalAxis[originalAxisIndex] == null)
            {
                // use the axis to copy the append points, and shorten the axes slightly
                // to account appending them below (add or subtract 1 inch)
                if (axis[originalAxisIndex].StartPoint.Distance(OriginPoint) < axis[originalAxisIndex].EndPoint.Distance(OriginPoint))
                {
                    originalAxis[originalAxisIndex] = new LineSeg(this.OriginPoint, axis[originalAxisIndex].EndPoint);
                    originalAxis[originalAxisIndex] = originalAxis[originalAxisIndex].ExtendStartByLength(-offsetDistance);
                    originalAxis[originalAxisIndex] = originalAxis[originalAxisIndex].ExtendEndByLength(-offsetDistance * 2);
                }
                else
                {
                    originalAxis[originalAxisIndex] = new LineSeg(axis[originalAxisIndex].StartPoint, this.OriginPoint);
                    originalAxis[originalAxisIndex] = originalAxis[originalAxisIndex].ExtendStartByLength(-offsetDistance * 2);
                    originalAxis[originalAxisIndex] = originalAxis[originalAxisIndex].ExtendEndByLength(-offsetDistance);
                }
            }

            // Set the direction of the new axis
            if (originalAxis[originalAxisIndex].StartPoint.Distance(this.OriginPoint) < originalAxis[originalAxisIndex].EndPoint.Distance(this.OriginPoint))
            {
                // new origin is at the line segment originalAxis[originalAxisIndex].StartPoint
                // add 1 inch to the new start and the passed distance to the end
                newLineSeg = new LineSeg(this.OriginPoint, originalAxis[originalAxisIndex].EndPoint);
                // Continuing the example, the segment from (0,0) to (98,0) gets its start pushed
                // to (-1,0) and its end pushed out by ChalkLineProps.AxisLength. The result is
                // only returned; the axis array is not changed, so the caller must store it.
                newLineSeg = newLineSeg.ExtendStartByLength(offsetDistance);
                newLineSeg = newLineSeg.ExtendEndByLength(ChalkLineProps.AxisLength);
            }
            else
            {
                // new origin is at the line segment originalAxis[originalAxisIndex].EndPoint
                // add the passed distance to the start and 1 inch to the end
                newLineSeg = new LineSeg(originalAxis[originalAxisIndex].StartPoint, this.OriginPoint);
                // Mirror case: the far end is at the start, so AxisLength extends the start and
                // the 1-inch overshoot goes past the origin at the end.
                newLineSeg = newLineSeg.ExtendStartByLength(ChalkLineProps.AxisLength);
                newLineSeg = newLineSeg.ExtendEndByLength(offsetDistance);
            }

            return newLineSeg;
        }

        /// <summary>
        /// Calculate the ChalkLineDimensionsContainer's Offset Angle based on OriginPoint
        /// and the Axis
        /// </summary>
        public void CalculateAxisOffsetAngle()
        {
            // OriginPoint is read through the property, so the originPoint field used below is
            // filled by this check.
            if (axis[0] != null && axis[1] != null && OriginPoint != null)
            {
                int ax = 0;
                // Measures from axis 0 unless its angle to axis 1 is not below PI within the angle
                // tolerance; in that case axis 1 is used.
                if (!axis[0].AngleBetweenSegments(axis[1]).IsLessThan(GlobalMath.PI, Tolerance.Angle))
                {
                    ax = 1;
                }
                // The axis end farther from the origin gives the direction that is measured.
                bool extendStart = (OriginPoint.DistanceSq(axis[ax].StartPoint) < OriginPoint.DistanceSq(axis[ax].EndPoint));
                PointF pt = extendStart ? (PointF)axis[ax].EndPoint : (PointF)axis[ax].StartPoint;
                LineSeg axisSeg = new LineSeg(originPoint, pt);
                // Horizontal reference segment from the origin, 100 units along +X.
                LineSeg xAxisSeg = new LineSeg(originPoint, new FPoint(originPoint.X + 100, originPoint.Y));
                // Adds half a turn and wraps at a full turn, so a measured angle of PI/2 becomes
                // 3PI/2 and 3PI/2 becomes PI/2.
                float angle = (xAxisSeg.AngleBetweenSegments(axisSeg) + GlobalMath.PI) % GlobalMath.TWO_PI;

                OffsetAngle = angle;
            }
        }

        /// <summary>
        /// Allow ChalkLines to perform clean up steps based on when/where the job was loaded.
        /// </summary>
        public void CleanUpAfterJobLoad()
        {
            // Only runs for containers loaded at a version below FixedMissingParent that have no
            // parent. The container that owns the first dimension whose parent is an
            // IEntityContainer adopts this chalk line. The version is then set to Current, so
            // later calls skip this step.
            if ((byte)_serializedVersion < (byte)SerializedVersion.FixedMissingParent && Parent == null)
            {
                // This is an old file with old lines... we need to add this to the entity's container.
                IDimensionEntity parent = Dimensions.FirstOrDefault(e => e.Parent is IEntityContainer);
                if (parent != null && parent.Parent is IEntityContainer parentOfChalk)
                {
                    parentOfChalk.AddEntity(this);
                }
            }

            _serializedVersion = SerializedVersion.Current;
        }

        #endregion

        #region Data Accessors

        public DimensionPropertiesBase Properties
        {
            get
            {
                return this.properties;
            }
            set
            {
                this.properties = value;
            }
        }

        /// <summary>
        /// Creates default chalk-line settings on first read if none were stored, so callers never
        /// get null.
        /// </summary>
        public ChalkLineProperties ChalkLineProps
        {
            get
            {
                if (chalkLineProps == null)
                {
                    chalkLineProps = new ChalkLineProperties();
                }
                return this.chalkLineProps;
            }
            set
            {
                this.chalkLineProps = value;
            }
        }

        /// <summary>
        /// The value is computed once from the intersection of the infinite lines through the two
        /// axes, then cached. Both axes must be set before the first read; GeometricTransform moves
        /// the cached point directly.
        /// </summary>
        public FPoint OriginPoint
        {
            get
            {
                if (this.originPoint == null)
                {
                    new LineEq(axis[0]).Intersect(new LineEq(axis[1]), out originPoint);
                }
                return this.originPoint;
            }
        }

        /// <summary>
        /// Returns the live list, which the copy constructor and the drawing code use directly.
        /// </summary>
        public List<IDimensionEntity> Dimensions
        {
            get
            {
                return this.dimensions;
            }
            set
            {
                this.dimensions = value;
            }
        }

        /// <summary>
        /// Returns the live array, so changing its entries changes what is drawn and hit-tested.
        /// </summary>
        public virtual LineSeg[] Axis
        {
            get
            {
                return this.axis;
            }
            set
            {
                this.axis = value;
            }
        }

        public virtual LineSeg[] OriginalAxis
        {
            get
            {
                return this.originalAxis;
            }
            set
            {
                this.originalAxis = value;
            }
        }

        public float OffsetAngle
        {
            get { return this.offsetAngle; }
            set { this.offsetAngle = value; }
        }

        public PointF PlanDepthPoint
        {
            get
            {
                return this.planDepthPoint;
            }
            set
            {
                this.planDepthPoint = value;
            }
        }

        #endregion

        protected string IconName
        {
            get
            {
                return "dimension.chalkLine.ico";
            }
        }

        #region Serialization

        #pragma warning disable 612,618
        /// <summary>
        /// Fields are filled by SerializeHelper; originPoint and originCircle are not serialized
        /// and start null.
        /// </summary>
        private ChalkLineDimensionsContainer(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
        #pragma warning restore 612,618

        #endregion

        #region EntityBase Abstract Implementation

        public override string EntityName => LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.SdL_autoDimension_chalkLine);

        public override string EntityTypeName => LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.SdL_autoDimension_chalkLine);

        /// <summary>
        /// Returning true lets this entity register its own mask enums.
        /// </summary>
        public override bool RegisterLocalMaskEnums() { return true; }
        #endregion

        #region EntityBase Virtual Implementation

        public override bool Optionable { get { return true; } }

        #endregion

        #region IEntityLabel Implementation

        #region PanelChalk Label Functions

        /// <summary>
        /// Returning null leaves labels on this entity free of any positioning segment.
        /// </summary>
        public LineSeg GetLabelPositionConstraintSegment(ILabel label, ViewType vt)
        {
            return null; //Labels on this EntityChalkLine should NOT be constrained
        }

        /// <summary>
        /// Places the label at PlanDepthPoint, which is (0,0) if it was never assigned.
        /// </summary>
        public LocationLabel GetDefaultLabelLocation(ILabel labelArg)
        {
            PointF pt = PlanDepthPoint;

            return new LocationLabel(new FPoint(pt.X, pt.Y));
        }
        #endregion PanelChalk Label Functions

        public EntityLabelAppCat LabelApplicationCategory
        {
            get
            {
                return EntityLabelAppCat.ChalkLine;
            }
        }

        protected ILabel chalkLineLabel;

        public ILabel Label
        {
            get
            {
                return chalkLineLabel;
            }
            set
            {
                chalkLineLabel = value;
            }
        }

        /// <summary>
        /// Compares references, so only the exact label instance held here counts as this entity's
        /// label.
        /// </summary>
        public bool IsMyLabel(ILabel labelArg)
        {
            return labelArg == chalkLineLabel;
        }

        public HitTestConstraintType HitTestConstraint { get { return HitTestConstraintType.None; } }
        #endregion

        #region IDraw Implementation

        /// <summary>
        /// Only Plan view produces content; every other view gets an empty buffer.
        /// </summary>
        public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            DrawingBuffer buf = new DrawingBuffer();

            if (viewType != ViewType.Plan)
            {
                return buf;
            }

            GroupPrimitive gp = new GroupPrimitive(this.ID, GroupPrimitive.VisibilityCheckType.DoNotCheckVisibility);
            // The group decides visibility for all primitives added below.
            gp.ControlsChildrenVisibility = true;

            Mask originAndAxisMask = Types.MaskDetail(FamilyType.Dimension, DimensionLineID.ChalkLine);

            float originRadius = this.ChalkLineProps.OriginRadius;
            // Reads the field, not the property, so this branch runs only once the origin has been
            // cached. Each axis is drawn from the gap point near the origin to its far end.
            if (this.originPoint != null)
            {
                //Draw the starPoint of Chalk line 
                for (int i = 0; i < 2; i++)
                {
                    // True when the axis start is the end nearer the origin, so the line runs from
                    // the gap point to the axis end.
                    bool extendStart = (Axis[i].StartPoint.DistanceSq(this.originPoint) < Axis[i].EndPoint.DistanceSq(this.originPoint));
                    FPoint extendPoint = extendStart ? CrosshairOffsetPoint(this.originPoint, originRadius, Axis[i].StartPoint) : CrosshairOffsetPoint(OriginPoint, originRadius, Axis[i].EndPoint);
                    Line lineP = null;


                    if (extendStart)
                    {
                        lineP = new Line(originAndAxisMask, extendPoint, Axis[i].EndPoint);
                        // With TopOfWall extents, the far end stretches to the world boundary, and
                        // the unextended endpoints are kept on the line.
                        if (this.ChalkLineProps.AxisExtents == ChalkLineAxisExtents.TopOfWall)
                        {
                            lineP.StartBeforeExtend = lineP.Start;
                            lineP.EndBeforeExtend = lineP.End;
                            lineP.ExtendEndToWorldBoundary = true;
                        }
                        lineP.ColorLineStyle = this.ChalkLineProps.ChalkLineColor.GetColorLineStyleInfo();
                    }
                    else
                    {
                        lineP = new Line(originAndAxisMask, Axis[i].StartPoint, extendPoint);
                        if (this.ChalkLineProps.AxisExtents == ChalkLineAxisExtents.TopOfWall)
                        {
                            lineP.StartBeforeExtend = lineP.Start;
                            lineP.EndBeforeExtend = lineP.End;
                            lineP.ExtendStartToWorldBoundary = true;
                        }
                        lineP.ColorLineStyle = this.ChalkLineProps.ChalkLineColor.GetColorLineStyleInfo();
                    }
                    gp.Primitives.Add(lineP);
                }
            }
            else if (axis[0] != null && axis[1] == null)
            {
                Line lineP = new Line(originAndAxisMask, Axis[0].StartPoint, Axis[0].EndPoint);
                lineP.ColorLineStyle = this.ChalkLineProps.ChalkLineColor.GetColorLineStyleInfo();
                gp.Primitives.Add(lineP);
            }

            // With both axes present, the origin symbol is added and each axis is drawn again from
            // its gap point, this time with no world-boundary extension.
            if (axis[0] != null && axis[1] != null)
            {
                // footAngle will be 0 if we failed to calculate appropriately previously (perhaps Axis wasn't complete)
                // calculate here
                if (this.OffsetAngle == 0.0f)
                {
                    // A genuine angle of exactly 0 also leads to a recalculation here on every
                    // draw.
                    CalculateAxisOffsetAngle();
                }

                // Reading OriginPoint here fills the cached field that the loop below reads.
                GenerateOriginPrimitives(gp, originAndAxisMask, this.OffsetAngle, OriginPoint, originRadius);

                //Draw Two sections chalk lines with gap around origincircle
                for (int i = 0; i < 2; i++)
                {
                    bool extendStart = (Axis[i].StartPoint.DistanceSq(this.originPoint) < Axis[i].EndPoint.DistanceSq(this.originPoint));
                    FPoint extendPoint = extendStart ? CrosshairOffsetPoint(this.originPoint, originRadius, Axis[i].StartPoint) : CrosshairOffsetPoint(OriginPoint, originRadius, Axis[i].EndPoint);
                    Line lineP = null;
                    if (extendStart)
                    {
                        lineP = new Line(originAndAxisMask, extendPoint, Axis[i].EndPoint);
                        float[] dash = new[] { 0.5f, 0.5f };
                        lineP.ColorLineStyle = this.ChalkLineProps.ChalkLineColor.GetColorLineStyleInfo();
                        gp.Primitives.Add(lineP);
                    }
                    else
                    {
                        //draw the chalk line f the other section
                        lineP = new Line(originAndAxisMask, Axis[i].StartPoint, extendPoint);
                        float[] dash = new[] { 0.5f, 0.5f };
                        lineP.ColorLineStyle = this.ChalkLineProps.ChalkLineColor.GetColorLineStyleInfo();
                        gp.Primitives.Add(lineP);
                    }
                }
            }

            // Non-DimensionEntity dimensions contribute nothing; each DimensionEntity's primitives
            // are merged into this group.
            foreach (IDimensionEntity entity in this.dimensions)
            {
                DimensionEntity de = entity as DimensionEntity;
                if(de == null)
                    continue;

                // first call sets what it needs for hittesting
                var commonDrawingBuf = de.GetDrawingBuffer(viewType, args, true);
                gp.Primitives.AddRange(commonDrawingBuf);
            }

            gp.DrawOrderHint = Primitive.DrawingOrderHint.ChalkLine;
            // Builds the group's mask from the primitives collected above, so it must run after
            // all of them are added.
            gp.SetMaskFromPrimitives();
            buf.Add(gp);
            return buf;
        }

        /// <summary>
        /// Builds the origin symbol from a circle, a 90-degree pie starting at the offset angle,
        /// and two crosshair lines. It stores the circle for hit testing.
        /// </summary>
        private void GenerateOriginPrimitives(GroupPrimitive gp, Mask originAndAxisMask, float offsetAngle, FPoint originPoint, float radius)
        {
            ColorLineStyleInfo colorLineStyle = ChalkLineProps.ChalkLineColor.GetColorLineStyleInfo();

            originCircle = new Circle(originAndAxisMask, originPoint, radius);
            originCircle.ColorLineStyle = colorLineStyle;

            // Converts internal units to degrees for the pie; for example, an offset of 3PI/2
            // gives 270, so the pie covers 270 to 360 degrees.
            float degree = UnitsFactory.DefaultInstance.InternalToAngle(offsetAngle, AngleUnits.Degrees);
            Pie pie = new Pie(originAndAxisMask, originPoint, radius, degree % 360.0f, 90);
            pie.FillMask = originAndAxisMask;
            pie.ColorLineStyle = colorLineStyle;

            // The call with false gives the line through the centre at the offset angle; the call
            // with true gives the line perpendicular to it.
            PointF[] perpendicularPoints = GenerateCrosshairPoints(originPoint, radius, offsetAngle, false);
            PointF[] relativePoints = GenerateCrosshairPoints(originPoint, radius, offsetAngle, true);

            Line parPt = new Line(originAndAxisMask, perpendicularPoints[0], perpendicularPoints[1]);
            Line relPt = new Line(originAndAxisMask, relativePoints[0], relativePoints[1]);
            parPt.ColorLineStyle = colorLineStyle;
            relPt.ColorLineStyle = colorLineStyle;

            gp.Primitives.Add(originCircle);
            gp.Primitives.Add(pie);
            gp.Primitives.Add(parPt);
            gp.Primitives.Add(relPt);
        }

        #endregion IDraw Implementation

        #region HitTesting

        #region Helper Functions

        /// <summary>
        /// Intersects the line from the origin toward pointToModify with a circle of radius plus
        /// 0.5 internal units, and returns the intersection nearer pointToModify. With fewer than
        /// two intersections it returns a default FPoint.
        /// </summary>
        private FPoint CrosshairOffsetPoint(FPoint originPoint, float radius, FPoint pointToModify)
        {
            FPoint offsetPointS = new FPoint();
            LineEq lineP = new LineEq(originPoint, pointToModify);
            CircleEq circleP = new CircleEq(originPoint.X, originPoint.Y, radius + 0.5f);
            FPoint[] points = circleP.Intersect(lineP, out _);
            if (points.Length >= 2)
            {
                offsetPointS = points[0].DistanceSq(pointToModify) < points[1].DistanceSq(pointToModify) ? points[0] : points[1];
            }
            return offsetPointS;
        }

        /// <summary>
        /// Returns the two points where a line through the centre (at offsetAngle, or perpendicular
        /// to it when the flag is set) crosses a circle half an inch larger than radius. It reads
        /// both indices, so it expects two intersections.
        /// </summary>
        private PointF[] GenerateCrosshairPoints(PointF center, float radius, float offsetAngle, bool perpendicular)
        {
            PointF[] points = new PointF[2];
            float gapDistance = UnitsFactory.DefaultInstance.DistanceToInternal(1f, LengthUnits.Inches);

            if (perpendicular == false)
            {
                LineEq parLine = new LineEq(center, offsetAngle);
                CircleEq cirLine = new CircleEq(center.X, center.Y, radius + 0.5f * gapDistance);
                FPoint[] parIntPts = cirLine.Intersect(parLine, out _);
                points[0] = parIntPts[0];
                points[1] = parIntPts[1];
            }
            else
            {
                LineEq relLine = new LineEq(center, offsetAngle).Perpendicular(center);
                CircleEq cirLine = new CircleEq(center.X, center.Y, radius + 0.5f * gapDistance);
                FPoint[] relIntPts = cirLine.Intersect(relLine, out _);
                points[0] = relIntPts[0];
                points[1] = relIntPts[1];
            }

            return points;
        }

        #endregion

        /// <summary>
        /// Tests against the primitives from the most recent draw, so results follow the last
        /// GetDrawingBuffer call.
        /// </summary>
        public float HitTest(ref HitTestDetail detail)
        {
            return base.HitTestLastDrawnPrimitiveBuffer(ref detail);
        }

        /// <summary>
        /// Only the origin circle can be hit by a line; before a draw with both axes, this returns
        /// false.
        /// </summary>
        public bool HitTestLine(ref HitTestDetail detail, LineSeg lineSegment)
        {
            if (this.originCircle != null)
            {
                return base.LineHitTestHandle(ref detail, this.originCircle, lineSegment);
            }

            return false;
        }

        /// <summary>
        /// Like HitTestLine, only the origin circle is tested, and the result is false before it
        /// has been drawn.
        /// </summary>
        public bool HitTestRectangle(ref HitTestDetail detail, FRect rectangle, bool onlyInside)
        {
            if (this.originCircle != null)
            {
                return base.RectangleHitTestHandle(ref detail, this.originCircle, rectangle, onlyInside);
            }

            return false;
        }

        /// <summary>
        /// Returns an empty 3D segment whatever the detail.
        /// </summary>
        public LineSeg3D LineSegment(EntitySegment detail)
        {
            return new LineSeg3D();
        }

        #endregion HitTesting

        #region ISelectable, IEntity, and IModify Implementation

        /// <summary>
        /// Dimensions are removed from their containers only if this container was removed first;
        /// otherwise nothing changes and the method returns false.
        /// </summary>
        public bool Delete()
        {
            if (RemoveFromParentContainer())
            {
                foreach (IDimensionEntity entity in dimensions)
                {
                    entity.RemoveFromParentContainer();
                }
                return true;
            }
            return false;
        }

        public override ViewType ViewsNotValidForDrawing
        {
            get
            {
                // this will always be drawn into Plan (non-modal) view, so don't allow Plan view to be removed
                return ((ViewType)((int)ViewType.Plan & (int)ViewTypeBits.All) & (~this.ViewTypeCreatedIn));
            }
        }
        /// <summary>
        /// Chalk lines cannot be elevated, so this always reports no change.
        /// </summary>
        public bool Elevate(float distance)
        {
            return false;
        }

        public bool AssignToLevel(BribeLio level)
        {
            // No impact; levels don't apply to ChalkLines
            return false;
        }

        public virtual IModify Copy()
        {
            // Makes a deep copy through the copy constructor, including new dimension entities
            // linked to the copy.
            ChalkLineDimensionsContainer copy = new ChalkLineDimensionsContainer(this);
            return copy;
        }

        /// <summary>
        /// Moves the cached origin, offset angle and both axis arrays, then updates each dimension.
        /// Each dimension is transformed, laid out again and has its label rotated, in that order,
        /// before the change is reported. Always returns true.
        /// </summary>
        public virtual bool GeometricTransform(ITransform transform)
        {
            //need to transform all the geometry
            originPoint = transform.TransformPoint(originPoint);
            offsetAngle = transform.TransformAngle(offsetAngle);
            for (int i = 0; i < originalAxis.Length; i++)
            {
                if (originalAxis[i] != null)
                {
                    originalAxis[i] = transform.TransformLineSeg(originalAxis[i]);
                }
            }

            for (int i = 0; i < axis.Length; i++)
            {
                if (axis[i] != null)
                {
                    axis[i] = transform.TransformLineSeg(axis[i]);
                }
            }

            foreach (IDimensionEntity dim in dimensions)
            {
                dim.GeometricTransform(transform, true);
                dim.CalculateLayout(true);
                dim.AutoRotateLabel();
                this.EntityChanged(dim, EntityChangeType.ProvisionalPositionChanged);
            }

            return true;
        }

        /// <summary>
        /// Reports success without doing anything.
        /// </summary>
        public bool Cut()
        {
            return true;
        }

        #endregion

        #region IUseCustomVisibility Implementation

        /// <summary>
        /// Starts true in the base constructor and is carried over by the copy constructor.
        /// </summary>
        public bool Visible
        {
            get { return this.visible; }
            set { this.visible = value; }
        }

        #endregion
    }
}
