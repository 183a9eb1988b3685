// The truss design states and the truss build kinds that part 107 reads from a truss's member
// problem: only the members it reads.
namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Where a truss's design stands.
    /// </summary>
    public enum TrussDesignStates
    {
        NotDesigned,
        ErrorState,
        /// <summary>
        /// The truss waits for the analysis to hand it the reactions of its supports.
        /// </summary>
        ProvideDesignReactions,
        // Part 185's states: queued, designed, in design, queued for several versions, and none.
        InQueue,
        Designed,
        DesignInProgress,
        InMultiVersionQueue,
        NONE
    }
}

namespace Daldaren.Shared.DisplayProperties.Truss
{
    /// <summary>
    /// How the program built a truss.
    /// </summary>
    public enum TrussBuildType
    {
        Manual,
        RoofFramingClosure,
        // Part 202: the builds whose top chord (GT) or bottom chord (GB) the roof truss bevels.
        GT,
        GB,
        // Part 004: an outlooker truss, modelled in the roof.
        ModeledRoofTruss,
        // Part 006: a floor truss built as a deep beam (before version 4 of its file).
        FloorDeapBeam,
        // Part 215: a floor truss (its plan view indicators); part 204: the truss header of a wall
        // opening.
        Floor,
        ProductionHeader,
    }
}
