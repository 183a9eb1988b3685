using System;
using Daldaren.ServiceInterfaces;
using LormeNix.Pieces;

// The connector plate of a truss design, as an entity of its truss: what part 215's entity creator
// reads of it (its truss, its plated connection and whether it is a hinge plate).
namespace Daldaren.Entity
{
    /// <summary>
    /// A connector plate of a truss design, as an entity of its truss.
    /// </summary>
    [Serializable]
    public class TrussDesignPlate : EntityBase
    {
        public TrussDesignPlate(ITrussProfile parentTruss, IPlatedConnection plate)
        {
            ParentTruss = parentTruss;
            Plate = plate;
        }

        public override string EntityName => nameof(TrussDesignPlate);

        public override string EntityTypeName => nameof(TrussDesignPlate);

        public ITrussProfile ParentTruss { get; }

        /// <summary>The design's plated connection.</summary>
        public IPlatedConnection Plate { get; }

        /// <summary>Whether the plate is a hinge plate (a hinge's shear plate, or a failed one).</summary>
        public bool IsHingePlate => Plate != null && (Plate.IsHingeShearPlate || Plate.IsFailedHingePlate);
    }
}
