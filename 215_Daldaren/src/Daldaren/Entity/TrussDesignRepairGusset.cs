using System;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using LormeNix.FabricatedItems;

// The repair gusset of a truss design, as an entity of its truss: what part 215's entity creator
// reads of it (its truss, its repair part and its outline in structure coordinates).
namespace Daldaren.Entity
{
    /// <summary>
    /// A gusset repair of a truss design, as an entity of its truss.
    /// </summary>
    [Serializable]
    public partial class TrussDesignRepairGusset : EntityBase
    {
        public TrussDesignRepairGusset(ITrussProfile parentTrussProfile, IRepairGusset repairGusset)
        {
            ParentTrussProfile = parentTrussProfile;
            RepairGusset = repairGusset;
        }

        public override string EntityName => RepairGusset?.Label ?? string.Empty;

        public override string EntityTypeName => nameof(TrussDesignRepairGusset);

        public ITrussProfile ParentTrussProfile { get; }

        /// <summary>The design's repair part.</summary>
        public IRepairGusset RepairGusset { get; }

        /// <summary>
        /// The gusset's outline in structure coordinates (moved by the truss's offset and its cap's).
        /// </summary>
        public PolygonN Polygon
        {
            get
            {
                FPoint offset = ParentTrussProfile.MessyOffset + ParentTrussProfile.CapOriginOffset;
                return new PolygonN(ElevationTransformUtility.ToStructurePoints(RepairGusset.Polygon, FPoint.NewInstance, offset));
            }
        }
    }
}
