using System.Collections;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

// The members of the entity, edit, smart-move and connection contracts that part 190's managers
// call (written from their callers; no part declares them). The entities and the program implement
// them.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// What happened to an entity in a change.
    /// </summary>
    public enum EntityAction
    {
        Added,
        Changed,
        Deleted,
        // The names part 324's change collection reads.
        Add = Added,
        Change = Changed,
        Delete = Deleted,
    }

    /// <summary>
    /// The shape smart move sees in an entity.
    /// </summary>
    public enum SmartMoveStructureType
    {
        Point,
        Linear,
        HorzLine,
        VerticalLinear,
        Area,
        OpeningArea,
        Volume,
        // The auto-frame and fill-gap sets' kinds (part 004).
        Webbing_Load_Bearing,
        Roof,
        // Part 196's dimensions.
        Dimension
    }

    public partial interface IEntity
    {
        /// <summary>
        /// Takes the entity out of the container that holds it; false when none does.
        /// </summary>
        bool RemoveFromParentContainer();

        /// <summary>
        /// Whether the user may edit the entity.
        /// </summary>
        bool IsEditable { get; }

        /// <summary>
        /// How deep the entity lies in the model: the number of entities above it.
        /// </summary>
        int HierarchicalLevel { get; }

        /// <summary>
        /// Whether the given entity is above this one in the model (its parent, or its parent's, ...).
        /// </summary>
        bool IsDescendantOf(IEntity possibleParent);
    }

    /// <summary>
    /// The walk up an entity's parents that the entities' hierarchy members share.
    /// </summary>
    internal static class EntityHierarchy
    {
        internal static int LevelOf(IEntity entity)
        {
            int level = 0;
            for (IEntity above = entity.Parent as IEntity; above != null; above = above.Parent as IEntity)
                level++;
            return level;
        }

        internal static bool IsBelow(IEntity entity, IEntity possibleParent)
        {
            for (IEntity above = entity.Parent as IEntity; above != null; above = above.Parent as IEntity)
            {
                if (ReferenceEquals(above, possibleParent))
                    return true;
            }
            return false;
        }
    }

    public partial interface IEntityParent
    {
        /// <summary>
        /// The entities it holds.
        /// </summary>
        System.Collections.Generic.IEnumerable<IEntity> Entities { get; }

        /// <summary>
        /// Tells the parent that one of its entities changed.
        /// </summary>
        void EntityChanged(IEntity entity, EntityChangeType changeType);
    }

    public partial interface IEntityContainer : IEntityParent
    {
        bool RemoveEntity(IEntity entity);
    }

    public partial interface IDraw
    {
        DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args);
    }

    public partial interface IEntityChangeToken
    {
        System.Guid EntityID { get; }

        IEntity EntityChanged { get; }

        EntityAction ActionChanged { get; }

        /// <summary>
        /// The primitives the entity drew after the change.
        /// </summary>
        GroupPrimitive PrimitiveBuffer { get; }

        /// <summary>
        /// How the entity changed (a tentative change, of an entity being dragged, carries
        /// ProvisionalPositionChanged); callers compare it with the kinds, as flags and in order.
        /// </summary>
        EntityChangeType ChangeType { get; }
    }

    public partial interface IModify
    {
        /// <summary>
        /// Moves, turns or scales the entity.
        /// </summary>
        bool GeometricTransform(ITransform transform);
    }

    public partial interface ISimpleModify : IEntity
    {
        /// <summary>
        /// Deletes the entity; false when it can't be.
        /// </summary>
        bool Delete();
    }

    public partial interface IConditionalModify : IEntity
    {
    }

    public partial interface IManageQuickModify
    {
        bool IsMyEntity(IEntity entity);

        /// <summary>
        /// Moves the entity by a key; true when the manager took the key.
        /// </summary>
        bool ProcessQuickMove(CommandStep step, IEntity entity, System.Windows.Forms.Keys keyData);
    }

    public partial interface ISmartMove : IEntity
    {
        /// <summary>
        /// Whether moving the entity moves the entities joined to it.
        /// </summary>
        bool CanTriggerSmartMove { get; }

        /// <summary>
        /// Whether the entity is in the job (not a copy or a preview).
        /// </summary>
        bool ContainedInJob { get; }

        /// <summary>
        /// The line the entity's smart moves are measured along.
        /// </summary>
        LineSeg SmartMoveReferenceSeg { get; }

        SmartMoveStructureType SmartMoveType { get; }

        /// <summary>
        /// The entity's edge nearest the point in the view.
        /// </summary>
        ExtendableEdge GetClosestEdgeForSmartMove(ViewType viewType, FPoint referencePoint);

        /// <summary>
        /// When the entity is rebuilt after the edit.
        /// </summary>
        BuildOrderType GetSmartMoveOrderHint(SmartMoveEditInfo editInfo);
    }

    public partial interface ISmartMoveComposite
    {
        /// <summary>
        /// The entities smart move moves with the composite.
        /// </summary>
        EntityCollection GetSmartMoveEntities();
    }

    public partial interface IStructural
    {
        /// <summary>
        /// Where the structural touches others, or null.
        /// </summary>
        ContactSurfaceCollection ContactSurfaces { get; }
    }

    public partial interface IConnectionObject
    {
        /// <summary>
        /// The structural carried.
        /// </summary>
        IStructural Supported { get; }

        ConnectionStatus Status { get; }

        /// <summary>
        /// How the two touch (at a point, along a line, over a surface), and the supporter's face they
        /// touch on (part 088 keeps the fill-gap's bearings on a top face).
        /// </summary>
        ContactGeometry Geometry { get; }

        ContactSurface SupporterSurface { get; }
    }

    public partial interface IConnectionList : IEnumerable
    {
        /// <summary>
        /// The connections of any of the entities.
        /// </summary>
        IConnectionList Filter(EntityCollection entities);

        /// <summary>
        /// The connections of the structural.
        /// </summary>
        IConnectionList Filter(IStructural structural);
    }

    public partial interface IConnectionManager
    {
        IConnectionList GetAllConnections();
    }

    public partial interface IPlane
    {
        /// <summary>
        /// The plane's edges to highlight (its outline only, or with its inner lines).
        /// </summary>
        LineSegArray GetHighlightSegments(bool outlineOnly);
    }

    public partial interface ILibraryDialogSuppressionLease
    {
        bool IsLibraryDialogSuppressed { get; set; }
    }

    public partial class BribeLio
    {
        /// <summary>
        /// Whether the level is shown.
        /// </summary>
        public bool Visible { get; set; } = true;

        public bool AddEntity(IEntity entity)
        {
            if (Entities.Contains(entity))
                return false;
            Entities.Add(entity);
            if (entity is EntityBase held)
                held.Parent = this;
            // Told to the level's job, as a container tells its parent (EntityParentBase.AddEntity).
            Parent?.EntityAdded(entity);
            return true;
        }

        public bool RemoveEntity(IEntity entity)
        {
            if (!Entities.Contains(entity))
                return false;
            Entities.Remove(entity);
            // Told to the level's job while the entity still names the level, which it then leaves
            // (EntityParentBase.RemoveEntity).
            Parent?.EntityRemoved(entity);
            if (entity is EntityBase held && held.Parent == this)
                held.Parent = null;
            return true;
        }

        /// <summary>
        /// Raised when one of the level's entities changed (the views redraw it).
        /// </summary>
        public event System.Action<IEntity, EntityChangeType> EntityChangedInLevel;

        /// <summary>
        /// One of the level's entities changed (part 210's concrete edits tell its parent so): the
        /// level's handlers and its job hear of it.
        /// </summary>
        public void EntityChanged(IEntity entity, EntityChangeType changeType)
        {
            EntityChangedInLevel?.Invoke(entity, changeType);
            Parent?.EntityChanged(entity, changeType);
        }
    }

    public partial class EntityCollection
    {
        public bool Contains(IEntity entity)
        {
            return InnerList.Contains(entity);
        }

        /// <summary>Takes the entity out; false when the collection did not hold it.</summary>
        public bool Remove(IEntity entity)
        {
            if (!InnerList.Contains(entity))
                return false;
            InnerList.Remove(entity);
            return true;
        }
    }
}
