using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;

namespace Daldaren.Member 
{
    /// <summary>
    /// Each value is shown through its localized display name.
    /// </summary>
    public enum MemberReduction
    {
        [LocDisplayName(Strings.ID.MemReductionTypeNone)]
        None,
        [LocDisplayName(Strings.ID.MemReductionBevelledSill)]
        BevelledSill,
        [LocDisplayName(Strings.ID.MemReductionThinned)]
        Thinned,
        // Flags read by part 008's member names (king and inverted members).
        END_REDUCED_MEMBERS = 4,
        INVERTED_REDUCED_MEMBERS = 8,
        // The cuts part 204's wall members are made with (their settings hold them): each on a
        // free bit, as the names are read as flags.
        Uncut = 16,
        Uniform = 32,
        AutoReduction = 64,
        XSlope = 128,
        StraightCut = 256,
        NORMAL_L = 512,
        FitToStructure = 1024,
        Both = 2048,
        // Part 185's framing model export: a member whose long edge is bevelled on its side 1.
        LongEdgeSide1Bevel = 4096,
    }    
}
