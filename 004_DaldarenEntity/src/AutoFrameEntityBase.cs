using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Entity
{
    /// <summary>
    /// The base of the auto-frame and fill-gap sets, which no part declares (written from the two
    /// entities that derive from it and part 088's callers): a labelled set that owns its members as
    /// child entities, draws a handle where the kind places it, and goes with its level's elevation.
    /// </summary>
    [Serializable]
    public abstract class AutoFrameEntityBase : EntityBase, IAutoFrameEntityBase, ISerializable
    {
        /// <summary>
        /// The set's members.
        /// </summary>
        protected EntityCollection entities = new EntityCollection();

        /// <summary>
        /// The radius of the handle's circle (a distance in the suite's internal units).
        /// </summary>
        private const float HandleRadius = 6f;

        private ILabel label;
        private FPoint handleLocation;
        private float lastLevelBottomHeight;

        protected AutoFrameEntityBase()
        {
        }

        /// <summary>
        /// A copy of the other set's handle and level height (the kind copies its members).
        /// </summary>
        protected AutoFrameEntityBase(AutoFrameEntityBase toCopy)
        {
            handleLocation = toCopy.handleLocation == null ? null : new FPoint(toCopy.handleLocation);
            lastLevelBottomHeight = toCopy.lastLevelBottomHeight;
        }

        /// <summary>
        /// The switch of the set's handle, the switch of the set and the icon its handle shows.
        /// </summary>
        protected abstract Mask HandleMask { get; }

        protected abstract Mask SwitchMask { get; }

        protected abstract string IconName { get; }

        public abstract Mask LabelMask { get; }

        /// <summary>
        /// The point the set is seen from in plan, and the line its depth is measured from (null: none).
        /// </summary>
        public abstract PointF PlanDepthPoint { get; }

        protected abstract LineSeg PlanPerspectiveLine { get; }

        /// <summary>
        /// Places the handle.
        /// </summary>
        public abstract void CalculateHandlePoint();

        /// <summary>
        /// Places the handle (part 088's fabricators' name for <see cref="CalculateHandlePoint"/>).
        /// </summary>
        public void CalculateHandleLocation()
        {
            CalculateHandlePoint();
        }

        /// <summary>
        /// The kind of the label's settings and the name of the kind on a label.
        /// </summary>
        public abstract Type LabelSettingsType { get; }

        public abstract string EntityLabelType { get; }

        public override string EntityName
        {
            get { return EntityTypeName; }
        }

        /// <summary>
        /// Where the handle is drawn (null until it is placed).
        /// </summary>
        public FPoint HandleLocation
        {
            get { return handleLocation; }
            set { handleLocation = value; }
        }

        /// <summary>
        /// The bottom elevation of the set's level when the members were last made.
        /// </summary>
        public float LastLevelBottomHeight
        {
            get { return lastLevelBottomHeight; }
            set { lastLevelBottomHeight = value; }
        }

        /// <summary>
        /// The bottom elevation of the level that holds the set (0 when none does).
        /// </summary>
        public float EntityBottomElevation
        {
            get { return ContainingLevel != null ? ContainingLevel.EntityBottomElevation : 0f; }
        }

        public ILabel Label
        {
            get { return label; }
            set { label = value; }
        }

        public EntityCollection InternalEntities
        {
            get { return entities; }
        }

        public EntityCollection Entities
        {
            get { return entities; }
        }

        /// <summary>
        /// Takes the entity in as a member; false when it is one already.
        /// </summary>
        public virtual bool AddEntity(IEntity entity)
        {
            if (entities.Contains(entity))
                return false;
            entities.Add(entity);
            if (entity is EntityBase member)
                member.Parent = this;
            return true;
        }

        /// <summary>
        /// Lets the member go; false when it is not one.
        /// </summary>
        public virtual bool RemoveEntity(IEntity entity)
        {
            if (!entities.Contains(entity))
                return false;
            entities.Remove(entity);
            this.EntityRemoved(entity);
            if (entity is EntityBase member && member.Parent == this)
                member.Parent = null;
            return true;
        }

        /// <summary>
        /// A member is no longer the set's own: the set's parent is told that the set changed.
        /// </summary>
        public void EntityRemoved(IEntity entity)
        {
            if (Parent != null)
                Parent.EntityChanged(this, EntityChangeType.RemovedSubEntity);
        }

        public EntityCollection GetAllEntitiesOfType(Type type, bool recursive)
        {
            return entities.GetAllEntitiesOfType(type, recursive);
        }

        /// <summary>
        /// Takes the entity in as a member without becoming its parent; false when it is one already.
        /// </summary>
        public bool AddEntityWithoutSettingParentContainer(IEntity entity)
        {
            if (entities.Contains(entity))
                return false;
            entities.Add(entity);
            return true;
        }

        public IEntity FindClosestOfType(ref HitTestDetail detail)
        {
            return EntityEnumerableUtilities.FindClosestOfType(entities, ref detail);
        }

        public bool IsMyLabel(ILabel label)
        {
            return ReferenceEquals(label, Label);
        }

        /// <summary>
        /// The label holder contracts' masks (part 088's label generators label the outlooker and gable
        /// framing sets and the gable end bracing so): the label takes the set's label line's mask.
        /// </summary>
        public Mask GetLabelMask()
        {
            return LabelMask;
        }

        public Mask GetDesignTagMask()
        {
            return GetLabelMask();
        }

        public void SetLabelMasks()
        {
            if (Label != null)
            {
                Label.Mask = GetLabelMask();
                Label.ColorMask = GetLabelMask();
            }
        }

        /// <summary>
        /// The set's label moves freely (no constraint line).
        /// </summary>
        public LineSeg GetLabelPositionConstraintSegment(ILabel label, ViewType vt)
        {
            return null;
        }

        /// <summary>
        /// A change of a member is a change of the set: the set's parent is told.
        /// </summary>
        public virtual void EntityChanged(IEntity entity, EntityChangeType changeType)
        {
            if (Parent != null)
                Parent.EntityChanged(this, changeType | EntityChangeType.ChildModified);
        }

        /// <summary>
        /// Takes the label the program made for the set (the program places it at the location) and
        /// places the handle; false when there is no label.
        /// </summary>
        public virtual bool Create(ILabel label, PointF labelLocation)
        {
            if (label == null)
                return false;
            Label = label;
            CalculateHandlePoint();
            return true;
        }

        /// <summary>
        /// The set's label stays where the program placed it (its handle follows the label).
        /// </summary>
        public virtual LocationLabel GetDefaultLabelLocation(ILabel label)
        {
            return label == null ? null : new LocationLabel(label.Location);
        }

        /// <summary>
        /// Lets all members go.
        /// </summary>
        public virtual void Clear()
        {
            foreach (IEntity entity in new List<IEntity>(entities))
                RemoveEntity(entity);
        }

        /// <summary>
        /// Lets the members go and takes the set out of its parent; false when no parent held it.
        /// </summary>
        public virtual bool Delete()
        {
            Clear();
            return RemoveFromParentContainer();
        }

        /// <summary>
        /// Makes the members the set's own again and places the handle anew; false when the set has
        /// no members.
        /// </summary>
        public virtual bool RebuildEntities()
        {
            foreach (IEntity entity in entities)
            {
                if (entity is EntityBase member)
                    member.Parent = this;
            }
            CalculateHandlePoint();
            return entities.Count > 0;
        }

        /// <summary>
        /// The plan outline points of a member (none for a member that has no plan outline).
        /// </summary>
        protected IEnumerable<FPoint> GetEntityPlanPolyPoints(IEntity entity)
        {
            IStructural structural = entity as IStructural;
            if (structural == null || structural.PlanPolygon == null)
                return new FPoint[0];
            return structural.PlanPolygon.Points;
        }

        /// <summary>
        /// Hit-tests what the set last drew.
        /// </summary>
        public void HitTest(ref HitTestDetail detail)
        {
            HitTestLastDrawnPrimitiveBuffer(ref detail);
        }

        /// <summary>
        /// The members' drawings under the set's switch, with the handle's icon at the handle.
        /// </summary>
        public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            DrawingBuffer buffer = new DrawingBuffer();
            GroupPrimitive group = new GroupPrimitive(ID, Primitive.VisibilityCheckType.MultiPoint);
            group.IconImageName = IconName;
            group.Mask = SwitchMask;
            foreach (IEntity entity in entities)
            {
                IDraw member = entity as IDraw;
                if (member != null)
                    group.Primitives.AddRange(PrimitiveBuffer.FlattenPrimitives(member.GetDrawingBuffer(viewType, args), false));
            }
            if (HandleLocation != null)
                group.Primitives.Add(new Circle(HandleMask, HandleLocation, HandleRadius));
            buffer.Add(group);
            return buffer;
        }

        /// <summary>
        /// Writes the set's fields (the kinds add their own).
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
    }
}
