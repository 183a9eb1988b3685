/*
 * Groups the child entities that fill a gap between two structures, mostly trusses plus the caps
 * of piggyback sets, and keeps the gap's geometry in a GapDataCache. That cache holds the start,
 * end and gap segments, two ConnectionDataCache objects (one per side) and the top chord planes.
 * Each ConnectionDataCache may hold a GapGableDataCache. Geometric transforms, dependency lists
 * and dependency replacement pass down the same chain: entity, children, GapDataCache,
 * connections, gable data. When the parent level's bottom elevation changes, DependenciesChanged
 * sets a rebuild flag. Copy constructors re-create the geometry and property objects but share the
 * entities they refer to, and each cache is serialized through SerializeHelper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;

using LormeNix.EntityType.BusinessEntities;

using Daldaren;
using Daldaren.BuildingCode;
using Daldaren.DataNames;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.MaterialList;
using Daldaren.Rendering;
using Daldaren.Rendering.Factory;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Settings;
using Daldaren.UI;

using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Communications;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.ServiceInterfaces.MemberParts;
using Daldaren.ServiceInterfaces.Plane;
using Daldaren.ServiceInterfaces.Truss;

namespace Daldaren.Entity {
	/// <summary>
	/// Group of trusses filling the gap between two structures
	/// </summary>
	[Serializable]
	internal class FillGapsEntity: AutoFrameEntityBase, IFillGaps, IModify, IDependOnOthers, ISmartMoveAdvanced { 

        /// <summary>
        /// Reads and writes go straight through to GapDataCache, so the properties live in the gap
        /// cache and are copied along with it.
        /// </summary>
        public FillGapsProperties Properties {
            get => GapDataCache.Properties;
            set => GapDataCache.Properties = value;
        }
        /// <summary>
        /// Update trigger for roof trusses
        /// </summary>
        private bool trussesNeedsRebuild;

        /// <summary>
        /// Set by DependenciesChanged when the level's bottom elevation moves; while it is true,
        /// every DependenciesChanged call returns true.
        /// </summary>
        public bool FillGapsEntitiesNeedsRebuild {
            get => trussesNeedsRebuild;
            set => trussesNeedsRebuild = value;
        }

        /// <summary>
        /// The fillgap details
        /// </summary>
        private GapDataCache gapDataCache;

        /// <summary>
        /// Both constructors build a new cache from their argument, but this setter stores the
        /// given instance as it is.
        /// </summary>
        public GapDataCache GapDataCache {
            get => gapDataCache;
            set => gapDataCache = value;
        }

        /// <summary>
        /// The Mask assigned to the object's handle.
        /// </summary>
        protected override Mask HandleMask => Types.MaskDetail(FamilyType.FillGaps, (Enum)FillGapsLineID.FillGapsHandleSwitch);

        /// <summary>
        /// The Mask assigned to the object's switch.
        /// </summary>
        protected override Mask SwitchMask => Types.MaskDetail(FamilyType.FillGaps, (Enum)FillGapsLineID.FillGapsSwitch);

        protected override string IconName => "truss.fillGaps.ico";
        /// <summary>
        /// The handle goes to PlanDepthPoint: the start of the first child's tLineA, or (0,0) when
        /// there are no children.
        /// </summary>
        public override void CalculateHandlePoint() {
			HandleLocation = (FPoint)PlanDepthPoint;
		}

        /// <summary>
        /// The cache is rebuilt from gapData, so later changes to the caller's cache do not reach
        /// this entity.
        /// </summary>
        public FillGapsEntity(GapDataCache gapData) : base() {
            this.GapDataCache = new GapDataCache(gapData);
        }
		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="toCopy"></param>
		protected FillGapsEntity(FillGapsEntity toCopy) : base(toCopy) {                                       
            // Each child is duplicated through its own IModify.Copy, so the new entity owns new
            // children instead of sharing the source's; children are expected to implement
            // IModify.
            GapDataCache = new GapDataCache(toCopy.GapDataCache);
            foreach (IEntity gapEntity in toCopy.InternalEntities) {
                IEntity child = (gapEntity as IModify).Copy();
                InternalEntities.Add(child);
            }
		}

		/// <summary>
		/// Get this object's label mask.
		/// </summary>
		public override Mask LabelMask => Types.MaskDetail(FamilyType.FillGaps, (Enum)FillGapsLineID.FillGapsLabel);

        /// <summary>
        /// Get the plan depth point of the entity.
        /// </summary>
        public override PointF PlanDepthPoint {
            get {
                // With no children there is no truss to measure from, so the origin is returned.
                if (this.entities.Count == 0) {
                    return new PointF(0, 0);
                }
                // The first child is read as an ITruss, and its tLineA start point gives the plan
                // depth.
                return (PointF)(this.entities[0] as ITruss).tLineA.StartPoint;
            }
        }

        /// <summary>
        /// Returns null when there are no children; otherwise the first child's tLineA, which is
        /// read as an ITruss in the same way as PlanDepthPoint.
        /// </summary>
        protected override LineSeg PlanPerspectiveLine {
            get {
                if (this.entities.Count == 0) {
                    return null;
                }
                return (this.entities[0] as ITruss).tLineA;
            }
        }

        /// <summary>
        /// Trusses go through AddTruss so a piggyback cap comes in with its truss; any other entity
        /// is added directly.
        /// </summary>
        public bool AddGapEntity(IEntity entity)
        {
            if(entity is ITruss) {
                return AddTruss(entity as ITruss);
            }
            return AddEntity(entity);
        }

        private bool AddTruss(ITruss truss)
        {
            // In a piggyback set the cap is added right after its truss, and the result of the
            // cap's add replaces the truss's result as the return value.
            bool retVal = AddEntity(truss);
            if(truss.IsPiggybackInSet) {
                retVal = AddEntity(truss.GetPiggybackCapInSet);
            }
            return retVal;
        }
        #region Serialization
        /// <summary>
        /// Constructor required for deserialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>

        private FillGapsEntity(SerializationInfo info, StreamingContext context) {
            // SerializeHelper fills all the entity's state from the stream.
            SerializeHelper.DataIn(this, info, context);
        }
		#endregion

		public override string EntityTypeName => Strings.Text(Strings.ID.NewBuilding_Common_FillGaps);
		/// <summary>
		/// Registers FillGapsLineID as the mask enum for the FillGaps family, with green as the
		/// default style for the handle switch.
		/// </summary>
		public override bool RegisterLocalMaskEnums() {
			Types.RegisterEntityEnum(FamilyType.FillGaps, typeof(FillGapsLineID));
			Types.RegisterDefaultColorStyle(FamilyType.FillGaps, (Enum) FillGapsLineID.FillGapsHandleSwitch, Color.Green, Color.Green);
			return true;
		}

		// The type of settings
		public override Type LabelSettingsType => typeof(DisplayFillGapsLabelSettings);

        /// <summary>
        /// Get the type of label
        /// </summary>
        public override string EntityLabelType => Strings.Text(Strings.ID.NewBuilding_Common_FillGaps);


        #region IEntity Functions
        /// <summary>
        /// Refuses level reassignment by always returning false.
        /// </summary>
        public bool AssignToLevel(BribeLio level) {
			return false;
		}
        /// <summary>
        /// Reports success without moving anything.
        /// </summary>
        public bool Elevate(float distance) {
            return true;
        }
        /// <summary>
        /// Goes through the copy constructor, so the children and the gap cache are duplicated as
        /// well.
        /// </summary>
        public IModify Copy() {
            return new FillGapsEntity(this);
        }
        /// <summary>
        /// Apply a grometric transform to this entity
        /// </summary>
        /// <param name="transform"></param>
        /// <returns></returns>
		public bool GeometricTransform(ITransform transform) {
            // Each child that implements IModify is moved, and its own parent gets an UPDATE
            // notice; children without IModify stay where they are.
            foreach (IEntity ent in this.InternalEntities)
            {
                if(ent is IModify iModify)
                {
                    iModify.GeometricTransform(transform);
                    ent.Parent.EntityChanged(ent, EntityChangeType.UPDATE);
                }
            }

            if (Label != null) {
                Label.TransformLocation(transform);
            }
            if (HandleLocation != null) {
                HandleLocation = transform.TransformPoint(HandleLocation);
            }

            // The cached segments and connection lines are moved with the trusses so they stay in
            // the same coordinates, and then this entity's parent is notified once.
            GapDataCache.GeometricTransform(transform);
            Parent?.EntityChanged(this);
			return true;
		}
        /// <summary>
        /// Remove the child entities of this entity, along with the label from the children's label parents.
        /// </summary>
        /// <returns>Always true</returns>
        public bool Cut() {
            // For each child, its label is first removed from the label's parent, and only then is
            // the child itself removed.
            foreach (IEntity ent in Entities) {
                if (ent is IEntityLabel ele && ele.Label != null && ele.Label.Parent != null) {
                    (ent as IEntityLabel).Label.Parent.EntityRemoved(ele.Label);
                }
                EntityRemoved(ent);
            }
            return true;
        }
        #region IDependOnOthers Members

        /// <summary>
        /// Gets this object's dependencies. Do not return the parent.
        /// </summary>
        public IEntity[] Dependencies {
            // Built in a fixed order: the parent (only when it is a BribeLio), the children's own
            // dependencies, the gap cache's dependencies, and then the children. The Contains
            // checks keep each entity only once, and null entries from the cache or child list are
            // skipped.
            get {
                List<IEntity> set = new List<IEntity>();
                if (Parent is BribeLio) set.Add(Parent as IEntity);
                foreach (IDependOnOthers panel in EntityEnumerableUtilities.GetAllEntitiesOfType(Entities, typeof(IDependOnOthers), false)) {
                    foreach (IEntity dependent in panel.Dependencies) {
                        if (!set.Contains(dependent)) set.Add(dependent);
                    }
                }

                // This list can contain nulls, for example a StartStructural that is not an
                // IEntity, so the null check below is needed.
                List<IEntity> depends = GapDataCache.Dependencies;
                foreach (IEntity dep in depends) {
                    if (dep!=null && !set.Contains(dep)) set.Add(dep);
                }

                foreach (IEntity ent in Entities) {
                    if (ent != null && !set.Contains(ent)) set.Add(ent);
                }

                return set.ToArray();
            }
        }


        /// <summary>
        /// Starts as true if a rebuild is already pending. For example, if LastLevelBottomHeight is
        /// 0 and the parent change leaves EntityBottomElevation at 8, then 8 is stored, the flag is
        /// set and true is returned; a later parent change at 8 sets nothing new.
        /// </summary>
        public bool DependenciesChanged(IEntityChangeToken[] changes) {
            bool retVal = false;
            //If this panel is marked as invalid from its truss call through to service that will refresh this entity.
            if (FillGapsEntitiesNeedsRebuild) retVal = true;
            // GetUpperBound(0) is the last index, so the inclusive loop visits every token, and an
            // empty array runs zero times.
            for (int i = 0; i <= changes.GetUpperBound(0); i++) {
                IEntityChangeToken change = changes[i];
                // Remove this entity if any dependents are removed
                if (change.ActionChanged == EntityAction.Deleted) {
                    // A deletion only removes this entity once it has no children left; the job's
                    // delete result is then returned at once, and any remaining tokens are not
                    // looked at.
                    if (entities.Count==0) {
                        return ContainingJob.InitiateEntityDelete(this);
                    }
                } else if(change.EntityChanged == this.Parent && this.ContainingLevel!=null && LastLevelBottomHeight != this.EntityBottomElevation) {
                        LastLevelBottomHeight = this.EntityBottomElevation;
                        this.FillGapsEntitiesNeedsRebuild = true;
                        retVal = true;
                }
            }

            return retVal;
        }
        /// <summary>
        /// Children replace their dependencies first and then the gap cache does; the children's
        /// results are ignored, and Continue is always returned.
        /// </summary>
        public DependencyReplacementResult ReplaceDependencies(DependencyMap dependencyMap) {
            DependencyReplacementResult retVal = DependencyReplacementResult.Continue;

            //also check all connections dependencies
            foreach (IEntity entity in this.Entities) {
                if (entity is IDependOnOthers dependOnOthers)
                    dependOnOthers.ReplaceDependencies(dependencyMap);
            }

            GapDataCache.ReplaceDependencies(dependencyMap);
            return retVal;
        }
        #endregion
        #region ISmartMove Members

        /// <summary>
        /// Always reports the roof structure type.
        /// </summary>
        public virtual SmartMoveStructureType SmartMoveType {
            get {
                return SmartMoveStructureType.Roof;
            }
        }

        /// <summary>
        /// A fixed vertical segment from (0,0) to (0,10), the same whatever the entity's geometry.
        /// </summary>
        public virtual LineSeg SmartMoveReferenceSeg {
            get {
                return new LineSeg(new FPoint(0, 0), new FPoint(0, 10));
            }
        }

        public virtual ExtendableEdge GetClosestEdgeForSmartMove(ViewType view, FPoint point) {
            // Casting -1 sets every mask bit, so the hit test looks at all of the entity's parts.
            Mask mask = (Mask)(-1);
            HitTestDetail result = new HitTestDetail(view, point, mask);
            this.HitTest(ref result);
            // Only a hit closest to the start gives EdgeStart; any other result gives EdgeEnd.
            if (result.ClosestEnd == HitTestDetail.End.Start) {
                return ExtendableEdge.EdgeStart;
            } else {
                return ExtendableEdge.EdgeEnd;
            }
        }

        /// <summary>
        /// Accepts every smart move edit without changing anything.
        /// </summary>
        public virtual bool SmartMoveEdit(SmartMoveEditInfo info) {
            return true;
        }

        /// <summary>
        /// Asks to be processed last among the smart move edits.
        /// </summary>
        public virtual BuildOrderType GetSmartMoveOrderHint(SmartMoveEditInfo moveInfo) {
            return BuildOrderType.Last;
        }
        /// <summary>
        /// This entity never starts a smart move itself.
        /// </summary>
        public bool CanTriggerSmartMove => false;

        /// <summary>
        /// Returns true as soon as any child that supports advanced smart move reports a
        /// connection; children are always asked with checkLevelOnly set to false, whatever the
        /// caller passed.
        /// </summary>
        public virtual bool CheckConnection(ISmartMove connectingEntity, bool checkLevelOnly, IJobPortalEx jobPortal) {
            for (int i = 0; i < this.entities.Count; i++) {
                IEntity entity = entities[i];
                if (entity is ISmartMoveAdvanced sma && sma.CheckConnection(connectingEntity, false, jobPortal)) {
                    return true;
                }
            }
            return false;
        }

        public virtual bool AllowSelection {
            get {
                return true;
            }
        }


        /// <summary>
        /// No highlight object is given for this entity.
        /// </summary>
        public virtual ISmartMove GetHighlightObject {
            get {
                return null;
            }
        }

        /// <summary>
        /// Keeps the entity off the context menu.
        /// </summary>
        public virtual bool IncludeOnContextMenu {
            get {
                return false;
            }
        }

        #endregion
        #endregion
    }
    /// <summary>
    /// Cached truss segment, justification and ply.
    /// </summary>
    [Serializable]
    public sealed class TrussDataCache : IPersist {
        /// <summary>
        /// The segment, justification and ply are set only by the constructors and can only be read
        /// afterwards.
        /// </summary>
        LineSeg trussSegment;
        TrussEdge trussJustification;
        private int ply;

        /// <summary>
        /// Stores the given values as they are, without building new objects.
        /// </summary>
        public TrussDataCache(LineSeg trussSeg, TrussEdge trussJust, int trussPly) {
            trussSegment = trussSeg;
            trussJustification = trussJust;
            ply = trussPly;
        }

        public LineSeg TrussSegment {
            get { return trussSegment; }
        }

        public TrussEdge TrussJustification
        {
            get { return trussJustification; }
        }

        public int Ply
        {
            get { return ply; }
        }

        #region Serialization

        /// <summary>
        /// SerializeHelper fills all three fields from the stream.
        /// </summary>
        private TrussDataCache(SerializationInfo info, StreamingContext context) {
            SerializeHelper.DataIn(this, info, context);
        }
        #pragma warning disable 618 // SecurityPermissionAttribute' is obsolete: 'Requesting a minimum permission set is obsolete and has no effect.
		/// <summary>
		/// Writes this cache's state through SerializeHelper, the counterpart of the private
		/// constructor above.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context) {
            SerializeHelper.DataOut(this, info, context);
        }
		#pragma warning restore 618 // SecurityPermissionAttribute' is obsolete: 'Requesting a minimum permission set is obsolete and has no effect.
		#endregion
    }

    /// <summary>
    /// Temporary class created while members are being connected.
    /// </summary>
    [Serializable]
    public sealed class GapDataCache : IPersist {
        /// <summary>
        /// Records whether the gap was created automatically or placed manually.
        /// </summary>
        public enum GapType {
            Automatic,
            Manual,
        }
        private GapType _gapOriginType;

        /// <summary>
        /// Connection details for the below/left side and for the above/right side of the gap.
        /// </summary>
        public ConnectionDataCache BelowLeftConnection;
        public ConnectionDataCache AboveRightConnection;

        public float GapDistance;
        public LineSeg GapSegment;

        public FillGapsProperties Properties;

        /// <summary>
        /// Starts at 1 and keeps that value when saved data has no FillGapDirection entry.
        /// </summary>
        private int _fillGapDirection = 1;
        public List<IComplexPlane> TopChordPlanes;

        /// <summary>
        /// Only Properties is set here; the connections, segments and TopChordPlanes stay null
        /// until assigned, and the copy constructor, GeometricTransform and Dependencies all read
        /// them.
        /// </summary>
        public GapDataCache(FillGapsProperties props) { 
            Properties = new FillGapsProperties(props);
        }

        /// <summary>
        /// Connections, segments, properties and the plane list are rebuilt, while the structurals
        /// and the planes inside the list are shared with the source.
        /// </summary>
        public GapDataCache(GapDataCache toCopy) {
            BelowLeftConnection = new ConnectionDataCache(toCopy.BelowLeftConnection);
            AboveRightConnection = new ConnectionDataCache(toCopy.AboveRightConnection);
            this.GapDistance = toCopy.GapDistance;
            GapSegment = new LineSeg(toCopy.GapSegment);
            Properties = new FillGapsProperties(toCopy.Properties);
            StartStructural = toCopy.StartStructural;
            EndStructural = toCopy.EndStructural;
            StartSegment = new LineSeg(toCopy.StartSegment);
            EndSegment = new LineSeg(toCopy.EndSegment);
            FillGapDirection = toCopy.FillGapDirection;
            TopChordPlanes = new List<IComplexPlane>(toCopy.TopChordPlanes);
            GapOriginType = toCopy.GapOriginType;
        }

        public GapType GapOriginType {
            get => _gapOriginType; 
            set => _gapOriginType = value;
        }

        public int FillGapDirection {
            get => _fillGapDirection; 
            set => _fillGapDirection = value;
        }

        /// <summary>
        /// True when the properties say the run goes below/left.
        /// </summary>
        public bool UserReversedGapDirection {
            get => Properties.RunDirection == FillGapsProperties.Direction.BelowLeft;
        }

        public bool SetbackOneFullSpacing {
            get => this.Properties.SetbackOneFullSpacing;
        }

        /// <summary>
        /// Two gaps overlap when the quadrilaterals spanned by their start and end segments
        /// overlap.
        /// </summary>
        public bool GapOverlaps(GapDataCache gapDataCache) {
            return ContainerPoly.Overlaps(gapDataCache.ContainerPoly);
        }

        private PolygonN ContainerPoly {
            get {
                PolygonN retVal = null;
                // If both segments point the same way, the end segment is walked backwards so the
                // corners go round the outline instead of crossing. For example, start
                // (0,0)-(0,10) and end (20,0)-(20,10) give (0,0),(0,10),(20,10),(20,0); with the
                // end reversed, the other branch gives the same rectangle.
                if (StartSegment.LineDirection == EndSegment.LineDirection) {
                    retVal = new PolygonN(StartSegment[0], StartSegment[1], EndSegment[1],
                        EndSegment[0]);

                } else {
                    retVal = new PolygonN(StartSegment[0], StartSegment[1], EndSegment[0],
                            EndSegment[1]);
                }

                return retVal;
            }
        }
        public IStructural StartStructural;
        public IStructural EndStructural;
        public LineSeg StartSegment;
        public LineSeg EndSegment;

        /// <summary>
        /// Moves the three segments and both connections; Properties and TopChordPlanes are left
        /// unchanged.
        /// </summary>
        public void GeometricTransform(ITransform transform) {
            StartSegment = transform.TransformLineSeg(StartSegment);
            EndSegment = transform.TransformLineSeg(EndSegment);
            GapSegment = transform.TransformLineSeg(GapSegment);

            BelowLeftConnection.GeometricTransform(transform);
            AboveRightConnection.GeometricTransform(transform);
        }

        /// <summary>
        /// Get the list of dependencies.
        /// </summary>
        public List<IEntity> Dependencies {
            get {
                // A structural that is not an IEntity becomes a null entry, and the list can also
                // contain duplicates; FillGapsEntity.Dependencies filters out both.
                List<IEntity> retVal = new List<IEntity>() { StartStructural as IEntity, EndStructural as IEntity };
                retVal.AddRange(BelowLeftConnection.Dependencies);
                retVal.AddRange(AboveRightConnection.Dependencies);
                retVal.AddRange(TopChordPlanes.ConvertAll(delegate (IComplexPlane plane) { return plane as IEntity; }));

                return retVal;
            }
        }
        /// <summary>
        /// Swap out the old dependencies for the new dependencies
        /// </summary>
        /// <param name="dependencyMap"></param>
        public void ReplaceDependencies(DependencyMap dependencyMap) {
            // Each reference is swapped only when the map contains it, and the replacement is cast
            // with as, so a mapped entity of another type becomes null.
            if (StartStructural != null && (dependencyMap).Contains(StartStructural)) StartStructural = (dependencyMap)[StartStructural] as IStructural;
            if (EndStructural != null && (dependencyMap).Contains(EndStructural)) EndStructural = ((dependencyMap)[EndStructural] as IStructural);
            //also check all cconnections dependencies
            this.BelowLeftConnection.ReplaceDependencies(dependencyMap);
            this.AboveRightConnection.ReplaceDependencies(dependencyMap);
            // Planes are replaced in place by index, so the list keeps its length and order.
            for (int i = 0; i < TopChordPlanes.Count; i++) {
                if (TopChordPlanes[i] != null && (dependencyMap).Contains(TopChordPlanes[i])) (TopChordPlanes[i]) = (dependencyMap)[TopChordPlanes[i]] as IComplexPlane;
            }
        }
        #region Serialization
        /// <summary>
        /// Constructor required for deserialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private GapDataCache(SerializationInfo info, StreamingContext context) {
            SerializeHelper.DataIn(this, info, context);
            // The direction is read again explicitly when the entry exists; otherwise the field
            // keeps its initial 1.
            if (info.Contains("FillGapDirection")) {
                _fillGapDirection = (int)info.GetValue("FillGapDirection", typeof(int));
            }
            // Data saved without top chord planes gets an empty list, so Dependencies and the copy
            // constructor can enumerate it.
            if (TopChordPlanes == null) {
                TopChordPlanes = new List<IComplexPlane>();
            }
        }
        #pragma warning disable 618 // SecurityPermissionAttribute' is obsolete: 'Requesting a minimum permission set is obsolete and has no effect.
		public void GetObjectData(SerializationInfo info, StreamingContext context) {
            SerializeHelper.DataOut(this, info, context);
        }
        #pragma warning restore 618 // SecurityPermissionAttribute' is obsolete: 'Requesting a minimum permission set is obsolete and has no effect.
		#endregion
    }

    /// <summary>
    /// the DataCache for the connections.
    /// </summary>
    [Serializable]
    public sealed class ConnectionDataCache : IPersist {
        /// <summary>
        /// The support on this side of the gap, which is reported as a dependency and remapped by
        /// ReplaceDependencies.
        /// </summary>
        private IStructural _roofSupport;

        private LineEq belowLeftLine;
        private LineEq aboveRightLine;

        /// <summary>
        /// Gable data is optional, and every use checks GapGableData for null first.
        /// </summary>
        public bool IsFillGapGable;
        public GapGableDataCache GapGableData;

        public ConnectionDataCache() { }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="toCopy"></param>
        public ConnectionDataCache(ConnectionDataCache toCopy) {
            // RoofSupport is shared, the lines go through the setters and their LineEq.NewInstance
            // call, and gable data is rebuilt only when present.
            RoofSupport = toCopy.RoofSupport;
            BelowLeftLine = toCopy.BelowLeftLine;
            AboveRightLine = toCopy.AboveRightLine;
            IsFillGapGable = toCopy.IsFillGapGable;
            if (toCopy.GapGableData != null) {
                GapGableData = new GapGableDataCache(toCopy.GapGableData);
            }
        }

        public IStructural RoofSupport {
            get => _roofSupport; 
            set => _roofSupport = value;
        }

        /// <summary>
        /// Every write, including the one in GeometricTransform, passes the value through
        /// LineEq.NewInstance.
        /// </summary>
        public LineEq BelowLeftLine {
            get => belowLeftLine; 
            set => belowLeftLine = LineEq.NewInstance(value);
        }

        public LineEq AboveRightLine {
            get => aboveRightLine; 
            set => aboveRightLine = LineEq.NewInstance(value);
        }
        /// <summary>
        /// Transforms both lines and any gable data; RoofSupport is left unchanged.
        /// </summary>
        public void GeometricTransform(ITransform transform) {
            this.BelowLeftLine = transform.TransformLine(BelowLeftLine);
            this.AboveRightLine = transform.TransformLine(AboveRightLine);
            if (GapGableData != null) {
                GapGableData.GeometricTransform(transform);
            }
        }

        /// <summary>
        /// Get the list of dependencies.
        /// </summary>
        public List<IEntity> Dependencies {
            get {
                List<IEntity> retVal = new List<IEntity>();
                // A null RoofSupport becomes a null entry here, and FillGapsEntity.Dependencies
                // later skips it.
                retVal.Add((IEntity)RoofSupport);
                if (GapGableData != null) {
                    retVal.AddRange(GapGableData.Dependencies);
                }
                return retVal;
            }
        }
        /// <summary>
        /// Swap out the old dependencies for the new dependencies
        /// </summary>
        /// <param name="dependencyMap"></param>
        public void ReplaceDependencies(DependencyMap dependencyMap) {
            // RoofSupport is swapped only when the map contains it, and then the gable data does
            // its own replacement.
            if (RoofSupport != null && (dependencyMap).Contains(RoofSupport)) RoofSupport = (dependencyMap)[RoofSupport] as IStructural;
            if (GapGableData != null) {
                GapGableData.ReplaceDependencies(dependencyMap);
            }
        }

        #region Serialization
        /// <summary>
        /// Constructor required for deserialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>

        private ConnectionDataCache(SerializationInfo info, StreamingContext context) {
            SerializeHelper.DataIn(this, info, context);
            // After the helper runs, a stored RoofSupport entry is read straight into the backing
            // field.
            if (info.Contains("RoofSupport")) {
                _roofSupport = (IStructural) info.GetValue("RoofSupport", typeof(IStructural));
            }
        }

		#pragma warning disable 618 // SecurityPermissionAttribute' is obsolete: 'Requesting a minimum permission set is obsolete and has no effect.
		public void GetObjectData(SerializationInfo info, StreamingContext context) {
            SerializeHelper.DataOut(this, info, context);
        }
        #pragma warning restore 618 // SecurityPermissionAttribute' is obsolete: 'Requesting a minimum permission set is obsolete and has no effect.
		#endregion
    }

    /// <summary>
    /// Expanded Gable DataCache to support more than one type of Gable.  What does that mean?  The normal
    /// Fill Gap gable is a gable truss made to fit into and open space.  A gable dormer fill gap is a gable truss made to
    /// match the pitch and style of a roof gable dormer.  Gable dormers can be installed on gambrel roofs, which only have
    /// a single pitch and no graphical reference for the intersection of the two roof planes.
    /// </summary>
    [Serializable]
    public sealed class GapGableDataCache : IPersist {
        /// <summary>
        /// References to other entities are shared on copy and remapped by ReplaceDependencies.
        /// </summary>
        public ITruss GableTruss;

        /// <summary>
        /// Treated as a direction: GeometricTransform maps it with TransformVector, not as a point.
        /// </summary>
        public FPoint RidgeLineDirection;

        // store the entity that led to this connection
        public IEntity AssociatedEntity;

        private LineEq entityOutsideEdgeLine;
        private LineEq entityInsideEdgeLine;
        private LineEq entityBrickEdgeLine;   // Line for 'brick' overlap.

        private LineEq gablePlaneLine;

        public GapGableDataCache() { }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="toCopy"></param>
        public GapGableDataCache(GapGableDataCache toCopy) {
            // The truss and the associated entity are shared, while the four lines go through
            // their setters.
            GableTruss = toCopy.GableTruss;
            RidgeLineDirection = toCopy.RidgeLineDirection;
            AssociatedEntity = toCopy.AssociatedEntity;
            EntityOutsideEdgeLine = toCopy.EntityOutsideEdgeLine;
            EntityInsideEdgeLine = toCopy.EntityInsideEdgeLine;
            EntityBrickEdgeLine = toCopy.EntityBrickEdgeLine;
            this.GablePlaneLine = toCopy.GablePlaneLine;
        }

        public LineEq EntityOutsideEdgeLine {
            get => entityOutsideEdgeLine; 
            // A null value stays null; any other value is stored through LineEq.NewInstance.
            set {
                // copy the written object
                if (value != null) {
                    entityOutsideEdgeLine = LineEq.NewInstance(value);
                } else {
                    entityOutsideEdgeLine = null;
                }
            }
        }

        public LineEq EntityInsideEdgeLine {
            get => entityInsideEdgeLine; 
            set {
                // copy the written object
                if (value != null) {
                    entityInsideEdgeLine = LineEq.NewInstance(value);
                } else {
                    entityInsideEdgeLine = null;
                }
            }
        }

        public LineEq EntityBrickEdgeLine {
            get => entityBrickEdgeLine; 
            set {
                // copy the written object
                if (value != null) {
                    entityBrickEdgeLine = LineEq.NewInstance(value);
                } else {
                    entityBrickEdgeLine = null;
                }
            }
        }

        public LineEq GablePlaneLine {
            get => gablePlaneLine; 
            // Same null-preserving rule as the other line setters, written as one expression.
            set => gablePlaneLine = value != null ? LineEq.NewInstance(value) : null;
        }
        public void GeometricTransform(ITransform transform) {
            // Each line is transformed only when it is set, so null lines stay null.
            this.RidgeLineDirection = transform.TransformVector(RidgeLineDirection);
            if (this.EntityOutsideEdgeLine != null) {
                this.EntityOutsideEdgeLine = transform.TransformLine(EntityOutsideEdgeLine);
            }
            if (this.EntityInsideEdgeLine != null) {
                this.EntityInsideEdgeLine = transform.TransformLine(EntityInsideEdgeLine);
            }
            if (this.EntityBrickEdgeLine != null) {
                this.EntityBrickEdgeLine = transform.TransformLine(EntityBrickEdgeLine);
            }
            if (this.GablePlaneLine != null) {
                this.GablePlaneLine = transform.TransformLine(GablePlaneLine);
            }
        }

        /// <summary>
        /// Get the list of dependencies.
        /// </summary>
        public List<IEntity> Dependencies {
            get {
                // Always returns exactly two entries, and either one may be null.
                return new List<IEntity>() {
                    this.GableTruss,
                    this.AssociatedEntity
                };
            }
        }
        /// <summary>
        /// Swap out the old dependencies for the new dependencies
        /// </summary>
        /// <param name="dependencyMap"></param>
        public void ReplaceDependencies(DependencyMap dependencyMap) {
            // Each reference is swapped only when the map contains it; a mapped truss of another
            // type becomes null through the as cast.
            if (this.GableTruss != null && (dependencyMap).Contains(GableTruss)) GableTruss = (dependencyMap)[GableTruss] as ITruss;
            if (this.AssociatedEntity != null && (dependencyMap).Contains(AssociatedEntity)) AssociatedEntity = (dependencyMap[AssociatedEntity] as IEntity);
        }

        #region Serialization
        /// <summary>
        /// Constructor required for deserialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private GapGableDataCache(SerializationInfo info, StreamingContext context) {
            // SerializeHelper fills every field; nothing is read again afterwards.
            SerializeHelper.DataIn(this, info, context);
        }
        #pragma warning disable 618 // SecurityPermissionAttribute' is obsolete: 'Requesting a minimum permission set is obsolete and has no effect.
		public void GetObjectData(SerializationInfo info, StreamingContext context) {
            SerializeHelper.DataOut(this, info, context);
        }
        #pragma warning restore 618 // SecurityPermissionAttribute' is obsolete: 'Requesting a minimum permission set is obsolete and has no effect.
		#endregion
    }
}
