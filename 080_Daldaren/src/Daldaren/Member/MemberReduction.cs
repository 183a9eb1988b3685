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
        Thinned
    }    
}
