using System;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

// The floor entities that part 006's floor trusses make details against and that parts 021 and 185
// read, which no part declares: a step floor (its settings, StepFloorProperties, are held here) and
// a floor truss accessory (a strongback run through the trusses), with its settings. Written from
// their callers, with only the members called.
namespace Daldaren.Entity
{
    /// <summary>
    /// A step in a floor: the trusses over it drop their top chords by its settings.
    /// </summary>
    public interface IStepFloor : IStructural
    {
        StepFloorProperties Properties { get; }

        /// <summary>
        /// Whether the step's decking slopes (the truss's step follows the decking's underside).
        /// </summary>
        bool HasSlopedStep { get; }

        /// <summary>
        /// The decking that the step's loads are taken on (a floor's default sheathing), or null.
        /// </summary>
        IEntity DeckingForCellLoading { get; }

        /// <summary>
        /// The step's outline in plan.
        /// </summary>
        PolygonN GetPolygon();
    }

    /// <summary>
    /// An accessory of floor trusses (a strongback run through them): its settings, plan outline and
    /// the height of its members' bottoms.
    /// </summary>
    public interface IFloorTrussAccessory : IEntity
    {
        FloorTrussAccessoryProperties AccessoryProperties { get; }

        PolygonN PlanPolygon { get; }

        float MemberBottomHeight { get; }
    }
}

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings of a floor truss accessory: the strongback's material (null: the floor's), and
    /// how far the trusses' strongback details may shift left and right to meet it.
    /// </summary>
    [Serializable]
    public class FloorTrussAccessoryProperties
    {
        public FloorTrussAccessoryProperties(NonDesignMaterialSelection strongbackSelection, float allowedLeftShift, float allowedRightShift)
        {
            StrongbackSelection = strongbackSelection;
            AllowedLeftShift = allowedLeftShift;
            AllowedRightShift = allowedRightShift;
        }

        public NonDesignMaterialSelection StrongbackSelection { get; }

        public float AllowedLeftShift { get; }

        public float AllowedRightShift { get; }
    }
}
