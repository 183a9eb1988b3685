namespace LormeNix.Serialization.Truss
{
    // When upgrading to new version, we need to make sure the change dosed not
    // break existing functions.
    // for lvl0 - lvl1 and for lvl1 - lvl2
    public enum UserLevel
    {
        /// <summary>
        /// Levels are numeric masks, Advanced 0x7F and Expert 0xFF.
        /// </summary>
        Standard = 0,
        Advanced = 0x7F,
        Expert = 0xFF
    }
}
