using System;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

// The floor entities that part 006's floor trusses make details against and that parts 021 and 185
// read, which no part declares: a step floor (its settings, StepFloorProperties, are held here); the
// floor truss accessory and its settings are in part 323 (AddinContracts.cs). Written from their
// callers, with only the members called.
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
}
