namespace Daldaren.Entity
{
    using Geometry;
    using LormeNix.Geometry.Utilities;
    using LormeNix.Persistence.Utilities;
    using LormeNix.Pieces;
    using LormeNix.Pieces.Interfaces;
    using LormeNix.Settings;
    using Daldaren.Engineering;
    using Daldaren.Interfaces;
    using Daldaren.LocalizedStrings;
    using Daldaren.ServiceInterfaces;
    using Daldaren.Shared;
    using Daldaren.Shared.DrawingPrimitives;
    using static Daldaren.ServiceInterfaces.Types;
    using static Daldaren.Shared.DrawingPrimitives.PrimitiveBuffer;
    using static Daldaren.LocalizedStrings.Strings;

    /** <summary>
        Top-level container for TrussDesignDadoCut.
    </summary> `**/
    public class TrussDesignDadoCut : EntityBase, ISpecializedUndoRedoMementoSkip, IDraw, ISelectable, ISimpleModify, ISupportedModes, IEntityID
    {
        #region Constructors

        /** <summary>
            Constructs a new instance of the <see cref="TrussDesignDadoCut"/> class.
        </summary> `**/
        public TrussDesignDadoCut(TrussDesignMember member, IDadoCut internalDadoCut)
        {
            this.member = member;
            this._internalDadoCut = internalDadoCut;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the display rectangle of this dado cut, relative to the start of the
        /// underlying member on the left, and the width of the member on the top.
        /// </summary>
        public PolygonN DisplayPolygon
        {
            get
            {
                // The truss is reached through the member rather than through FindParent, so this
                // getter needs the member to be set.
                ITrussProfile parentTruss = this.member.ParentTrussProfile;
                // The internal polygon is relative to the member. Adding the messy offset and the
                // cap origin offset moves it into structure coordinates.
                FPoint messyAndHeelOffset = parentTruss.MessyOffset + parentTruss.CapOriginOffset;

                // Exactly four corners are read, so the internal polygon must have at least four
                // points. The corner order decides which pairs DrawElevation uses as the top and
                // bottom edges.
                FPoint[] points = new FPoint[]
                {
                    ElevationTransformUtility.ToStructurePoint(
                        _internalDadoCut.Polygon[0],
                        FPoint.NewInstance,
                        messyAndHeelOffset),
                    ElevationTransformUtility.ToStructurePoint(
                        _internalDadoCut.Polygon[1],
                        FPoint.NewInstance,
                        messyAndHeelOffset),
                    ElevationTransformUtility.ToStructurePoint(
                        _internalDadoCut.Polygon[2],
                        FPoint.NewInstance,
                        messyAndHeelOffset),
                    ElevationTransformUtility.ToStructurePoint(
                        _internalDadoCut.Polygon[3],
                        FPoint.NewInstance,
                        messyAndHeelOffset),
                };

                return new PolygonN(points);
            }
        }

        public IDadoCut InternalDadoCut
        {
            get { return _internalDadoCut; }
            set { _internalDadoCut = value; }
        }

        /// <summary>
        /// Gets the parent truss
        /// </summary>
        public ITrussProfile ParentTruss
        {
            get
            {
                return FindParent<ITrussProfile>();
            }
        }

        /// <summary>
        /// Public accessor for the member
        /// </summary>
        public TrussDesignMember Member
        {
            get
            {
                return this.member;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Gets the name of the uniquely identified entity.
        /// </summary>
        public override string EntityName
        {
            get { return Text(Strings.ID.DADO_CUT_NAME); }
        }

        /// <summary>
        /// Gets the name of the type of the uniquely identified entity.
        /// </summary>
        public override string EntityTypeName
        {
            get { return string.Format("{0} {1}", Text(Strings.ID.Truss), Text(Strings.ID.DADO_CUT)); }
        }

        public override bool RegisterLocalMaskEnums() { return false; }

        /// <summary>
        /// Fills in the entityInfo parameter.
        /// </summary>
        /// <param name="entityInfo">The entity info.</param>
        public override void UpdateEntityInfo(EntityInfo entityInfo)
        {
            entityInfo.Name = EntityName;
            entityInfo.Properties = string.Empty;
            entityInfo.ShortInfo = string.Empty;
        }

        /// <summary>
        /// Gets a DrawingBuffer representation of the element [ALWAYS reflects a zero-based origin]
        /// </summary>
        /// <param name="viewType"></param>
        /// <returns>Constructed from this element's viewFormat.</returns>
        public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            DrawingBuffer dbuff = new DrawingBuffer();

            // ViewsNotValidForDrawing excludes every view except elevation. So in any other view
            // an empty buffer is returned, which the hit tests then have nothing to test against.
            if ((ViewsNotValidForDrawing & viewType) == ViewType.NONE)
            {
                if (viewType == ViewType.Elevation)
                {
                    GroupPrimitive gp = new GroupPrimitive(ID);
                    DrawElevation(gp);

                    // Set the mask of the group given its owned primitives
                    gp.SetMaskFromPrimitives();
                    dbuff.Add(gp);
                }
            }

            // NOTE: Leaving the group collection for ease in hit testing...
            return dbuff;
        }

        protected void DrawElevation(GroupPrimitive gp)
        {
            // Cuts on a missing member, or on one not in the job, add nothing to the group.
            if (member != null && member.ContainedInJob)
            {
                PolygonN polygon = DisplayPolygon;

                // Draw the lines to represent the dado cut
                Mask detail = Types.MaskDetail(FamilyType.TrussElevation, (int)TrussElevationLineIdExt2.DadoCuts);
                PolyLine pl = new PolyLine(detail, polygon);
                pl.ColorMask = detail;
                pl.FillMask = detail;
                pl.OverrideAutomaticColorSwitch = true;
                pl.DrawOrderHint = Primitive.DrawingOrderHint.WoodAndMetalMembers;
                pl.SnapTypes = Primitive.SnapType.SelfPoints;

                Mask detail2 = Types.MaskDetail(FamilyType.TrussElevation, (int)TrussElevationLineIdExt2.DadoCutOutSideEdge);
                // If the placement matches neither branch below (for example, Top on a vertical
                // member), both points stay default-valued. A degenerate edge line is still added.
                FPoint[] points = new FPoint[2];
                // The end of the dado cut closest to the tail or bottom chord end extents, which ever is closest toward cap origin
                bool isMemberVertical = Angles.IsAngleVertical(member.Member.Angle);

                // The specified edge placement requires that
                // a line is drawn on the top/right side of the dado cut.
                DadoCutEdgePlacement cutEdgePlacement = _internalDadoCut.CutEdgePlacement;
                if ((cutEdgePlacement == DadoCutEdgePlacement.Top && !isMemberVertical)
                    || (cutEdgePlacement == DadoCutEdgePlacement.Right && isMemberVertical)) // Draws on the right side of the dado cut (top of its internal rectangle);
                {
                    // Corners 1 and 2 form the top edge of the internal rectangle. On a vertical
                    // member this edge appears on the right.
                    points[0] = polygon.Points[1];
                    points[1] = polygon.Points[2];
                }
                // The specified edge placement requires that
                // a line is drawn on the bottom/left side of the dado cut.
                else if ((cutEdgePlacement == DadoCutEdgePlacement.Bottom && !isMemberVertical)
                    || (cutEdgePlacement == DadoCutEdgePlacement.Left && isMemberVertical)) // Draws on the left side of the dado cut (bottom of its internal rectangle);
                {
                    // Corners 0 and 3 form the bottom edge of the internal rectangle. On a
                    // vertical member this edge appears on the left.
                    points[0] = polygon.Points[0];
                    points[1] = polygon.Points[3];
                }

                PolyLine ln = new PolyLine(detail2, points, false);
                ln.ColorMask = detail2;
                ln.FillMask = detail2;
                ln.OverrideAutomaticColorSwitch = true;
                ln.DrawOrderHint = Primitive.DrawingOrderHint.WoodAndMetalMembers;
                ln.SnapTypes = Primitive.SnapType.SelfPoints;

                // The outline is added before the edge line, so both share the group's mask and
                // draw order.
                gp.Primitives.Add(pl);
                gp.Primitives.Add(ln);

                // Make sure entities above the web in the elevation view draw last in the elevation view...
                gp.DrawOrderHint = Primitive.DrawingOrderHint.WoodAndMetalMembers;
            }
        }

        /// <summary>
        /// Gets a bit mask indicating the views this entity does not support drawing within.
        /// </summary>
        public override ViewType ViewsNotValidForDrawing
        {
            // All bits are set except ELEVATION, so elevation is the only view in which this cut
            // is drawn.
            get { return ~ViewType.Elevation; }
        }

        /// <summary>
        /// Gets a bit mask indicating which hittest constraints, if any, are necessary to select this entity.
        /// </summary>
        HitTestConstraintType ISelectable.HitTestConstraint
        {
            get { return HitTestConstraintType.Insert; }
        }

        /// <summary>
        /// Test the hit location against a specific item
        /// </summary>
        /// <param name="detail">Container for the hit test data</param>
        /// <returns>The distance to the detail.Location, NaN if false</returns>
        float ISelectable.HitTest(ref HitTestDetail detail)
        {
            // When the view is not elevation, float.MaxValue is returned, so the cut never wins a
            // nearest-hit comparison there.
            float distance = float.MaxValue;
            if (detail.ViewType == ViewType.Elevation)
            {
                // Hit testing relies on the last drawn primitive buffer. A cut that has not been
                // drawn in elevation has nothing to hit.
                distance = base.HitTestLastDrawnPrimitiveBuffer(ref detail);
            }

            return distance;
        }

        /// <summary>
        /// Test the hit location against a specific item
        /// </summary>
        /// <param name="detail">Container for the hit test data</param>
        /// <param name="lineSegment">Line to compare the entity to</param>
        /// <returns></returns>
        bool ISelectable.HitTestLine(ref HitTestDetail detail, LineSeg lineSegment)
        {
            bool bRet = false;

            if (detail.ViewType == ViewType.Elevation)
            {
                bRet = base.LineTestLastDrawnPrimitiveBuffer(ref detail, lineSegment);
            }

            return bRet;
        }

        /// <summary>
        /// Test the hit location against a specific item
        /// </summary>
        /// <param name="detail">Container for the hit test data</param>
        /// <param name="onlyInside">if set to <c>true</c> inside all shapes.</param>
        /// <returns></returns>
        bool ISelectable.HitTestRectangle(ref HitTestDetail detail, FRect rectangle, bool onlyInside)
        {
            if (detail.ViewType == ViewType.Elevation)
            {
                if (base.RectangleHitTestLastDrawn(ref detail, rectangle, onlyInside))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// For this Dado cut -- not deletable
        /// </summary>
        bool ISimpleModify.Delete()
        {
            // Returning false refuses deletion through the simple-modify path.
            return false;
        }

        /// <summary>
        /// Shallow copies just this and other memberwise cloned objects. No deep copying.
        /// </summary>
        /// <returns>The shallow copied entity.</returns>
        public TrussDesignDadoCut ShallowCopy(IEntityParent parent)
        {
            // MemberwiseClone shares the internal dado cut with the original. Only the member is
            // re-copied under the new parent.
            TrussDesignDadoCut copy = (TrussDesignDadoCut)this.MemberwiseClone();
            copy.Parent = parent;
            copy.member = (TrussDesignMember)this.Member.ShallowCopy(parent);

            return copy;
        }

        #endregion Methods
        private IDadoCut _internalDadoCut;
        private TrussDesignMember member;
    }
}
