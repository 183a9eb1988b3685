namespace Daldaren.Entity
{
    using System;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    using Daldaren.Serialization;

    using Daldaren.Geometry;
    using static Plates;
    using Daldaren.ServiceInterfaces;
    using Daldaren.Shared;
    using Daldaren.Interfaces;
    using Daldaren.DesignInterfaces;
    using Daldaren.ExceptionHandling;
    using Daldaren.Diagnostics;
    using Daldaren.EntityCommunication;

    using Daldaren.EntityType.BusinessManagers;
    using Daldaren.EntityType.BusinessEntities;

    using Daldaren.Common.BusinessEntities;
    using Daldaren.Common.BusinessManagers;

    using EntityCollection = Daldaren.ServiceInterfaces.EntityCollection;
    using LormeNix.Settings;

    using Daldaren.Shared.DisplayProperties;

    /// <summary>
    /// OuterPlateRow entity.
    /// This class is inheritted from PlateRow class.
    /// This class contains the line segment of the edge row of the plate and the related edit properties.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{EntityName}")]
    public class OuterPlateRow : PlateRow, IEditableOuterPlates
    {
        /// <summary>
        /// Serialization information is stored until all entities are loaded.
        /// Then the entity can find the related entities.
        /// </summary>
        [NonSerialized]
        private SerializationInfo serializationInfoForFixup;

        #region class variables
        private Plates.HoldBack startHoldback;
        private Plates.HoldBack endHoldback;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the start holdback distance for the outer plate.
        /// When it is called, the holdback object is created and set the propertis to its parents.
        /// </summary>
        public override Plates.HoldBack StartHoldback
        {
            // Created lazily from the parent plate component's start holdback the first time it is
            // read, and a Modify change is raised then. So even a read-only query can mark the
            // entity changed.
            get
            {
                // Null means no holdback is set on this row yet. Once set, this row keeps its own
                // copy and later changes to the parent default no longer reach it.
                if (startHoldback == null)
                {
                    startHoldback = Plates.HoldBack.NewInstance(this.ParentPlateComp.PlateStartHoldback);
                    this.EntityChanged(this, EntityChangeType.UPDATE);
                }

                return startHoldback;
            }

            set
            {
                startHoldback = value;
            }
        }

        /// <summary>
        /// Gets or sets the end holdback distance for the outer plate.
        /// When it is called, the holdback object is created and set the propertis to its parents.
        /// </summary>
        public override Plates.HoldBack EndHoldback
        {
            // Lazily created from the parent's end holdback, like StartHoldback, and a Modify
            // change is raised on first read.
            get
            {
                if (endHoldback == null)
                {
                    endHoldback = Plates.HoldBack.NewInstance(this.ParentPlateComp.PlateEndHoldback);
                    this.EntityChanged(this, EntityChangeType.UPDATE);
                }

                return endHoldback;
            }

            set
            {
                endHoldback = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the start holdback has been modified by the user.
        /// True indicates that the start holdback has been modified by the user.
        /// False indicates that the start holdback has been modified by system calculations.
        /// </summary>
        public bool IsStartUserDefined
        {
            // Reading this may create the start holdback and raise a change notification through
            // the StartHoldback getter.
            get
            {
                return this.StartHoldback.UserDefined;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the end holdback has been modified by the user.
        /// True indicates that the end holdback has been modified by the user.
        /// False indicates that the end holdback has been modified by system calculations.
        /// </summary>
        public bool IsEndUserDefined
        {
            get
            {
                return this.EndHoldback.UserDefined;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the start holdback is defined by connection setting or not.
        /// True indicates that the start holdback is defined by connection setting.
        /// False indicates that the start holdback is NOT defined by connection setting.
        /// </summary>
        public bool IsStartConnectionDefined
        {
            // A holdback that carries a Connection comes from a connection setting rather than
            // from a user or system value.
            get
            {
                return (this.StartHoldback.Connection != null);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the end holdback is defined by connection setting or not.
        /// True indicates that the end holdback is defined by connection setting.
        /// False indicates that the end holdback is NOT defined by connection setting.
        /// </summary>
        public bool IsEndConnectionDefined
        {
            get
            {
                return (this.EndHoldback.Connection != null);
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the OuterPlateRow class.
        /// </summary>
        /// <param name="plateType">
        /// PlateType enumerator
        /// </param>
        public OuterPlateRow(PlateType plateType)
            : base(plateType)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OuterPlateRow"/> class.
        /// </summary>
        /// <param name="rowToCopy">The row to copy.</param>
        public OuterPlateRow(PlateRow rowToCopy)
            : base(rowToCopy)
        {
            // The copy gets new holdback instances built from the source row's holdbacks. Reading
            // them through the properties can create the source's holdbacks first.
            this.StartHoldback = Plates.HoldBack.NewInstance(rowToCopy.StartHoldback);
            this.EndHoldback = Plates.HoldBack.NewInstance(rowToCopy.EndHoldback);
        }
        #endregion

        #region IEntity implementations
        /// <summary>
        /// Copy the OuterPlateRow object to create a new pointer for the another use.
        /// </summary>
        /// <returns>Return the created IEntry object.</returns>
        public override IEntity CreateCopy()
        {
            return new OuterPlateRow(this);
        }
        #endregion

        #region IBelongInWall implementations
        IWall IBelongInWall.ParentWall
        {
            get
            {
                return this.ParentWall;
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Cuts the specified start.
        /// If start is true, it will cut it at the start.
        /// </summary>
        /// <param name="bStart">if set to <c>true</c> [b start].</param>
        /// <param name="x">The x.</param>
        /// <param name="angle">The angle.</param>
        /// <returns></returns>
        public override bool Cut(bool bStart, float x, float angle)
        {
            return base.Cut(bStart, x, angle);
        }

        /// <summary>
        /// Transform of this entity including holdback properties.
        /// </summary>
        /// <param name="transform">Holding the information of the coordinate system.</param>
        /// <returns>Returns always true.</returns>
        public override bool GeometricTransform(ITransform transform)
        {
            // When mirrored, each end's angle is negated. The holdback is shifted by tan(angle)
            // times the outer plate material depth, so the cut keeps the same footprint on the
            // other face. Example: holdback 10, tan 0.25, depth 40 gives start 10 - 10 = 0 and end
            // 10 + 10 = 20.
            if (transform.IsMirrored())
            {
                // The private fields are used, not the properties, so a mirror never creates a
                // holdback or raises a change for a row that has none.
                if (this.startHoldback != null)
                {
                    float holdback = (float)this.startHoldback.Holdback;
                    float depth = this.ParentPlateComp.OuterPlateMaterialDepth;
                    // The start subtracts the tan term and the end adds it, because the two ends
                    // face opposite directions along the wall.
                    holdback -= (float)Math.Tan(this.startHoldback.AngleHoldback) * depth;
                    this.startHoldback = Plates.HoldBack.NewInstance(holdback, -this.startHoldback.AngleHoldback, this.startHoldback.UserDefined);
                }

                if (this.endHoldback != null)
                {
                    float holdback = (float)this.endHoldback.Holdback;
                    float depth = this.ParentPlateComp.OuterPlateMaterialDepth;
                    holdback += (float)Math.Tan(this.endHoldback.AngleHoldback) * depth;
                    this.endHoldback = Plates.HoldBack.NewInstance(holdback, -this.endHoldback.AngleHoldback, this.endHoldback.UserDefined);
                }
            }

            // The holdbacks are adjusted first, from the pre-mirror angles, before the base class
            // transforms the rest of the geometry.
            base.GeometricTransform(transform);
            // This always returns true, whatever the base transform returns.
            return true;
        }
        #endregion

        #region Supported Mode Methods
        /// <summary>
        /// Gets the InputModes this IEntity is allowed to be visible in.
        /// </summary>
        /// <value>The supported input modes.</value>
        public override InputMode SupportedInputModes
        {
            get
            {
                // Add support for plate editor mode
                return base.SupportedInputModes | StructureInputMode.PlateEditor;
            }
        }
        #endregion

        #region Serialize
        /// <summary>
        /// Initializes a new instance of the <see cref="OuterPlateRow"/> class, deserialized out of a <see cref="SerializationInfo"/>.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        private OuterPlateRow(SerializationInfo info, StreamingContext context)
        {
            // The looseMembers collection cannot be attached here because the related entities may
            // not be deserialized yet. The info is kept for OnDeserialization.
            SerializeHelper.DataIn(this, info, context);
            this.serializationInfoForFixup = info;
        }

        /// <summary>
        /// Called when [deserialization].
        /// </summary>
        /// <param name="sender">The sender.</param>
        public void OnDeserialization(object sender)
        {
            // Runs after the whole graph is loaded, so AddEntity can resolve the members. Data
            // saved without looseMembers adds nothing.
            if ((this.serializationInfoForFixup != null) && this.serializationInfoForFixup.Contains("looseMembers"))
            {
                foreach (IEntity entity in (EntityCollection)this.serializationInfoForFixup.GetValue("looseMembers", typeof(EntityCollection)))
                {
                    this.AddEntity(entity);
                }
            }

            // The saved info is released after the fixup, so a second call does nothing.
            this.serializationInfoForFixup = null;
        }
        #endregion
    
        #region Edits
        /// <summary>
        /// Continues the edit.
        /// </summary>
        /// <param name="x1">The x1.</param>
        /// <param name="angle1">The angle1.</param>
        /// <param name="x2">The x2.</param>
        /// <param name="angle2">The angle2.</param>
        private void ContinueEdit(float x1, float angle1, float x2, float angle2)
        {
            // x1 and x2 are the new start and end of the kept range, with angle1 and angle2 as
            // their cut angles.
            float materialDepth = this.ParentPlateComp.OuterPlateMaterialDepth;

            // left holdback
            // (min - max)
            // ____(-)_____[_(m)_]_(+)_______
            float minX = this.WallStart + this.StartHoldback.Holdback;
            // The angled cut means the effective start lies tan(angle) * depth before minX.
            // Example: WallStart 0, holdback 10, tan 0.5, depth 40 gives minX 10 and minXMaxAngle
            // -10.
            float minXMaxAngle = minX - (float)Math.Tan(this.StartHoldback.AngleHoldback) * materialDepth;
            // The start holdback is only ever moved outward here, never pulled in. It becomes user
            // defined, measured from WallStart.
            if (x1 < minX || x1 < minXMaxAngle)
            {
                this.StartHoldback = Plates.HoldBack.NewInstance(x1 - this.WallStart, angle1, true);
            }

            // right holdback
            // (min - max)
            // ____(-)_____[_(m)_]_(+)_______
            float maxX = this.WallEnd - this.EndHoldback.Holdback;
            float maxXMinAngle = maxX - (float)Math.Tan(this.EndHoldback.AngleHoldback) * materialDepth;
            // Mirrors the start test. The end holdback is only replaced when x2 goes past the
            // current end.
            if (x2 > maxX || x2 > maxXMinAngle)
            {
                // End holdbacks are stored as a positive distance back from WallEnd, hence the
                // negation.
                this.EndHoldback = Plates.HoldBack.NewInstance(-(x2 - this.WallEnd), angle2, true);
            }

            // Each split is compared strictly against the open range (x1, x2). An end exactly on
            // x1 or x2 does not count as inside.
            for (int i = 0; i < this.PlateSplits.Count; i++)
            {
                PlateSplit split = this.PlateSplits[i];
                bool containsStart = false;
                bool containsEnd = false;

                if (split.XStart < x2 && split.XStart > x1)
                {
                    containsStart = true;
                }

                if (split.XEnd < x2 && split.XEnd > x1)
                {
                    containsEnd = true;
                }

                // A split lying wholly inside the edit range is removed. The index is stepped back
                // so the item that shifts into this slot is still checked.
                if (containsStart && containsEnd)
                {
                    this.PlateSplits.RemoveAt(i);
                    i--;
                }
                else if (containsStart)
                {
                    // Only the start is inside, so the split is moved to begin at x2 and becomes a
                    // user-defined, permanent split.
                    split.XStart = x2;
                    split.AngleStart = angle2;
                    split.UserDefined = true;
                    split.Temporary = false;
                }
                else if (containsEnd)
                {
                    // Only the end is inside, so the split is cut back to end at x1.
                    split.XEnd = x1;
                    split.AngleEnd = angle1;
                    split.UserDefined = true;
                    split.Temporary = false;
                }
            }
        }

        /// <summary>
        /// This method finds the distances of the closest end, closest split, and
        /// indicator of which split end is closest.
        /// </summary>
        /// <param name="selectionPointX">X component of point the user selected.</param>
        /// <param name="distanceStart">Distance from the start point to the selection point.</param>
        /// <param name="distanceEnd">Distance from the end point to the selection point.</param>
        /// <param name="distanceSplit">Distance from the plate split to the selection point.</param>
        /// <param name="editSplitStart">Look at the start of the plate split.</param>
        /// <param name="closestSplitIndex">The index of the closest plate split to the selection point.</param>
        private void FindEditAttribute(float selectionPointX, out float distanceStart, out float distanceEnd, out float distanceSplit, out bool editSplitStart, out int closestSplitIndex)
        {
            // With no splits, the index stays -1 and distanceSplit stays float.MaxValue, so no
            // split can win a comparison against the ends.
            editSplitStart = true;
            closestSplitIndex = -1;

            // The distances are measured to the holdback-adjusted ends, not to the raw wall ends.
            float start = this.WallStart + this.StartHoldback.Holdback;
            distanceStart = Math.Abs(selectionPointX - start);

            float end = this.WallEnd - this.EndHoldback.Holdback;
            distanceEnd = Math.Abs(selectionPointX - end);

            distanceSplit = float.MaxValue;
            for (int i = 0; i < this.PlateSplits.Count; i++)
            {
                float tmp1 = selectionPointX - this.PlateSplits[i].XStart;
                float tmp2 = selectionPointX - this.PlateSplits[i].XEnd;

                // A split is taken when either of its ends beats the best distance so far. The
                // split end nearest the point decides editSplitStart.
                if (Math.Abs(tmp1) < distanceSplit || Math.Abs(tmp2) < distanceSplit)
                {
                    closestSplitIndex = i;
                    
                    // When both ends give the same offset within this tolerance, the side of the
                    // point decides. A point left of the split (tmp1 < 0) picks its start.
                    if (Math.Abs(tmp1 - tmp2) < 1.4e-43f)
                    {
                        distanceSplit = Math.Abs(tmp1);
                        editSplitStart = tmp1 < 0;
                    }
                    else if (Math.Abs(tmp1) < Math.Abs(tmp2))
                    {
                        editSplitStart = true;
                        distanceSplit = Math.Abs(tmp1);
                    }
                    else
                    {
                        editSplitStart = false;
                        distanceSplit = Math.Abs(tmp2);
                    }
                }
            }
        }

        /// <summary>
        /// Trims by 2d distance.
        /// </summary>
        /// <param name="distance">The distance.</param>
        /// <param name="detail">The detail.</param>
        /// <returns></returns>
        private bool TrimByDistance(float distance, HitTestDetail detail)
        {
            bool result = false;
            // ClosestEnd 0 is the start end, as set by HitTest. Any other value is treated as the
            // end.
            if (detail.ClosestEnd == 0)
            {
                float xLoc = this.StartHoldback.Holdback - distance - this.WallStart;

                if (xLoc < (this.WallEnd - this.EndHoldback.Holdback))
                {
                    // The holdback shrinks by distance, so a positive distance extends the plate
                    // and a negative one trims it.
                    this.StartHoldback = Plates.HoldBack.Modify(this.StartHoldback, this.StartHoldback.Holdback - distance, this.StartHoldback.AngleHoldback, true);
                    result = true;
                }
            }
            else
            {
                // The end side follows the same rule: the end holdback shrinks by distance.
                float xMax = this.EndHoldback.Holdback - distance;
                float xLoc = this.WallEnd - xMax;

                if (xLoc > (this.StartHoldback.Holdback - this.WallStart))
                {
                    this.EndHoldback = Plates.HoldBack.Modify(this.EndHoldback, this.EndHoldback.Holdback - distance, this.EndHoldback.AngleHoldback, true);
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Trims the specified selection point.
        /// </summary>
        /// <param name="xLoc">The selection point.</param>
        /// <param name="angle">The angle.</param>
        /// <param name="detail">The detail.</param>
        /// <returns>Returns true if the specified component is valid.</returns>
        private bool Trim(float xLoc, float angle, HitTestDetail detail)
        {
            bool result = false;
            // xLoc is an absolute position along the wall. The start holdback becomes xLoc -
            // WallStart and is only accepted left of the current end.
            if (detail.ClosestEnd == 0)
            {
                // When the test fails, nothing changes and the result is false.
                if (xLoc < (this.WallEnd - this.EndHoldback.Holdback))
                {
                    this.StartHoldback = Plates.HoldBack.Modify(this.StartHoldback, xLoc - this.WallStart, angle, true);
                    result = true;
                }
            }
            else
            {
                // The end holdback is stored as WallEnd - xLoc, a positive distance back from the
                // wall end.
                if (xLoc > (this.StartHoldback.Holdback - this.WallStart))
                {
                    // Modify keeps the existing holdback object's identity and marks the value
                    // user defined.
                    this.EndHoldback = Plates.HoldBack.Modify(this.EndHoldback, -(xLoc - this.WallEnd), angle, true);
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Counters the edit side of the TOP or BOTTOM plate by dragging the side the specified detail.
        /// Shore2: new command for sides in plan
        /// </summary>
        /// <param name="detail">The closest detail of the mouse cursor.</param>
        /// <param name="distance">The distance for the extension.</param>
        /// <returns>Returns true if it edits the TOP or BOTTOM plate.</returns>
        /// <exceptionsafe>Weak</exceptionsafe>
        public bool ExtendSideByLength(HitTestDetail detail, float distance)
        {
            // close pt has to be closer to end than the other plate edges
            Polygon4 poly = this.PlanPoly;
            // The plan polygon corner nearest the pick tells which end of the chosen side line is
            // moved.
            FPoint closePt = poly[poly.IndexOfClosestPoint(detail.ClosestSelectedPoint)];
            
            FPoint startPt = (FPoint)((IElevationViewCommonWall)this.ParentWall).PlanViewTransformer.Reverse(closePt);
            LineSeg wallPlateLine;

            int sign = 1;
            // The start end uses the NegZ side and the end uses the PosZ side. The sign makes a
            // positive distance extend outward at either end.
            if (detail.ClosestEnd == 0)
            {
                LineSeg posZSeg = this.PlanPoly.GetSideSegment(Polygon4.SideType.Right);
                wallPlateLine = ((IElevationViewCommonWall)this.ParentWall).PlanViewTransformer.Reverse(posZSeg);
            
                sign = -1; // for trim
            }
            else
            {
                LineSeg posZSeg = this.PlanPoly.GetSideSegment(Polygon4.SideType.Left);
                wallPlateLine = ((IElevationViewCommonWall)this.ParentWall).PlanViewTransformer.Reverse(posZSeg);

                sign = 1; // for trim
            }

            // Only the line point that matches the picked corner, within float.Epsilon, is moved.
            // Otherwise the other point is moved.
            if(startPt.Equal(wallPlateLine[0], float.Epsilon))
                wallPlateLine[0] = wallPlateLine[0].Translation(sign * distance, 0);
            else
                wallPlateLine[1] = wallPlateLine[1].Translation(sign * distance, 0);

            // The moved line is applied through TrimToSegment, so the same overlap and angle rules
            // hold as for the other side commands.
            return this.TrimToSegment(wallPlateLine, detail);
        }

        /// <summary>
        /// Counters the edit side of the TOP or BOTTOM plate by dragging the side the specified detail.
        /// Shore2: new command for sides in plan
        /// </summary>
        /// <param name="detail">The closest detail of the mouse cursor.</param>
        /// <param name="detailToExtendTo">The detail to extend to.</param>
        /// <returns>Returns true if it edits the TOP or BOTTOM plate.</returns>
        /// <exceptionsafe>Weak</exceptionsafe>
        public bool ExtendSideToLine(HitTestDetail detail, HitTestDetail detailToExtendTo)
        {
            // closest pt must be closest to an end, it could be on another edge segment
            Polygon4 poly = this.PlanPoly;
            // The corner nearest the pick decides whether the back (PosY) or front (NegY) face is
            // run out to the target line.
            FPoint closePt = poly[poly.IndexOfClosestPoint(detail.ClosestSelectedPoint)];
            
            FPoint planProjPt = (FPoint)((IElevationViewCommonWall)this.ParentWall).PlanViewTransformer.Reverse(closePt);
            LineEq lineToExtendTo = new LineEq(detailToExtendTo.ClosestSelectedSegment);
            LineEq projToLine2Eq = ((IElevationViewCommonWall)this.ParentWall).PlanViewTransformer.Reverse(lineToExtendTo);

            LineSeg posYSeg = this.PlanPoly.GetSideSegment(Polygon4.SideType.Left);
            LineSeg projPosY = ((IElevationViewCommonWall)this.ParentWall).PlanViewTransformer.Reverse(posYSeg); // Toward outside of the wall

            LineEq projPosYEq = null;
            if (projPosY.PointOn(planProjPt))
            {
                projPosYEq = new LineEq(projPosY); // The vector from the back the line
            }
            else
            {
                LineSeg negYSeg = this.PlanPoly.GetSideSegment(Polygon4.SideType.Right);
                projPosYEq = new LineEq(((IElevationViewCommonWall)this.ParentWall).PlanViewTransformer.Reverse(negYSeg)); // The vector from the front to the line
            }

            FPoint overlapPoint;
            // Parallel lines have no intersection, and the edit then returns false with nothing
            // changed.
            if (projPosYEq.Intersect(projToLine2Eq, out overlapPoint))
            {
                LineSeg wallPlateLine;
                if (detail.ClosestEnd == 0)
                {
                    LineSeg negZSeg = this.PlanPoly.GetSideSegment(Polygon4.SideType.Right);
                    wallPlateLine = ((IElevationViewCommonWall)this.ParentWall).PlanViewTransformer.Reverse(negZSeg);
                }
                else
                {
                    LineSeg posZSeg = this.PlanPoly.GetSideSegment(Polygon4.SideType.Left);
                    wallPlateLine = ((IElevationViewCommonWall)this.ParentWall).PlanViewTransformer.Reverse(posZSeg);
                }

                FPoint wallPlateLineStart = wallPlateLine[0];
                // Only the X of the moved end point takes the intersection. Y stays on the plate
                // end line, so the end stays square in plan before TrimToSegment.
                if(planProjPt.Equal(wallPlateLineStart, float.Epsilon))
                    wallPlateLine[0] = new FPoint(overlapPoint.X, wallPlateLine[0].Y);
                else
                    wallPlateLine[1] = new FPoint(overlapPoint.X, wallPlateLine[1].Y);

                return this.TrimToSegment(wallPlateLine, detail);
            }

            return false;
        }

        /// <summary>
        /// Counters the edit side of the TOP or BOTTOM plate by dragging the side the specified detail.
        /// Shore2: new command for sides in plan
        /// </summary>
        /// <param name="segmentToTrimEndTo">The segment to trim end to.</param>
        /// <param name="detail">The closest detail of the mouse cursor.</param>
        /// <returns>Returns true if it edits the TOP or BOTTOM plate.</returns>
        /// <exceptionsafe>Weak</exceptionsafe>
        private bool TrimToSegment(LineSeg segmentToTrimEndTo, HitTestDetail detail)
        {
            // The cut angle is a quarter turn plus the target segment's angle to horizontal. A
            // segment square to the wall, at a quarter turn from horizontal, gives angle PI.
            float angle = (float)(Math.PI / 2.0) + segmentToTrimEndTo.FindAngleToHorizontal();

            // in plan projection must not intersect the BOT and TOP lines
            float endInFromR; //lowest x of top segment
            float endInFromL;  //highest x of bottom line
            // The new end must not pass the opposite end. For the start, the trim line's highest x
            // must stay below the lowest x of the other end line, and the reverse holds for the
            // end.
            if (detail.ClosestEnd == 0)
            {
                endInFromR = Math.Max(segmentToTrimEndTo.StartPoint.X, segmentToTrimEndTo.EndPoint.X);

                LineSeg posZSeg = this.PlanPoly.GetSideSegment(Polygon4.SideType.Left);
                LineSeg projPosZ = ((IElevationViewCommonWall)this.ParentWall).PlanViewTransformer.Reverse(posZSeg);
                endInFromL = Math.Min(projPosZ.StartPoint.X, projPosZ.EndPoint.X);
            }
            else
            {
                LineSeg negZSeg = this.PlanPoly.GetSideSegment(Polygon4.SideType.Right);
                LineSeg projNegZ = ((IElevationViewCommonWall)this.ParentWall).PlanViewTransformer.Reverse(negZSeg);
                endInFromR = Math.Max(projNegZ.StartPoint.X, projNegZ.EndPoint.X);

                endInFromL = Math.Min(segmentToTrimEndTo.StartPoint.X, segmentToTrimEndTo.EndPoint.X);
            }

            LineSeg posYSeg = this.PlanPoly.GetSideSegment(Polygon4.SideType.Left); // Toward outside of the wall
            LineEq posYSideEq = new LineEq(((IElevationViewCommonWall)this.ParentWall).PlanViewTransformer.Reverse(posYSeg));

            LineEq posYToExtendEq = new LineEq(segmentToTrimEndTo);

            FPoint intersectPt;
            // All three checks must pass in order: no overlap, an intersection with the back face
            // line, then a valid Trim. Trim only runs when the first two succeed.
            return ((endInFromR < endInFromL) && posYSideEq.Intersect(posYToExtendEq, out intersectPt) && this.Trim(intersectPt.X, angle, detail));
        }

        /// <summary>
        /// Squares the cut long. Cut from the side of the ClosestDetail.
        /// Shore2: new command for sides in plan
        /// </summary>
        /// <param name="detail">The closest detail of the mouse cursor.</param>
        /// <returns>Returns true if it edits the TOP or BOTTOM plate.</returns>
        /// <exceptionsafe>Weak</exceptionsafe>
        public bool SquareCutLong(HitTestDetail detail)
        {
            LineSeg negZSeg = this.PlanPoly.GetSideSegment(Polygon4.SideType.Right);
            LineSeg projNegZ = ((IElevationViewCommonWall)this.ParentWall).PlanViewTransformer.Reverse(negZSeg);
            LineSeg posZSeg = this.PlanPoly.GetSideSegment(Polygon4.SideType.Left);
            LineSeg projPosZ = ((IElevationViewCommonWall)this.ParentWall).PlanViewTransformer.Reverse(posZSeg);

            float endInFromR; //lowest x of top segment
            // Long square cut: the start goes to the lowest x of its end line and the end to the
            // highest x, so the square end takes in the whole angled cut.
            if (detail.ClosestEnd == 0)
            {
                endInFromR = Math.Min(projNegZ.StartPoint.X, projNegZ.EndPoint.X);
            }
            else
            {
                endInFromR = Math.Max(projPosZ.StartPoint.X, projPosZ.EndPoint.X);
            }

            return this.Trim(endInFromR, 0, detail); // angle zero
        }

        /// <summary>
        /// Shorts the square cut. Cut by the closest wall box studs.
        /// Shore2: new command for sides in plan
        /// </summary>
        /// <param name="detail">The closest detail of the mouse cursor.</param>
        /// <returns>Returns true if it edits the TOP or BOTTOM plate.</returns>
        /// <exceptionsafe>Weak</exceptionsafe>
        public bool SquareCutShort(HitTestDetail detail)
        {
            LineSeg negZSeg = this.PlanPoly.GetSideSegment(Polygon4.SideType.Right);
            LineSeg projNegZ = ((IElevationViewCommonWall)this.ParentWall).PlanViewTransformer.Reverse(negZSeg);
            LineSeg posZSeg = this.PlanPoly.GetSideSegment(Polygon4.SideType.Left);
            LineSeg projPosZ = ((IElevationViewCommonWall)this.ParentWall).PlanViewTransformer.Reverse(posZSeg);

            float endInFromR; //lowest x of top segment
            // Short square cut: the inner-most x of each end line is used, so the square end falls
            // within the angled cut.
            if (detail.ClosestEnd == 0)
            {
                endInFromR = Math.Max(projNegZ.StartPoint.X, projNegZ.EndPoint.X);
            }
            else
            {
                endInFromR = Math.Min(projPosZ.StartPoint.X, projPosZ.EndPoint.X);
            }

            return this.Trim(endInFromR, 0, detail); // angle zero
        }

        /// <summary>
        /// Extends to stud center method
        /// It extends the short TOP or BOTTOM plate to other square cut TOP or BOTTOM plate.
        /// </summary>
        /// <param name="detail">
        /// HitTestDetail object.
        /// This identifies which edge of the TOP plate is closest to the mouse cursor.
        /// </param>
        /// <param name="extendToMember">Extend to member.</param>
        /// <returns>
        /// Returns true if there is change.
        /// </returns>
        public bool ExtendToStudCenter(HitTestDetail detail, IWoodWallMember extendToMember)
        {
            // The plate end is trimmed to the middle of the member's region extent. Example: x1
            // 100 and x2 138 give 119.
            float x1 = extendToMember.Regions.StartMostX /* square cut stud regions start */;
            float x2 = extendToMember.Regions.EndMostX /* square cut stud regions end */;

            float xLoc = ((x1 + x2) / 2.0f);
            return this.Trim(xLoc, 0, detail); // angle zero
        }

        /// <summary>
        /// Deletes the VTP gap nearest to the selection point.
        /// </summary>
        /// <param name="detail">Holds the information of the selection point.</param>
        /// <returns>Returns true if the gap deletion is successful.</returns>
        /// <exceptionsafe>Weak</exceptionsafe>
        public bool DeleteVTPGap(HitTestDetail detail)
        {
            FPoint autoSelectPoint = (FPoint)((IElevationViewCommonWall)this.ParentWall).PlanViewTransformer.Reverse(detail.ClosestSelectedPoint);
            float distanceStart = 0.0f;
            float distanceEnd = 0.0f;
            float distanceSplit = 0.0f;
            bool editSplitStart = false;
            int closestSplitIndex = -1;

            // Find the closest item
            this.FindEditAttribute(autoSelectPoint.X, out distanceStart, out distanceEnd, out distanceSplit, out editSplitStart, out closestSplitIndex);

            // We must not have the start or end selected and the selection point must be on a split
            if ((distanceSplit < distanceStart) && (distanceSplit < distanceEnd) && (closestSplitIndex >= 0))
            {
                this.PlateSplits.RemoveAt(closestSplitIndex);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Inserts the gap with 2 points.
        /// Used in the point selection dialog.
        /// </summary>
        /// <param name="ptsArray">The points input.</param>
        /// <param name="fGapTolerance">The gap tolerance.</param>
        /// <returns>
        /// Returns true if gap is added.
        /// </returns>
        public bool InsertGap2Pts(FPointArray ptsArray, float fGapTolerance)
        {
            // Here, all points are planview.  Need to convert them back to elevation
            FPoint gapPointPlanView0 = ptsArray[0];
            // Only the first two points are used. Both are taken back from plan to elevation
            // coordinates before their X values are read.
            FPoint gapPointPlanView1 = ptsArray[1];
            FPoint etmpPt00 = (FPoint)((IElevationViewCommonWall)this.ParentWall).PlanViewTransformer.Reverse(gapPointPlanView0);
            FPoint etmpPt1 = (FPoint)((IElevationViewCommonWall)this.ParentWall).PlanViewTransformer.Reverse(gapPointPlanView1);

            // The points may come in either order. The lower X becomes the split start, and the
            // tolerance widens both sides. Example: 50 and 30 with tolerance 2 give 28 to 52.
            if (etmpPt00.X < etmpPt1.X)
            {
                this.PlateSplits.Add(new PlateSplit(etmpPt00.X - fGapTolerance, etmpPt1.X + fGapTolerance, true, false));
            }
            else
            {
                this.PlateSplits.Add(new PlateSplit(etmpPt1.X - fGapTolerance, etmpPt00.X + fGapTolerance, true, false));
            }

            return true;
        }

        /// <summary>
        /// Inserts the gap with centre point and gap width.
        /// Used in the point selection dialog.
        /// </summary>
        /// <param name="centerPt">The center pt.</param>
        /// <param name="gapWidth">Width of the gap.</param>
        /// <param name="fGapTolerance">The gap tolerance.</param>
        /// <returns>
        /// Returns true if gap is added.
        /// </returns>
        public bool InsertGapCenterPt(FPoint centerPt, float gapWidth, float fGapTolerance)
        {
            FPoint gapPointPlanView = centerPt;
            var gapPoint = (FPoint)((IElevationViewCommonWall)this.ParentWall).PlanViewTransformer.Reverse(gapPointPlanView);
            var halfOfWidth = gapWidth / 2;
            halfOfWidth += fGapTolerance;

            // Half the width plus the tolerance is applied on each side. Example: center 100,
            // width 38, tolerance 1 gives 80 to 120.
            this.PlateSplits.Add(new PlateSplit(gapPoint.X - halfOfWidth, gapPoint.X + halfOfWidth, true, false));

            return true;
        }
        #endregion

        #region IModify Implementations
        /// <summary>
        /// Extends the by length.
        /// </summary>
        /// <param name="detail">The detail.</param>
        /// <param name="distance">The distance.</param>
        /// <returns></returns>
        bool ILinearModify.ExtendByLength(HitTestDetail detail, float distance)
        {
            // ExtendByLength maps to TrimByDistance, so a positive distance lengthens the plate at
            // the picked end.
            return this.TrimByDistance(distance, detail);
        }

        /// <summary>
        /// Extends to line.
        /// </summary>
        /// <param name="detail">The detail.</param>
        /// <param name="detailToExtendTo">The detail to extend to.</param>
        /// <returns></returns>
        bool ILinearModify.ExtendToLine(HitTestDetail detail, HitTestDetail detailToExtendTo)
        {
            bool bResult = false;

            LineEq lineToExtendTo = new LineEq(detailToExtendTo.ClosestSelectedSegment);
            LineEq planEq = ((IElevationViewCommonWall)this.ParentWall).PlanViewTransformer.Reverse(lineToExtendTo);

            FPoint autoSelectPoint = detail.ClosestSelectedPoint;
            FPoint etmpPt = (FPoint)((IElevationViewCommonWall)this.ParentWall).PlanViewTransformer.Reverse(autoSelectPoint);

            // The target line is intersected with the wall's RightLine in elevation, and the cut
            // takes the target line's angle.
            LineEq planToExtendTo = this.ParentWall.RightLine;
            LineEq planEqWall = ((IElevationViewCommonWall)this.ParentWall).PlanViewTransformer.Reverse(planToExtendTo);

            FPoint pt;
            if (planEq.Intersect(planEqWall, out pt))
            {
                float angle = (float)(Math.PI / 2.0) + planEq.FindAngleToHorizontal();
                bResult = this.Trim(pt.X, angle, detail);
            }

            return bResult;
        }

        /// <summary>
        /// Extends to two lines.
        /// </summary>
        /// <param name="detail">The detail.</param>
        /// <param name="detailToExtendTo1">The detail to extend to1.</param>
        /// <param name="detailToExtendTo2">The detail to extend to2.</param>
        /// <returns></returns>
        bool ILinearModify.ExtendToTwoLines(HitTestDetail detail, HitTestDetail detailToExtendTo1, HitTestDetail detailToExtendTo2)
        {
            // The remaining ILinearModify and IModify members do nothing and return false or null,
            // so callers see these edits as not done.
            return false;
        }

        /// <summary>
        /// Flips the secondary edge.
        /// </summary>
        /// <returns></returns>
        bool ILinearModify.FlipSecondaryEdge()
        {
            return false;
        }

        /// <summary>
        /// Gets the side lines.
        /// </summary>
        /// <param name="side1">The side1.</param>
        /// <param name="side2">The side2.</param>
        /// <returns></returns>
        bool ILinearModify.GetSideLines(out LineEq side1, out LineEq side2)
        {
            side1 = new LineEq();
            side2 = new LineEq();
            return false;
        }

        /// <summary>
        /// Moves the point.
        /// </summary>
        /// <param name="detail">The detail.</param>
        /// <param name="transform">The transform.</param>
        /// <returns></returns>
        bool ILinearModify.MovePoint(HitTestDetail detail, ITransform transform)
        {
            return false;
        }

        /// <summary>
        /// Splits the specified detail.
        /// </summary>
        /// <param name="detail">The detail.</param>
        /// <param name="distance">The distance.</param>
        /// <returns></returns>
        bool ILinearModify.Split(HitTestDetail detail, float distance)
        {
            return false;
        }

        /// <summary>
        /// Splits the equally.
        /// </summary>
        /// <param name="numSegs">The num segs.</param>
        /// <returns></returns>
        bool ILinearModify.SplitEqually(int numSegs)
        {
            return false;
        }

        /// <summary>
        /// Switches the edges.
        /// </summary>
        /// <returns></returns>
        bool ILinearModify.SwitchEdges()
        {
            return false;
        }

        /// <summary>
        /// Gets the linear segment.
        /// </summary>
        /// <value>The linear segment.</value>
        LineSeg ILinearModify.LinearSegment
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// IModify.Copy.
        /// </summary>
        /// <returns>Returns the IModify object.</returns>
        IModify IModify.Copy()
        {
            return null;
        }

        /// <summary> 
        /// IModify.Cut 
        /// </summary>
        /// <returns>Returns Always false.</returns>
        bool IModify.Cut()
        {
            return false;
        }

        /// <summary> 
        /// IModify.Elevate 
        /// </summary>
        /// <param name="distance">The distance for elevation.</param>
        /// <returns>Returns always false.</returns>
        bool IModify.Elevate(float distance)
        {
            return false;
        }

        /// <summary>
        /// LevelModification interface
        /// </summary>
        /// <param name="level">The level this entity will be assigned to.</param>
        /// <returns> 
        /// Returns true if the transform was successfull, false otherwise.
        /// This function apparently does nothing.
        /// </returns>
        bool IModify.AssignToLevel(BribeLio level)
        {
            return false;
        }

        /// <summary> 
        /// IModify.GeometricTransform ; 
        /// </summary>
        /// <param name="transform">
        /// Current transform.
        /// </param> 
        /// <returns>
        /// Returns true if the transform was successfull, false otherwise.
        /// </returns> 
        bool IModify.GeometricTransform(ITransform transform)
        {
            return false;
        }
        #endregion

        #region ISelectable interface for edit mode

        /// <summary>
        /// Gets the hit test constraint type.
        /// </summary>
        /// <value>The hit test constraint.</value>
        public HitTestConstraintType HitTestConstraint
        {
            get { return HitTestConstraintType.LineSelect; }
        }

        /// <summary>
        /// ISelectableEnd.EndPoint() method.
        /// This returns the ending point of the outer plate.
        /// </summary>
        /// <param name="detail">The HitTestDetail object.</param>
        /// <returns>
        /// Returns the point of the plate plan polygon closest to the mouse cursor.
        /// It returns null if not InPlateEditorMode.
        /// </returns>
        FPoint ISelectableEnd.EndPoint(HitTestDetail detail)
        {
            FPoint endPoint = null;

            if (this.InPlateEditorMode)
            {
                Polygon4 poly = this.PlanPoly;
                endPoint = poly[poly.IndexOfClosestPoint(detail.ClosestSelectedPoint)];
            }

            return endPoint;
        }

        /// <summary>
        /// Determines if the specified point is on a selectable part of this line.
        /// </summary>
        /// <param name="detail">The hittest information.</param>
        /// <returns>
        /// Returns the distance that the selection point is away from the outer plate.
        /// </returns>
        /// <exceptionsafe>Weak</exceptionsafe>
        public float HitTest(ref HitTestDetail detail)
        {
            float closestDistance = detail.ClosestDistance;
            float distanceSq = float.MaxValue;
            // Outside the plate editor, this returns float.MaxValue and leaves detail unchanged,
            // so the row is never picked.
            if (this.InPlateEditorMode)
            {
                distanceSq = this.HitTestLastDrawnPrimitiveBuffer(ref detail);
                // ClosestEnd is only written when this row beats the current best distance in
                // detail. Otherwise an earlier hit's result is kept.
                if (distanceSq < closestDistance)
                {
                    Polygon4 poly = this.PlanPoly;
                    FPoint selectionPoint = detail.RequestedSelectionPoint;

                    // Find the closest end
                    LineSeg negZSeg = poly.GetSideSegment(Polygon4.SideType.Right);
                    LineSeg posZSeg = poly.GetSideSegment(Polygon4.SideType.Left);
                    // Whichever end side is nearer to the pick sets ClosestEnd, which every trim
                    // and extend edit then reads. Equal distances choose the end (1).
                    if (negZSeg.DistanceSq(selectionPoint) < posZSeg.DistanceSq(selectionPoint))
                    {
                        detail.ClosestEnd = 0;
                    }
                    else
                    {
                        detail.ClosestEnd = (HitTestDetail.End)1;
                    }
                }
            }

            return distanceSq;
        }

        /// <summary>
        /// Gets the LineSegment3D of the wood wall vertical tail plate.
        /// </summary>
        /// <param name="entitySegment">Specifies which segment to return.</param>
        /// <returns>
        /// The OuterPlateRow dosn't have LineSegment. It returns an empty LineSegment3D object.
        /// </returns>
        public LineSeg3D LineSegment(EntitySegment entitySegment)
        {
            return new LineSeg3D();
        }

        /// <summary>
        /// Determines whether this entity is selected by a linear hittest.  Fills in the specified detail object with results.
        /// </summary>
        /// <param name="detail">The in/out informtion about the hittest.</param>
        /// <param name="lineSegment">The line to hittest against.</param>
        /// <returns>
        /// True if the entity is selected by this hittest, false otherwise.
        /// </returns>
        public bool HitTestLine(ref HitTestDetail detail, LineSeg lineSegment)
        {
            bool result = false;

            if (this.InPlateEditorMode)
            {
                if (this.LineTestLastDrawnPrimitiveBuffer(ref detail, lineSegment))
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Determines whether this entity is selected by a rectangular hittest.  Fills in the specified detail object with results.
        /// </summary>
        /// <param name="detail">The in/out informtion about the hittest.</param>
        /// <param name="rectangle">The rectangle to hittest against.</param>
        /// <param name="onlyInside">True to indicate that the entity must be completely enclosed in the rectangle for a hit.</param>
        /// <returns>
        /// True if the entity is selected by this hittest, false otherwise.
        /// </returns>
        public bool HitTestRectangle(ref HitTestDetail detail, FRect rectangle, bool onlyInside)
        {
            bool result = false;
            // The rectangle is only tested in the plate editor, because of the short-circuit.
            if (this.InPlateEditorMode && this.RectangleHitTestLastDrawn(ref detail, rectangle, onlyInside))
            {
                result = true;
            }

            return result;
        }
        #endregion

        #region Interface methods
        /// <summary>
        /// Valid view for selection.
        /// </summary>
        /// <param name="view">The view to test for validity.</param>
        /// <returns>Returns true if the view is a valid elevation view.</returns>
        public override bool ValidViewForSelection(ViewType view)
        {
            // Selection is allowed only in elevation view, though the side commands work on
            // plan-view geometry.
            return (view == ViewType.ElevationView);
        }
        #endregion
    }
}
