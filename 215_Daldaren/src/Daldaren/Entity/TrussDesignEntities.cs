using System;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Details;
using LormeNix.Settings;

// The truss design entities that part 318's detail factory reads (the truss designed on its own,
// its members and its details), with only the members it calls.
namespace Daldaren.Entity
{
    /// <summary>
    /// A truss designed on its own, outside a roof or floor: its design, the entities drawn from
    /// the design (its members and details) and its place in the structure.
    /// </summary>
    [Serializable]
    public partial class TrussDesignITruss : EntityBase, ITrussProfile, IModeledTrussFrame, IEntityParent
    {
        private readonly TrussDesignDataCache designDataCache = new TrussDesignDataCache();

        public TrussDesignITruss(IDesignTruss trussDesign)
        {
            TrussDesign = trussDesign;
        }

        public override string EntityName => ((LormeNix.TrussBase.ITruss)TrussDesign)?.Name ?? string.Empty;

        public override string EntityTypeName => nameof(TrussDesignITruss);

        public IDesignTruss TrussDesign { get; set; }

        /// <summary>
        /// The entities drawn from the design: members and details.
        /// </summary>
        public EntityCollection TrussDesignEntities { get; } = new EntityCollection();

        IEnumerable<IEntity> ITrussProfile.TrussDesignEntities => TrussDesignEntities;

        /// <summary>
        /// The truss's offset from its profile's origin, in structure coordinates.
        /// </summary>
        public FPoint MessyOffset { get; set; } = new FPoint(0, 0);

        /// <summary>
        /// The offset of the cap's origin (a capped truss's base) from the truss's.
        /// </summary>
        public FPoint CapOriginOffset { get; set; } = new FPoint(0, 0);

        /// <summary>
        /// The box around the truss's profile, in structure coordinates.
        /// </summary>
        public FRect ProfileExtents { get; set; }

        public ITrussDesignDataCache DesignDataCache => designDataCache;

        public ISettingsContainer<ICommonJobSettings> JobSettingsContainer => ContainingJob as ISettingsContainer<ICommonJobSettings>;

        public bool MDSMUnconsolidateInProgress { get; set; }

        /// <summary>
        /// Adds the entity to those drawn with the truss (part 185 brings a truss file's extra data,
        /// its members and details, onto the truss it belongs to); an entity the truss holds already
        /// is not added twice.
        /// </summary>
        public void AddEntity(IEntity entity)
        {
            if (entity != null && !TrussDesignEntities.Contains(entity))
            {
                TrussDesignEntities.Add(entity);
            }
        }
    }

    /// <summary>
    /// The design changes a truss collects during a command: the trusses whose design entities
    /// are to be made again.
    /// </summary>
    [Serializable]
    public class TrussDesignDataCache : ITrussDesignDataCache
    {
        private readonly List<ITrussProfile> resetDesignEntities = new List<ITrussProfile>();

        public bool? AllUpdatesInCurrentCommand { get; set; }

        public IReadOnlyList<ITrussProfile> ResetDesignEntityNotifications => resetDesignEntities;

        public void AddResetDesignEntityNotification(ITrussProfile trussProfile)
        {
            if (!resetDesignEntities.Contains(trussProfile))
                resetDesignEntities.Add(trussProfile);
        }

        private readonly Dictionary<ITrussProfile, LormeNix.ModeledTruss.ModeledTrussChangeType> updates = new Dictionary<ITrussProfile, LormeNix.ModeledTruss.ModeledTrussChangeType>();

        /// <summary>
        /// The changes noted for each truss during the command, combined.
        /// </summary>
        public IReadOnlyDictionary<ITrussProfile, LormeNix.ModeledTruss.ModeledTrussChangeType> UpdateNotifications => updates;

        public void AddUpdateNotification(ITrussProfile trussProfile, LormeNix.ModeledTruss.ModeledTrussChangeType changeType)
        {
            updates.TryGetValue(trussProfile, out LormeNix.ModeledTruss.ModeledTrussChangeType noted);
            updates[trussProfile] = noted | changeType;
        }

        public bool CreatedInCurrentCommand { get; set; }

        private readonly EntityCollection designEntities = new EntityCollection();

        public IEnumerable<IEntity> DesignEntities
        {
            get
            {
                foreach (IEntity entity in designEntities)
                    yield return entity;
            }
        }
    }

    /// <summary>
    /// The design entities of a truss (part 004's outlooker truss reads its chord members).
    /// </summary>
    public static class TrussDesignEntityExtensions
    {
        /// <summary>
        /// The truss's design entities of the type; where recursive, also those held inside them.
        /// </summary>
        public static IEnumerable<T> DesignEntities<T>(this ITrussProfile truss, bool recursive) where T : class
        {
            foreach (IEntity entity in truss.DesignDataCache.DesignEntities)
            {
                if (entity is T match)
                    yield return match;
                if (recursive && entity is IEntityContainer container)
                {
                    foreach (object inner in container.GetAllEntitiesOfType(typeof(T), true))
                        yield return (T)inner;
                }
            }
        }
    }

    /// <summary>
    /// A member of a truss design, as an entity of its truss.
    /// </summary>
    [Serializable]
    public partial class TrussDesignMember : EntityBase
    {
        public TrussDesignMember(ITrussProfile parentTrussProfile, ITrussMember member)
        {
            this.parentTrussProfile = parentTrussProfile;
            Member = member;
        }

        public override string EntityName => Member?.Label ?? string.Empty;

        public override string EntityTypeName => GetType().Name;

        private readonly ITrussProfile parentTrussProfile;

        /// <summary>The truss it was made for, else the truss it stands under.</summary>
        public ITrussProfile ParentTrussProfile => parentTrussProfile ?? FindParent<ITrussProfile>();

        /// <summary>
        /// The design's member.
        /// </summary>
        public ITrussMember Member { get; }
    }

    /// <summary>
    /// A wood member of a truss design.
    /// </summary>
    [Serializable]
    public partial class TrussDesignWoodMember : TrussDesignMember
    {
        public TrussDesignWoodMember(ITrussProfile parentTrussProfile, ITrussMember member)
            : base(parentTrussProfile, member)
        {
        }
    }

    /// <summary>
    /// A chord member of a truss design (the members an outlooker truss's material is read from).
    /// </summary>
    [Serializable]
    public class TrussDesignChordMember : TrussDesignWoodMember
    {
        public TrussDesignChordMember(ITrussProfile parentTrussProfile, ITrussMember member)
            : base(parentTrussProfile, member)
        {
        }
    }

    /// <summary>
    /// A detail of a truss design (heel, bearing, beam pocket, ...), as an entity of its truss.
    /// </summary>
    [Serializable]
    public class TrussDesignDetail : EntityBase
    {
        public TrussDesignDetail(ITrussProfile parentTrussProfile, ITrussDetail detail)
        {
            ParentTrussProfile = parentTrussProfile;
            Detail = detail;
        }

        public override string EntityName => Detail?.DetailType.ToString() ?? string.Empty;

        public override string EntityTypeName => nameof(TrussDesignDetail);

        public ITrussProfile ParentTrussProfile { get; }

        public ITrussDetail Detail { get; }

        /// <summary>
        /// The detail's place in structure coordinates: its place on the truss moved by the
        /// truss's offset and its cap's.
        /// </summary>
        public FPoint Location
        {
            get
            {
                FPoint offset = ParentTrussProfile.MessyOffset + ParentTrussProfile.CapOriginOffset;
                return new FPoint((float)Detail.Location.X + offset.X, (float)Detail.Location.Y + offset.Y);
            }
        }
    }
}
