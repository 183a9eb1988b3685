using System.Collections.Generic;
using LormeNix.DisplayProperties;
using LormeNix.IntegrationInterfaces.Resources;

namespace LormeNix.ModeledTruss.RakingTopChordData
{
    /// <summary>
    /// No explicit values are given, so Yes is 0, No is 1 and Advanced is 2; reordering changes
    /// those numbers.
    /// </summary>
    public enum DropTopOptions
    {
        [LocDisplayName(IntegrationInterfacesString.DropTopPropertyOption_Yes)]
        Yes,
        [LocDisplayName(IntegrationInterfacesString.DropTopPropertyOption_No)]
        No,
        [LocDisplayName(IntegrationInterfacesString.DropTopPropertyOption_Advanced)]
        Advanced,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        Basic = 3,
        BothSides = 4,
        // Read by the truss display properties (part 318) under these names: no drop top (none,
        // standard) is No, both sides BothSides; dropped, left and double are new.
        Dropped = 5,
        Left,
        Double,
    }

    /// <summary>
    /// Start and end are x positions along the chord; depth and width give the outrigger size.
    /// </summary>
    public interface IOutriggerLocation
    {
        float XStart { get; }
        float XEnd { get; }
        float OutriggerDepth { get; }
        float OutriggerWidth { get; }
    }
    /// <summary>
    /// Describes the raking top chord data for a truss
    /// </summary>
    public interface IRakingTopChordData
    {
        /// <summary>
        /// DropTopDistance is read together with this state; the shown contract does not tie it to
        /// any one option.
        /// </summary>
        DropTopOptions DropTopState { get; }
        float DropTopDistance { get; }
        RakingTopChordTypes LeftRakingTopChordType { get; }
        RakingTopChordNotchingApplicationTypes LeftRakingTopChordNotchingApplicationType { get; }
        float LeftRakingTopChordNotchingTolerance { get; }
        /// <summary>
        /// Left and right sides each carry their own chord type, notching type, tolerance and
        /// outrigger list.
        /// </summary>
        List<IOutriggerLocation> LeftRakingTopChordOutriggersLocations { get; }
        RakingTopChordTypes RightRakingTopChordType { get; }
        List<IOutriggerLocation> RightRakingTopChordOutriggersLocations { get; }
        RakingTopChordNotchingApplicationTypes RightRakingTopChordNotchingApplicationType { get; }
        float RightRakingTopChordNotchingTolerance { get; }
        /// <summary>
        /// Each heel offset is paired with an orientation saying whether it is measured in plan or
        /// along the top chord slope.
        /// </summary>
        float LeftHeelOffset { get; }
        float RightHeelOffset { get; }
        MemberSpacingOrientation LeftHeelOffsetOrientation { get; }
        MemberSpacingOrientation RightHeelOffsetOrientation { get; }
    }
}
