using LormeNix.Foundation.Utilities;

namespace LormeNix.EntityTypes
{
    /// <summary>
    /// Each NameTag is a string key carrying the ELR_ prefix.
    /// </summary>
    public enum EntityLocationRegion
    {
        [NameTag("ELR_Roof")]
        Roof    = 0,
        [NameTag("ELR_Ceiling")]
        Ceiling = 1,
        [NameTag("ELR_Floor")]
        Floor   = 2,
        [NameTag("ELR_Wall")]
        Wall    = 3,
        // Part 189's names (the North American truss helper), each a new value after the ones above.
        Attic,
        BearingArea,
        Overhang,
    }
}
