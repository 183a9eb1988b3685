namespace LormeNix.Serialization.Truss
{
    //Note when adding enumerations here
    //Editor and jig (set in SETMOD)  PARAAN=xx  xx never set
    //Solver          (held in modind.origin)
    public enum LoadCaseOriginEnum
    {
        /// <summary>
        /// Origins are separate bits and may be combined; NONAME 0 means no origin bit is set.
        /// </summary>
        NONAME = 0,
        AUTO = 0x1, EDIT = 0x2, CANTILEVER = 0x4/*Not used*/, LD1_LAYOUT = 0x8,
        /// <summary>
        /// Bits 0x10 and 0x100 to 0x2000 are not assigned here.
        /// </summary>
        LOAD2 = 0x20, MODIFIED = 0x40, SEED = 0x80, EDIT_INDIVIDUAL_LC = 0x4000, TEMP = 0x8000, DALDAREN = 0x200000,
        READONLY = 0x400000, REVERSAL = 0x800000/*Never set but available*/,
        SOLAR_DESIGN_LC = 0x1000000/*Editor*/, SNOW_PATTERN_LC = 0x2000000/*Editor*/, SNOW_PARTIAL_LC = 0x4000000/*Editor*/
    }
}
