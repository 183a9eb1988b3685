namespace LormeNix.Serialization.Truss
{
    /// Used to display the type of FORCE on the member
    /// Zero Force - Actually should not happen
    /// BEND_ONLY - Force is only on the BENDING (no Axial)
    /// COMP_ONLY - Force is only on the COMPRESSION (no bending)
    /// TENS_ONLY - Force is only on the TENSION  (no bending)
    /// BEND_N_COMP - Bending and Compression is ON
    /// BEND_N_TEN - Bending and Tension is on
    public enum ForceTag
    {
        /// <summary>
        /// Codes run 0 to 6 and are compared as numbers, so keep them fixed.
        /// </summary>
        FT_ZERO_FORCE = 0,
        FT_BEND_ONLY = 1,
        FT_COMP_ONLY = 2,
        FT_TENS_ONLY = 3,
        FT_BEND_N_COMP = 4,
        FT_BEND_N_TEN = 5,
        FT_OTHER_FORCE = 6,
    }
}
