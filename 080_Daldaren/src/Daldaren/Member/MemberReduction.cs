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
        INVERTED_REDUCED_MEMBERS = 8
    }    
}
