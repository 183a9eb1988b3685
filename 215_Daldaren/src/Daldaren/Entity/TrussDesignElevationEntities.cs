using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using LormeNix.Analogs;
using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;
using LormeNix.TrussBase;

// The design entities that part 215's entity creator makes for a truss's elevation (written from its
// calls): joints with their design results, notes, loads, lateral bracing, connectors, reference
// lines and brace drawings.
namespace Daldaren.Entity
{
    public partial class TrussDesignJoint : IContainTrussDesignResults
    {
        private readonly List<KeyValuePair<IDesignResultItem, Guid>> designInfo = new List<KeyValuePair<IDesignResultItem, Guid>>();

        /// <summary>The design results shown with the joint, each with the entity it selects.</summary>
        public IEnumerable<KeyValuePair<IDesignResultItem, Guid>> DesignInfo => designInfo;

        /// <summary>
        /// The joint's place in structure coordinates (moved by its truss's offset and its cap's);
        /// null for a joint with no point.
        /// </summary>
        public FPoint Location
        {
            get
            {
                if (Joint?.Point == null)
                    return null;
                ITrussProfile truss = Parent as ITrussProfile;
                FPoint offset = truss == null ? new FPoint(0, 0) : truss.MessyOffset + truss.CapOriginOffset;
                return Joint.Point.ToStructurePoint(FPoint.NewInstance, offset);
            }
        }

        /// <summary>Drops the joint's design results of the kind.</summary>
        public void ResetDesignInformation<T>() where T : IDesignResultItem
        {
            designInfo.RemoveAll(info => info.Key is T);
        }

        public void AddDesignInfo(IDesignResultItem item, Guid selection)
        {
            designInfo.Add(new KeyValuePair<IDesignResultItem, Guid>(item, selection));
        }
    }

    /// <summary>
    /// A joint of the engine's analysis that the truss's analog does not show (a fictitious joint),
    /// holding its design results.
    /// </summary>
    [Serializable]
    public class TrussDesignJointData : TrussDesignJoint
    {
        public TrussDesignJointData(IJoint2 joint) : base(joint)
        {
        }

        public override string EntityTypeName => nameof(TrussDesignJointData);
    }

    /// <summary>
    /// Finds the design joints already made for the analog's joints.
    /// </summary>
    public static class TrussDesignJointUtility
    {
        /// <summary>The angle (radians) brought into [0, 2π) (the repair scab's label reads it).</summary>
        public static float StandardizeAngle(float angle)
        {
            double full = 2 * Math.PI;
            double standard = angle % full;
            return (float)(standard < 0 ? standard + full : standard);
        }

        // The compare info: the cached joints by the analog joint number, kept while one set of
        // joints is matched.
        private static Dictionary<int, TrussDesignJoint> byNumber;

        /// <summary>
        /// The design joint of the joint among those: the one of the same joint, else the one of the
        /// same joint number.
        /// </summary>
        public static TrussDesignJoint GetExisting(IEnumerable<TrussDesignJoint> joints, IJoint2 joint)
        {
            List<TrussDesignJoint> list = joints.ToList();
            TrussDesignJoint same = list.FirstOrDefault(j => j.Joint == joint);
            if (same != null || joint == null)
                return same;
            if (byNumber == null)
            {
                byNumber = new Dictionary<int, TrussDesignJoint>();
                foreach (TrussDesignJoint j in list.Where(j => j.Joint != null && !(j is TrussDesignJointData)))
                {
                    if (!byNumber.ContainsKey(j.Joint.iID))
                        byNumber[j.Joint.iID] = j;
                }
            }
            byNumber.TryGetValue(joint.iID, out TrussDesignJoint found);
            return found;
        }

        /// <summary>Forgets the joints matched so far.</summary>
        public static void ClearCompareInfo()
        {
            byNumber = null;
        }
    }

    /// <summary>A note of the design (the engine's note table), as an entity of its truss.</summary>
    [Serializable]
    public class TrussDesignNote : EntityBase
    {
        public TrussDesignNote(INoteDesignResultItem note)
        {
            Note = note;
        }

        public INoteDesignResultItem Note { get; }

        public override string EntityName => Note?.Message ?? string.Empty;

        public override string EntityTypeName => nameof(TrussDesignNote);
    }

    /// <summary>A load of the design (a row of the engine's loading table).</summary>
    [Serializable]
    public class TrussDesignLoad : EntityBase, ITrussDesignLoad
    {
        public TrussDesignLoad(ILoadDesignResultItem loadDesignResultItem)
        {
            LoadDesignResultItem = loadDesignResultItem;
        }

        public ILoadDesignResultItem LoadDesignResultItem { get; }

        public override string EntityName => nameof(TrussDesignLoad);

        public override string EntityTypeName => nameof(TrussDesignLoad);
    }

    /// <summary>The design's loads, held together in the elevation.</summary>
    [Serializable]
    public class TrussDesignLoadContainer : EntityBase, IEntityParent
    {
        private readonly EntityCollection loads = new EntityCollection();

        public IEnumerable<IEntity> InternalEntities => loads;

        public override IEnumerable<IEntity> Entities => loads;

        public void Add(TrussDesignLoad load)
        {
            load.Parent = this;
            loads.Add(load);
        }

        public override string EntityName => nameof(TrussDesignLoadContainer);

        public override string EntityTypeName => nameof(TrussDesignLoadContainer);
    }

    /// <summary>A member the design asks a lateral bracing for (the engine's member table).</summary>
    [Serializable]
    public class TrussDesignLateralBracing : EntityBase
    {
        public TrussDesignLateralBracing(IMemberDesignResultItem result)
        {
            Result = result;
            Member = result.GetMember();
        }

        public IMemberDesignResultItem Result { get; }

        public ITrussMember Member { get; }

        public override string EntityName => Result?.Bracing ?? string.Empty;

        public override string EntityTypeName => nameof(TrussDesignLateralBracing);
    }

    /// <summary>A connector (hanger, ...) of the truss's pieces, as an entity of its truss.</summary>
    [Serializable]
    public class TrussDesignConnector : EntityBase
    {
        public TrussDesignConnector(ITrussProfile parentTruss, IExternalConnectionInfo connection)
        {
            ParentTruss = parentTruss;
            Connection = connection;
        }

        public ITrussProfile ParentTruss { get; }

        public IExternalConnectionInfo Connection { get; }

        public override string EntityName => nameof(TrussDesignConnector);

        public override string EntityTypeName => nameof(TrussDesignConnector);
    }

    /// <summary>A reference line of the design (one of its non-fabricated members).</summary>
    [Serializable]
    public class TrussDesignReferenceLine : EntityBase
    {
        public TrussDesignReferenceLine(ITrussProfile parentTruss, ITrussMember member)
        {
            ParentTruss = parentTruss;
            Member = member;
        }

        public ITrussProfile ParentTruss { get; }

        public ITrussMember Member { get; }

        public override string EntityName => Member?.Label ?? string.Empty;

        public override string EntityTypeName => nameof(TrussDesignReferenceLine);
    }

    /// <summary>The drawing of a brace the truss helper gives for a truss's chords.</summary>
    [Serializable]
    public class TrussDesignChordBraceDrawingEntity : EntityBase
    {
        public TrussDesignChordBraceDrawingEntity(IBraceDrawingInfo braceDrawingInfo)
        {
            BraceDrawingInfo = braceDrawingInfo;
        }

        public IBraceDrawingInfo BraceDrawingInfo { get; }

        public override string EntityName => nameof(TrussDesignChordBraceDrawingEntity);

        public override string EntityTypeName => nameof(TrussDesignChordBraceDrawingEntity);
    }

    /// <summary>The drawing of a brace the truss helper gives for a truss's webs.</summary>
    [Serializable]
    public class TrussDesignWebBraceDrawingEntity : TrussDesignChordBraceDrawingEntity
    {
        public TrussDesignWebBraceDrawingEntity(IBraceDrawingInfo braceDrawingInfo) : base(braceDrawingInfo)
        {
        }

        public override string EntityTypeName => nameof(TrussDesignWebBraceDrawingEntity);
    }

    /// <summary>The truss profile as the parent its design entities are removed from.</summary>
    internal static class TrussProfileNotifications
    {
        public static void EntityRemoved(this ITrussProfile trussProfile, IEntity entity)
        {
            (trussProfile as IEntityParent)?.EntityRemoved(entity);
        }
    }
}
