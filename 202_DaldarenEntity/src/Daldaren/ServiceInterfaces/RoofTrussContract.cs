using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces.Truss;

// The roof truss contract, which no part declares: written from its callers (parts 004, 088, 134) with
// only the members they call. It stands here, above the truss contract it extends (its settings, ends and
// gable status are of part 318), in the namespace every file that names it imports; this part's roof
// truss implements it.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A roof truss of the model: a truss that may back an outlooker span, carry gable end bracing and
    /// hold entities of its own (ledgers, details).
    /// </summary>
    public partial interface IRoofTruss : ITruss, IAllowGableEndBracing, IBackspanSupport, IAllowSelectionInDropBeamTool, IEntityContainer
    {
        /// <summary>
        /// The depth of the bottom chord.
        /// </summary>
        float BCDepth { get; }

        /// <summary>
        /// Whether the truss is a valley rafter.
        /// </summary>
        bool IsValley();

        /// <summary>
        /// Drops the end cuts whose defining entities are no longer in the job (part 088, after a
        /// framing template's entities are made again), and rebuilds the truss if any was dropped.
        /// </summary>
        void CheckTrussEnds();

        /// <summary>
        /// The entities the truss holds, as both its truss profile and its container give them.
        /// </summary>
        new System.Collections.Generic.IEnumerable<IEntity> Entities { get; }
    }
}
