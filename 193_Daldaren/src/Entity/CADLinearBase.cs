using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.BillOfMaterials.Elements;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.ElementLibrary;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Security;
using Daldaren.Estimation;
using LormeNix.Settings;
using Daldaren.Interfaces;
using Daldaren.Entity;

namespace Entity
{
    /// <summary>
    /// Base class for all linear elements.
    /// </summary>
    [Serializable()]
    internal abstract class CADLinearBase
        : EntityBase, ICADLinear, IExposeAdditionalProducts
        , ILinearModify, IExtend, ITrim, IFillet, IOffset, ILormeNixManaged, IEstimateCadLinear
    {
        protected CADLinearBase(ViewType viewType, Properties.CADBaseProperties properties)
        {
            ViewTypeCreatedIn = viewType;
            _properties = properties;
            entities = new EntityCollection();
        }

        public CADLinearBase(CADLinearBase cadLinear) : base(cadLinear)
        {
            ViewTypeCreatedIn = cadLinear.ViewTypeCreatedIn;
            _properties = cadLinear.Properties.Copy();

            // Only children that implement IModify are copied. Any other children are left out of
            // the copy rather than shared with the original.
            this.entities = new EntityCollection();
            foreach (IEntity entity in cadLinear.Entities)
            {
                IModify modifiableEntity = entity as IModify;
                if (modifiableEntity != null)
                    this.entities.Add((IEntity)modifiableEntity.Copy());
            }

            // A new collection is built here so the copy does not share its product list with the
            // source. The AdditionalProducts setter does the same for assigned values.
            additionalProducts = ProductSpecificationCollection.New(cadLinear.AdditionalProducts);
        }

        public abstract LineSeg Segment
        { get; set; }
        protected abstract LineSeg3D Segment3D { get; set; }

        protected abstract float Length { get; }

        protected Properties.CADBaseProperties Properties
        {
            get { return _properties; }
            set { _properties = value; }
        }

        protected abstract void UpdateLength(float newLength, HitTestDetail.End endToUpdate);

        protected abstract void ExtendByLengthHelper(float distance, int index);

        /// <summary>
        /// Creates a new linear from a processing detail and a new LineSeg. This linear have the same properties as the original.
        /// </summary>
        /// <param name="detail">Must be a valid line detail.</param>
        /// <param name="newSegment">Represents the new line of the line being created.</param>
        /// <returns></returns>
        protected abstract HitTestDetail CreateNewLinear(HitTestDetail detail, LineSeg newSegment);


        protected void MovePointHelper(FPoint tempPoint, int index)
        {
            // Segment is read into a local, changed and then assigned back as a whole, so the
            // derived class's setter runs and can update its own geometry. Changing an indexer on
            // the returned value alone might never reach the entity.
            LineSeg tempLineSeg = this.Segment;
            tempLineSeg[index] = tempPoint;
            this.Segment = tempLineSeg;
        }

        public abstract string SelectedHelpTopicName();

        public abstract DragDropMovePointArgs GetDragDropPointInformation(UserInput info);

        public abstract float HitTest(ref HitTestDetail detail);

        public abstract bool UpdatePoint(int pointIndex, Point3D alteredPoint);

        public abstract LocationLabel DefaultLabelLocation { get; }

        public abstract Mask SwitchMask { get; set; }

        public abstract ColorLineStyle ColorLineStyle { get; set; }

        public abstract void UpdateProperties(ElementLibraryProperties props);

        #region DisplayProperties

        public abstract Daldaren.Shared.DisplayProperties.ICadDisplayProperties GetDisplayProperties();

        /// <summary>
        /// Sets display properties on the linear being provided.  Will return false if the display properties being provided
        /// are not appropriate to be applied to the entity.  If the display properties provided contains a length different 
        /// than the one currently active on the entity, the entity will be scaled to the size provided.  This will extend the 
        /// linear anchoring the anchoring detail.  If the anchoring detail cannot be scaled to the proper length, then
        /// the linear will be made smaller to meet the minimum length requirements defined by rule.
        /// Any other properties defined on <paramref name="displayProperties"/> are also updated.
        /// </summary>
        /// <param name="displayProperties">New properties to be displayed and assigned to the current entity.</param>
        /// <returns>If the entity was able to be updated with the new display properties returns true.</returns>
        public bool SetDisplayProperties(ICadDisplayProperties displayProperties)
        {
            var cadProps = displayProperties as Properties.DisplayCADLinearBaseProperties;
            if (cadProps == null)
            {
                return false;
            }
            //update properties
            this._properties = cadProps.ContainedBaseProperties;
            this.AdditionalProducts = cadProps.AdditionalProducts;
            //update length
            if (cadProps.Length.IsNotEqual(Length, Daldaren.Shared.Units.ToleranceDistance))
            {
                // A length change can only be applied to a selected entity, because the selection
                // detail says which end stays anchored. If this entity is not in the job's
                // selection, the new length is silently ignored while the other properties still
                // change.
                HitTestDetail detail = ContainingJob.SelectedItems.Find(this);
                if (detail != null)
                {
                    UpdateLength(cadProps.Length, detail.ClosestEnd);
                }
            }
            //update ElevationMode if different
            if (cadProps.ElevationModeUpdated || cadProps.BaseZElevationUpdated)
            {
                if (ContainingLevel != null)
                {
                    UpdateZElevation(cadProps);
                }
            }

            return true;
        }

        /// <summary>
        /// Updates the z elevation of the <see cref="CADLinearBase"/>
        /// </summary>
        private void UpdateZElevation(Properties.DisplayCADLinearBaseProperties props)
        {
            // This reads ContainingLevel with no null check. SetDisplayProperties calls this
            // method only when a level exists.
            float levelZelevation = ContainingLevel.EntityBottomElevation;
            float elevDelta = 0;
            if (props.ElevationModeUpdated)
            {
                // Switching mode moves the stored base elevation by the level's bottom elevation.
                // Above-level adds it and below-level subtracts it. Any other mode throws, so a
                // new mode must get a case here.
                switch (props.ContainedBaseProperties.ElevationMode)
                {
                    case global::Properties.CADElevationMode.ElevationAboveLevel:
                        elevDelta = levelZelevation;
                        break;
                    case global::Properties.CADElevationMode.ElevationBelowLevel:
                        elevDelta = -levelZelevation;
                        break;
                    default:
                        throw new NotImplementedException("New CAD Elevation Mode introduced that is not supported.");
                }
            }
            // BaseZElevation is written even when only the mode changed. In that case the geometry
            // is not moved, because the block below runs only when the base elevation flag is set.
            Properties.BaseZElevation = props.ContainedBaseProperties.BaseZElevation + elevDelta;
            //move existing components if BaseZElevation also changed
            if (props.BaseZElevationUpdated)
            {
                // The offset is measured from the segment's current midpoint Z to the new base
                // elevation. The whole segment is then shifted by that amount, so both ends keep
                // their Z difference. For example, a base of 120 with a midpoint Z of 100 raises
                // the segment by 20.
                float zOffset = Properties.BaseZElevation - Segment3D.MidPoint.Z;
                // In below-level mode the level's bottom elevation is added back to the offset, on
                // top of the sign already applied to BaseZElevation above. With a level at 96 and
                // a base of 10, the offset becomes 10 - 96 - mid.Z + 96.
                if (props.ContainedBaseProperties.ElevationMode == global::Properties.CADElevationMode.ElevationBelowLevel)
                {
                    zOffset += levelZelevation;
                }
                this.Segment3D = new LineSeg3D(Segment3D, 0, 0, zOffset);
            }
        }

        #endregion DisplayProperties

        #region IContainer Members

        public EntityCollection InternalEntities
        {
            get { return this.entities; }
        }

        public bool AddEntity(Daldaren.ServiceInterfaces.IEntity e)
        {
            if (AddEntityWithoutSettingParentContainer(e))
            {
                e.Parent = this;
                EntityAdded(e);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds entity e without setting it's containing parent.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public bool AddEntityWithoutSettingParentContainer(IEntity e)
        {
            // Duplicate adds are refused and return false. In that case the parent is not set
            // again and no event is raised.
            if (!this.InternalEntities.Contains(e))
            {
                this.InternalEntities.Add(e);
                return true;
            }
            return false;
        }

        public bool RemoveEntity(IEntity e)
        {
            if (this.InternalEntities.Contains(e))
            {
                this.InternalEntities.Remove(e);
                // The removal event is raised while the child still has this entity as its parent.
                // Only after that is the parent link cleared.
                EntityRemoved(e);
                e.Parent = null;
                return true;
            }
            return false;
        }

        public IEntity FindClosestOfType(ref HitTestDetail detail)
        {
            return null;
        }

        #endregion

        #region IExposeAdditionalProducts Members

        /// <summary>
        /// These products are displayed together with the entity whenever it's being displayed.
        /// </summary>
        public ProductSpecificationCollection AdditionalProducts
        {
            get { return this.additionalProducts; }
            // Assigned collections are copied, so the caller's collection can change later without
            // affecting this entity. The getter returns the live collection.
            set { this.additionalProducts = ProductSpecificationCollection.New(value); }
        }

        Mask IExposeAdditionalProducts.AdditionalProductsVisbilityMask
        {
            get { return this.SwitchMask; }
        }

        #endregion

        #region IEntity Members

        public override bool IsEditable
        {
            get
            {
                // Entities managed by LormeNix can only be edited under a system trace. Otherwise
                // they are always read-only, whatever the base class allows.
                if (IsLormeNixManaged && !SecurityChecker.IsSystemTrace)
                    return false;
                else
                    return base.IsEditable;
            }
        }

        public override void UpdateEntityInfo(EntityInfo entityInfo)
        {
            entityInfo.Name = this.EntityName;
            entityInfo.Properties = "";
            entityInfo.ShortInfo = "";
        }

        public override bool Optionable
        {
            get
            {
                bool retVal = false;
                // Only entities created in the plan or elevation view can show options. Among
                // those, any entity inside an element is handled by the element's own process and
                // is hidden from options.
                if ((this.ViewTypeCreatedIn & (ViewType.Plan | ViewType.Elevation)) > 0)
                {
                    // check if this entity is an elements.
                    // if it is an element then the carpentry process, process it and not the cadprocess
                    // do not show the options or any menu items for it.

                    retVal = (FindParent<IElementEntity>() == null);
                }

                return retVal;
            }
        }
        #endregion


        #region ICADLinear Members

        public HitTestConstraintType HitTestConstraint
        {
            get { return HitTestConstraintType.None; }
        }

        public LineSeg3D LineSegment(EntitySegment detail)
        {
            return Segment3D;
        }

        public bool HitTestLine(ref HitTestDetail detail, LineSeg lineSegment)
        {
            bool intersect = false;
            // first, check if the last ViewType drawn matches the ViewType
            // of the critiea being requested for.
            if ((this.ViewsNotValidForDrawing & detail.ViewType) != detail.ViewType)
            {
                // second, check if the critiea being requested is on this entity
                if (LineTestLastDrawnPrimitiveBuffer(ref detail, lineSegment))
                {
                    // For entities not created in plan or elevation, the segment is first mapped
                    // into the queried view's coordinates. A pick within three inches of the
                    // midpoint, compared as squared distances, selects the middle instead of an
                    // end.
                    if ((this.ViewTypeCreatedIn & (ViewType.Plan | ViewType.Elevation)) == 0)
                    {
                        LineSeg currentSegment = CADEntityHelper.GetLineSegUsingCoordsFromViewCreatedIn(this, detail.ViewType, this.Segment);

                        // user snapped on the midpoint
                        if (currentSegment.MidPoint.DistanceSq(detail.RequestedSelectionPoint) <= Daldaren.Shared.Units.TolThreeInchToInternal * Daldaren.Shared.Units.TolThreeInchToInternal)
                        {
                            detail.ClosestEnd = HitTestDetail.End.Center;
                        }
                        else
                        {
                            // determine on which of the point is more closer to the requested selection point
                            if (currentSegment.StartPoint.DistanceSq(detail.RequestedSelectionPoint) < currentSegment.EndPoint.DistanceSq(detail.RequestedSelectionPoint))
                            {
                                detail.ClosestEnd = HitTestDetail.End.Start;
                            }
                            else
                            {
                                detail.ClosestEnd = HitTestDetail.End.End;
                            }
                        }
                    }
                    else
                    {
                        // In plan or elevation the stored segment is used directly, and a middle
                        // snap is never reported. On an exact tie between the two ends, End is
                        // chosen.
                        LineSeg tempSeg = this.Segment;
                        if (tempSeg.StartPoint.DistanceSq(detail.RequestedSelectionPoint) < tempSeg.EndPoint.DistanceSq(detail.RequestedSelectionPoint))
                        {
                            detail.ClosestEnd = HitTestDetail.End.Start;
                        }
                        else
                        {
                            detail.ClosestEnd = HitTestDetail.End.End;
                        }
                    }

                    intersect = true;
                }
            }
            return intersect;
        }


        public bool HitTestRectangle(ref HitTestDetail detail, FRect rectangle, bool onlyInside)
        {
            bool intersect = false;
            // first, check if the last ViewType drawn matches the ViewType
            // of the critiea being requested for.
            if ((this.ViewsNotValidForDrawing & detail.ViewType) != detail.ViewType)
            {
                // second, check if the critiea being requested is on this entity
                if (RectangleHitTestLastDrawn(ref detail, rectangle, onlyInside))
                {
                    if ((this.ViewTypeCreatedIn & (ViewType.Plan | ViewType.Elevation)) == 0)
                    {
                        LineSeg currentSegment = CADEntityHelper.GetLineSegUsingCoordsFromViewCreatedIn(this, detail.ViewType, this.Segment);

                        // user snapped on the midpoint
                        if (currentSegment.MidPoint.DistanceSq(detail.RequestedSelectionPoint) <= Daldaren.Shared.Units.TolThreeInchToInternal * Daldaren.Shared.Units.TolThreeInchToInternal)
                        {
                            detail.ClosestEnd = HitTestDetail.End.Center;
                        }
                        else
                        {
                            // determine on which of the point is more closer to the requested selection point
                            if (currentSegment.StartPoint.DistanceSq(detail.RequestedSelectionPoint) < currentSegment.EndPoint.DistanceSq(detail.RequestedSelectionPoint))
                            {
                                detail.ClosestEnd = HitTestDetail.End.Start;
                            }
                            else
                            {
                                detail.ClosestEnd = HitTestDetail.End.End;
                            }
                        }
                    }
                    else
                    {
                        LineSeg tempSeg = this.Segment;
                        if (tempSeg.StartPoint.DistanceSq(detail.RequestedSelectionPoint) < tempSeg.EndPoint.DistanceSq(detail.RequestedSelectionPoint))
                        {
                            detail.ClosestEnd = HitTestDetail.End.Start;
                        }
                        else
                        {
                            detail.ClosestEnd = HitTestDetail.End.End;
                        }
                    }

                    intersect = true;
                }
            }
            return intersect;
        }

        public FPoint EndPoint(HitTestDetail detail)
        {
            FPoint endPoint = null;
            // this linear will have an end point given a detail if the view being queried for matches
            // the view this linear was created in
            if ((this.ViewTypeCreatedIn & detail.ViewType) == detail.ViewType || (this.ViewTypeCreatedIn & (ViewType.Plan | ViewType.Elevation)) != 0)
            {
                if (detail.ClosestEnd == HitTestDetail.End.Start)
                {
                    endPoint = Segment[0];
                }
                else if (detail.ClosestEnd == HitTestDetail.End.End)
                {
                    endPoint = Segment[1];
                }
                else
                {
                    endPoint = Segment.MidPoint;
                }
            }
            return endPoint;
        }

        /// <summary>
        /// ICADLinear case. Transforms the element in reference.
        /// </summary>
        /// <param name="transform">Transform type used on a specified Element.</param>
        /// <returns>False if the entity should be deleted as a result of the transform.
        /// True if the transform yields a valid element.</returns>
        public abstract bool GeometricTransform(ITransform transform);

        public abstract IModify Copy();

        #endregion

        #region IModify Members

        public override Daldaren.Shared.DisplayProperties.SelectionFilter SelectionCategory
        {
            get { return Daldaren.Shared.DisplayProperties.SelectionFilter.Linear; }
        }

        /// <summary>
        /// Children of an IObjectBlock are selected through their parent, so one click picks the
        /// whole object.
        /// </summary>
        public override bool ShouldSelectParentInstead()
        {
            //If parent of this entity is a Single Object Selection, then a request to
            //user select this entity should be serviced by user selecting the objects parent
            //so that an object can be selected using one user selection instead of many.
            
            bool result = false;
            if (Parent != null)
            {

                if (Parent is IObjectBlock)
                {
                    result = true;
                }
            }
            return result;
        }

        public override System.Collections.Generic.IEnumerable<Primitive> GetHighlightPrimitives(Mask mask, ViewType view)
        {
            return new[] { new Line(mask, Segment.StartPoint, Segment.EndPoint) };
        }
        
        public bool Cut()
        {
            return true;
        }
        public bool Delete()
        {
            // This assumes the parent is an IEntity with its own parent. Delete throws if the
            // entity is unparented or sits under a non-entity parent.
            IEntity bottomMostLevel = (IEntity)this.Parent;
            IEntityParent containingJob = bottomMostLevel.Parent;
            bool result = RemoveFromParentContainer();
            // Lines created only in elevation report a Hide change on their level after removal.
            // This happens only when the removal succeeded.
            if (result && this.ViewTypeCreatedIn == ViewType.Elevation)
            {
                containingJob.EntityChanged(bottomMostLevel, EntityChangeType.Hide);
            }
            return result;
        }

        public bool Elevate(float distance)
        {
            // The geometry and the stored base elevation are raised by the same amount so they
            // stay consistent. Negative distances lower the line.
            this.Segment3D = new LineSeg3D(this.Segment3D, 0, 0, distance);
            this.Properties.BaseZElevation += distance;
            return true;
        }

        /// <summary>
        /// Assign entity to new level.
        /// </summary>
        public virtual bool AssignToLevel(BribeLio level){
        	return AssignEntityToNewLevel(this, level);
        }

        public bool ExtendToLine(HitTestDetail detail, HitTestDetail detailToExtendTo)
        {
            LineEq lineEqExtend = new LineEq(detailToExtendTo.ClosestSelectedSegment);
            LineEq lineEqIntersect = new LineEq(Segment);
            FPoint intersectPoint;
            // Parallel lines have no intersection, so the segment is left unchanged and false is
            // returned.
            if (lineEqExtend.Intersect(lineEqIntersect, out intersectPoint))
            {
                if (detail.ClosestEnd == HitTestDetail.End.Start)
                {
                    MovePointHelper(intersectPoint, 0);
                }
                else
                {
                    MovePointHelper(intersectPoint, 1);
                }
                return true;
            }

            return false;
        }

        public bool ExtendToTwoLines(HitTestDetail detail, HitTestDetail detailToExtendTo1, HitTestDetail detailToExtendTo2)
        {
            return false;
        }
        public bool GetSideLines(out LineEq side1, out LineEq side2)
        {
            side1 = side2 = new LineEq();
            return false;
        }

        public bool ExtendByLength(HitTestDetail detail, float distance)
        {
            if (detail.ClosestEnd == HitTestDetail.End.Start)
            {
                ExtendByLengthHelper(distance, 0);
            }
            else
            {
                ExtendByLengthHelper(distance, 1);
            }
            return true;
        }

        /// <summary>
        /// Moves a point with respect to an interval.
        /// </summary>
        /// <param name="detail">Holds data regarding which point will be moved.</param>
        /// <param name="transform">Transformation (ex. rotation, shear, translation, etc)</param>
        /// <returns></returns>
        public bool MovePoint(HitTestDetail detail, ITransform transform)
        {
            if (detail.ClosestEnd == HitTestDetail.End.Start)
            {
                FPoint tempPoint = transform.TransformPoint(Segment[0]);
                MovePointHelper(tempPoint, 0);
            }
            else
            {
                FPoint tempPoint = transform.TransformPoint(Segment[1]);
                MovePointHelper(tempPoint, 1);
            }
            return true;
        }


        public bool SplitEqually(int numSplit)
        {
            return true;
        }

        public bool Split(HitTestDetail detail, float distance)
        {
            return true;
        }


        public bool FlipSecondaryEdge()
        {
            return false;
        }

        public bool SwitchEdges()
        {
            return false;
        }

        LineSeg ILinearModify.LinearSegment
        {
            get { return Segment; }
        }

        #endregion


        public virtual bool DragDropMovePointTransform(int pointIndex, ITransform transform)
        {
            LineSeg tempLineSeg = this.Segment;
            // The end's position before the move is kept here so that PointTransformLabel can
            // rotate attached labels from the old position to the new one.
            this._oldPoint = tempLineSeg[pointIndex];
            FPoint tempNode = transform.TransformPoint(tempLineSeg[pointIndex]);
            tempLineSeg[pointIndex] = tempNode;
            this.Segment = tempLineSeg;
            return true;
        }

        #region  IExtend Members

        bool IExtend.Extend(HitTestDetail detail, FPoint point, out HitTestDetail newDetail)
        {
            LineSeg lineSeg = new LineSeg(Segment);
            bool result = false;
            // The end nearest the clicked point is replaced. On a tie, the second end is chosen.
            // The result is always true.
            if (lineSeg[0].DistanceSq(detail.ClosestSelectedPoint) < lineSeg[1].DistanceSq(detail.ClosestSelectedPoint))
            {
                lineSeg[0] = point;
                result = true;

            }
            else
            {
                lineSeg[1] = point;
                result = true;

            }

            // A replacement entity is created before this one is deleted, and the caller receives
            // its detail. The new entity takes its properties from this one, so the order matters.
            newDetail = CreateNewLinear(detail, lineSeg);

            //Delete current entity
            Delete();

            return result;
        }
        
        #endregion
        #region IExtend Members


        public IShape GetExtendShape()
        {
            return new LineEqShape(this.Segment);
        }

        public IShape GetTrimShape()
        {
            return new LineSegShape(this.Segment);
        }

        public PolySegShape PolySegShape
        {
            get { return new PolySegShape(this.Segment); }
        }

        #endregion

        #region  ITrim Members

        bool ITrim.Trim(HitTestDetail detail, List<ISegmentShape> beforeSegments, List<ISegmentShape> afterSegments, out HitTestDetailCollection newDetails)
        {
            newDetails = new HitTestDetailCollection();

            // First add all the new linear before the trim point
            foreach (var item in beforeSegments)
            {
                HitTestDetail newLinearDetail = CreateNewLinear(detail, new LineSeg(item.FirstPoint, item.LastPoint));
                newDetails.Add(newLinearDetail);
            }

            // Next add all the new linear after the trim point
            foreach (var item in afterSegments)
            {
                HitTestDetail newLinearDetail = CreateNewLinear(detail, new LineSeg(item.FirstPoint, item.LastPoint));
                newDetails.Add(newLinearDetail);
            }

            //Delete current entity
            Delete();

            return true;
        }


        #endregion

        #region  IFillet Members

        bool IFillet.Fillet(HitTestDetail detail, LineSeg extendLine, FPoint intersectingPoint)
        {
            LineSeg lineSeg = this.Segment;

            LineEq extendLineEq = new LineEq(extendLine);

            //  the extendLineEq divides the space into two regions. 
            // +ve f(x,y) and -ve f(x,y).
            float fSignMousePoint = extendLineEq.Fsign(detail.RequestedSelectionPoint);
            float fSignStartPoint = extendLineEq.Fsign(lineSeg[0]);
            float fSignEndPoint = extendLineEq.Fsign(lineSeg[1]);

            // When both ends and the click are on the same side, the line does not cross the other
            // line. In that case the end closer to the intersection is extended to it.
            if (fSignMousePoint == fSignStartPoint && fSignMousePoint == fSignEndPoint)
            {
                // select the one closest to intersecting point
                if (lineSeg[0].DistanceSq(intersectingPoint) < lineSeg[1].DistanceSq(intersectingPoint))
                {
                    lineSeg[0] = intersectingPoint;
                }
                else
                {
                    lineSeg[1] = intersectingPoint;
                }

            }
            else if (fSignMousePoint == fSignStartPoint)
            {
                lineSeg[1] = intersectingPoint;
            }
            else
            {
                lineSeg[0] = intersectingPoint;
            }

            this.Segment = lineSeg;


            // Base.Parent is assumed to be set. A mask-modified change is raised so that the
            // display refreshes.
            base.Parent.EntityChanged(this, EntityChangeType.ModifiedMask);
            
            return true;
        }

        #endregion

        #region IOffset Members

        void IOffset.Offset(HitTestDetail closestSelectedDetail, FPoint offsetPoint, DisplayOffsetProperties displayOffsetProperties)
        {
            // The whole segment is moved parallel onto offsetPoint rather than copied. The
            // original line is not kept.
            Segment = Segment.ParallelPoint(offsetPoint);
        }

        bool IOffset.IsValidOffsetSelection(HitTestDetail closestSelectedDetail, FPoint actualUserSelectedPoint, FPoint updatedUserSelectedOffsetPoint)
        {
            // A click lying on the selected segment, within tolerance, gives no side to offset
            // toward, so it is rejected.
            return !(closestSelectedDetail.ClosestSelectedSegment.PointOn(actualUserSelectedPoint, Daldaren.Shared.Units.ToleranceDistance));
        }

        void IOffset.UpdateClosestSelectedDetailBasedOnPoint(HitTestDetail detail, FPoint point)
        {
            
        }

        #endregion

        #region IOffset Members


        LineSeg IOffset.GetCenterToOutsideVector(HitTestDetail detail)
        {
            return null;
        }

        #endregion

        #region IEstimateCadLinear Members

        bool IEstimateCadLinear.IsClosed { get { return false; } }

        float IEstimateCadLinear.GetLength()
        {
            return Length;
        }

        #endregion

        #region IColorizationSchemeProperties Members

        public IColorizationSchemeProperties ColorizationProperties
        {
            get { return null; }
        }

        #endregion

        #region ILabel_EventSupport Members

        /// <summary>
        /// Transforms a label by another coordinate system, determined by <paramref name="transform"/>.
        /// </summary>
        /// <param name="label"></param>
        /// <param name="pointIndex"></param>
        /// <param name="transform"></param>
        /// <returns></returns>
        public bool PointTransformLabel(ILabel label, int pointIndex, ITransform transform)
        {
            LineSeg tempLineSeg = Segment;

            // Index 0 XOR 1 gives 1 and 1 XOR 1 gives 0, so this picks the other end of the
            // segment. This only works while pointIndex is 0 or 1.
            FPoint pointStayedFixed = tempLineSeg[pointIndex ^ 1]; //XOR to find the other point
            FPoint pointThatMoved = tempLineSeg[pointIndex];
            // _oldPoint holds the end's position before the drag. It is only set in
            // DragDropMovePointTransform, so that method must run on this instance first. The
            // field is not serialized, so after a reload it is empty until the next drag.
            label.RotateLocation(pointStayedFixed, this._oldPoint /*point used prior to transform*/, pointThatMoved);
            return true;
        }

        #endregion

        #region IBillOfMaterialsParent Members

        /// <summary>
        /// Containing child entities for layering.
        /// </summary>
        public override EntityCollection ChildEntitiesForLayering
        {
            get { return ElementChildExtender.GetChildEntityCollection(this); }
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// Constructor required by ISerializable interface.
        /// </summary>
        protected CADLinearBase(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// Implementation of ISerializable.GetObjectData method.
        /// This method must be public and implemented so that
        /// object can serialize and deserialize.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        #endregion

        #region Fields

        [NonSerialized]
        Daldaren.Geometry.FPoint _oldPoint; // used in the DragDropMovePointTransform/PointTransformLabel

        private Properties.CADBaseProperties _properties;
        private EntityCollection entities;
        private ProductSpecificationCollection additionalProducts;

        #endregion

        #region ILormeNixManaged Members

        public abstract bool IsLormeNixManaged { get; set; }

        #endregion
    }
}
