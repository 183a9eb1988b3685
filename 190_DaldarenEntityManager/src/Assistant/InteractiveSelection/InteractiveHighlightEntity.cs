/*
 * Draws a temporary highlight used during interactive selection. The highlight is one of three
 * things: a closed, filled polygon; the highlight primitives of a referenced selectable entity; or
 * a line segment that can be stretched into an infinite line. Each constructor fills in only some
 * of these sources. GetDrawingPrimitives tries them in a fixed order: a polygon with at least
 * three points comes first, then a referenced entity, then the line. GetDrawingBuffer wraps
 * whatever is produced in one group that renders on top and is never faded, but only for views the
 * entity was created in. RegisterLocalMaskEnums supplies the default colour styles that the
 * default-mask constructors look up.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Serialization;
using Daldaren.Shared;
using System.Drawing;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.Settings;

namespace Daldaren.EntityManager.Assistant.InteractiveSelection
{
    [Serializable]
    internal class InteractiveHighlightEntity : EntityBase, IDraw, Daldaren.Interfaces.IPersist, ISerializable, IInteractiveHighlightEntity
    {
        #region private members
        /// <summary>
        /// Always stored in 3D, even when built from a 2D segment. HighlightLineSeg derives the 2D
        /// form from it on each read, so the 2D and 3D drawing paths share one source.
        /// </summary>
        LineSeg3D highlightLine3D = null;
        HighlightID highlightType;
        bool highlightVisible = true;
        /// <summary>
        /// When true, the segment only fixes position and direction. It is drawn as an endless line
        /// rather than stopping at its end points.
        /// </summary>
        bool highlightEquation = false;
        private PolygonN highlightPolygon;
        private ISelectable referencedEntity;
        private Mask highlightMask;
        #endregion

        #region constructors
        public InteractiveHighlightEntity(LineSeg lineSeg, HighlightID type, bool isEquation, ViewType viewType)
        {
            highlightLine3D = lineSeg.Get3DLineSeg(0);
            highlightType = type;
            highlightEquation = isEquation;
            // The default mask is the style registered for this highlight kind in the general
            // assist family. It reads HighlightType, so the field must be assigned on the line
            // before. The colorMask overloads use the caller's mask instead.
            highlightMask = Types.MaskDetail(FamilyType.EntityGeneralAssist, HighlightType);
            this.ViewTypeCreatedIn = viewType;
        }

        public InteractiveHighlightEntity(LineSeg lineSeg, HighlightID type, bool isEquation, Mask colorMask, ViewType viewType)
        {
            highlightLine3D = lineSeg.Get3DLineSeg(0);
            highlightType = type;
            highlightEquation = isEquation;
            highlightMask = colorMask;
            this.ViewTypeCreatedIn = viewType;
        }

        public InteractiveHighlightEntity(LineSeg3D lineSeg, HighlightID type, bool isEquation, ViewType viewType)
        {
            highlightLine3D = lineSeg;
            highlightType = type;
            highlightEquation = isEquation;
            highlightMask = Types.MaskDetail(FamilyType.EntityGeneralAssist, HighlightType);
            this.ViewTypeCreatedIn = viewType;
        }

        public InteractiveHighlightEntity(LineSeg3D lineSeg, HighlightID type, bool isEquation, Mask colorMask, ViewType viewType)
        {
            highlightLine3D = lineSeg;
            highlightType = type;
            highlightEquation = isEquation;
            highlightMask = colorMask;
            this.ViewTypeCreatedIn = viewType;
        }

        /// <summary>
        /// Polygon form. The entity is kept as well, but it is drawn only when the polygon has
        /// fewer than three points. No line is set, and the equation flag stays false.
        /// </summary>
        public InteractiveHighlightEntity(PolygonN polygon, ISelectable entity, HighlightID type, Mask colorMask, ViewType viewType)
        {
            HighlightPolygon = polygon;
            this.referencedEntity = entity;
            this.highlightType = type;
            this.highlightMask = colorMask;

            this.ViewTypeCreatedIn = viewType;
        }

        /// <summary>
        /// Entity-only form. At draw time the entity is asked for its own highlight primitives in
        /// the highlight mask.
        /// </summary>
        public InteractiveHighlightEntity(ISelectable entity, HighlightID type, ViewType viewType)
        {
            this.referencedEntity = entity;
            this.highlightType = type;
            this.ViewTypeCreatedIn = viewType;
            this.highlightMask = Types.MaskDetail(FamilyType.EntityGeneralAssist, HighlightType);
        }
        #endregion

        #region serialization constructor
		/// <summary>
		/// Object deserialization constructor.
		/// </summary>
		private InteractiveHighlightEntity(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}
		/// <summary>
		/// Object serialization.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
        }

        
        #endregion

        public override ViewType ViewsNotValidForDrawing { get { return ViewType.ViewSODP | ViewType.Mechanical; } }

        public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            DrawingBuffer dBuffer = new DrawingBuffer();
            // The requested view must be among the creation flags. Otherwise the buffer comes back
            // empty, not null, so the highlight simply vanishes in other views.
            if (ViewTypeCreatedIn.HasFlag(viewType))
            {
                GroupPrimitive gp = new GroupPrimitive(this.ID);
                GetDrawingPrimitives(viewType, HighlightMask, gp);
                gp.DrawOrderHint = Primitive.DrawingOrderHint.RenderOnTop;
                // Runs after the primitives are added so the group's mask is built from them.
                // Calling it earlier would see an empty group.
                gp.SetMaskFromPrimitives();
                gp.NeverFaded = true;
                dBuffer.Add(gp);
            }
            return dBuffer;
        }

        private void GetDrawingPrimitives(ViewType viewType, Mask mask, GroupPrimitive gp)
        {
            // The test runs the opposite way from the one in GetDrawingBuffer: it is true when
            // every flag of viewType lies within Model3D.
            bool isModel = ViewType.Model3D.HasFlag(viewType);
            if (HighlightVisible)
            {
                // Three points is the minimum that encloses an area. Smaller polygons fall through
                // to the entity or line paths.
                if ((HighlightPolygon != null) && (HighlightPolygon.NumPoints > 2))
                {
                    // One extra slot repeats the first point so the outline closes. For example, a
                    // square's 4 corners become 5 points that end where they began.
                    PointF[] points = new PointF[HighlightPolygon.NumPoints + 1];
                    for (int i = 0; i < points.Length - 1; i++)
                    {
                        points[i] = (PointF)HighlightPolygon[i];
                    }
                    points[points.Length - 1] = (PointF)HighlightPolygon[0];
                    PolyLine line = new PolyLine(mask, points, true);
                    line.FillMask = mask;
                    line.DrawOrderHint = Primitive.DrawingOrderHint.RenderOnTop;
                    gp.Primitives.Add(line);
                }
                else
                {
                    if (this.referencedEntity != null)
                    {
                        // Every primitive supplied by the entity is forced to render on top as
                        // well, so the entity's own draw order cannot hide it.
                        foreach (Primitive prim in this.referencedEntity.GetHighlightPrimitives(mask, viewType))
                        {
                            prim.DrawOrderHint = Primitive.DrawingOrderHint.RenderOnTop;
                            gp.Primitives.Add(prim);
                        }
                    }
                    else
                    {
                        if (isModel)
                        {
                            // With no polygon, entity or line, nothing is added, but the caller
                            // still places the empty group in the buffer.
                            if (HighlightLineSeg3D == null)
                                return;
                            // Works on a copy so that stretching an equation line does not change
                            // the stored segment.
                            LineSeg3D tmp3D = new LineSeg3D(HighlightLineSeg3D);
                            if (HighlightEquation)
                            {
                                // Stretches the copy by the largest length the 3D line primitive
                                // supports, to approximate an endless line.
                                tmp3D.ExtendCenterByLength(LinePrimitive3D.MaxInfiniteLineLength);
                            }

                            ColorLineStyleInfo info = RuntimeDrawingDataManager.GetColorLineStyle(mask).GetColorLineStyleInfo();
                            LinePrimitive3D line3D = new LinePrimitive3D((Vector3DStruct)tmp3D.StartPoint, (Vector3DStruct)tmp3D.EndPoint, mask, mask, info);
                            // Snapping is turned off so the highlight line cannot be picked as a
                            // snap point.
                            line3D.SnapTypes = Primitive.SnapType.None;
                            gp.Primitives.Add(line3D);
                        }
                        else
                        {
                            // 2D views use the segment projected from the 3D one.
                            LineSeg tmp = this.HighlightLineSeg;
                            if (HighlightEquation)
                            {
                                // An equation becomes a LineEquation primitive defined by the
                                // segment's two end points.
                                LineEquation eq = new LineEquation(mask, (PointF)tmp[0], (PointF)tmp[1]);
                                eq.DrawOrderHint = Primitive.DrawingOrderHint.RenderOnTop;
                                gp.Primitives.Add(eq);
                            }
                            else
                            {
                                if (this.HighlightLineSeg != null)
                                {
                                    Line line = new Line(mask, (PointF)tmp[0], (PointF)tmp[1]);
                                    line.DrawOrderHint = Primitive.DrawingOrderHint.RenderOnTop;
                                    gp.Primitives.Add(line);
                                }
                            }
                        }
                    }
                }
            }
        }

        #region properties
        public bool HighlightVisible
        {
            get { return highlightVisible; }
            set { highlightVisible = value; }
        }

        /// <summary>
        /// Recomputed from the 3D segment on every read. Returns null when no line has been set.
        /// </summary>
        public LineSeg HighlightLineSeg { get { return highlightLine3D != null ? highlightLine3D.LineSeg2D() : null; } }
        public LineSeg3D HighlightLineSeg3D { get { return highlightLine3D; } set { this.highlightLine3D = value; } }
        public HighlightID HighlightType { get { return highlightType; } set { highlightType = value; } }
        public bool HighlightEquation { get { return highlightEquation; } set { highlightEquation = value; } }
        public Geometry.PolygonN HighlightPolygon { get { return highlightPolygon; } set { highlightPolygon = value; } }
        public ISelectable ReferencedEntity
        {
            get { return referencedEntity; }
        }

        public override string EntityName { get { return "Highlight"; } }

        public override string EntityTypeName { get { return "Highlight"; } }
        #endregion

        /// <summary>
        /// Registers the highlight enum under the general assist family, together with default
        /// styles: solid green, red and blue for the primary, secondary and third highlights, blue
        /// for the snap line, and dashed green and red sharing one 0.3/0.3 pattern. The
        /// constructors that choose a default mask look up these entries.
        /// </summary>
        public override bool RegisterLocalMaskEnums()
        {
            Types.RegisterEntityEnum(FamilyType.EntityGeneralAssist, typeof(HighlightID));
            Types.RegisterDefaultColorStyle(FamilyType.EntityGeneralAssist, HighlightID.HighlightPrimary, Color.Green, Color.Green, null, 3);
            Types.RegisterDefaultColorStyle(FamilyType.EntityGeneralAssist, HighlightID.HighlightSecondary, Color.Red, Color.Red, null, 3);
            Types.RegisterDefaultColorStyle(FamilyType.EntityGeneralAssist, HighlightID.Highlight3, Color.Blue, Color.Blue, null, 3);
            Types.RegisterDefaultColorStyle(FamilyType.EntityGeneralAssist, HighlightID.SnapLine, Color.Blue, Color.Blue, null, 2);
            System.Single[] pattern = new float[] { 0.3f, 0.3f };
            Types.RegisterDefaultColorStyle(FamilyType.EntityGeneralAssist, HighlightID.DashedHighlightPrimary, Color.Green, Color.Green, pattern, 1, 3f);
            Types.RegisterDefaultColorStyle(FamilyType.EntityGeneralAssist, HighlightID.DashedHighlightSecondary, Color.Red, Color.Red, pattern, 1, 3f);
            return true;
        }

        public override LormeNix.Settings.InputMode SupportedInputModes { get { return LormeNix.Settings.InputMode.AllInputModesSupported; } }

        /// <summary>
        /// Removes this highlight from its parent container and passes back the result of that
        /// call.
        /// </summary>
        public Boolean Delete() { return RemoveFromParentContainer(); }
        public Mask HighlightMask { get => highlightMask; }
    }
}
