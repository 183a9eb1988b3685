using System.Collections.Generic;

namespace LormeNix.ModeledTruss.RakingTopChordData
{
    /// <summary>
    /// One segment of a raking top chord between its x start and x end. The outrigger list has a
    /// setter, unlike the whole-chord data.
    /// </summary>
    public interface IRakingTopChordSegmentData
    {
        float RakingTopChordSegmentXStart { get; }
        float RakingTopChordSegmentXEnd { get; }
        RakingTopChordTypes RakingTopChordSegmentType { get; }
        RakingTopChordNotchingApplicationTypes RakingTopChordSegmentNotchingApplicationType { get; }
        float RakingTopChordSegmentNotchingTolerance { get; }
        List<IOutriggerLocation> RakingTopChordSegmentOutriggersLocations { get; set; }
    }
    /// <summary>
    /// Plan measures horizontally; TopChordSlope measures along the sloped chord.
    /// </summary>
    public enum MemberSpacingOrientation
    {
        Plan,
        TopChordSlope,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        Outside = 2,
        // Read by the truss display properties (part 318) under these names.
        Perpendicular,
    }

    public enum RakingTopChordNotchingApplicationTypes
    {
        FactoryCut,
        SiteCut,
        Loose,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        None = 3,
        // Read by the truss display properties (part 318) under these names.
        AlwaysNotch,
        AlwaysNotchLongSide,
        ApplyNoNotching,
        ApplyNotchingBetweenTopchord,
        ApplyNotchingToStackedChord,
        ClosedFromInside,
        ClosedFromOutside,
        NotchInRange,
        NotchVertical,
    }

    public enum RakingTopChordTypes
    {
        None,
        OverhangOnly,
        PartialChord,
        EntireChord,
        // Read by the truss display properties (part 318) under these names.
        Auto,
        BCInTension,
        Disabled,
        EndOnly,
        ExteriorTC,
        InteriorTC,
        KingPost,
        Notched,
        RakedTop,
        SimpleCut,
        Split,
        Springer,
        Square,
    }

    /// <summary>
    /// Adds the name of the scheme the raking top chord data came from.
    /// </summary>
    public interface ISchemedRakingTopChordData : IRakingTopChordData
    {
        string SchemeUsed { get; }
    }
}
