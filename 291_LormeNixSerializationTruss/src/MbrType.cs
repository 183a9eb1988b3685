/*
 * Member-type flags from 0x0001 to 0x20000; no member uses 0x0200.
 */
namespace LormeNix.Serialization.Truss
{
    [System.Flags]
    public enum MbrType
    {
        NONE_MBR = 0,
        COMPRESSION_MBR = 0x0001,
        TENSION_MBR = 0x0002,
        SQUARE_CUT_MBR = 0x0004,                // not used
        TURBOWEB_CUT_MBR = 0x0008,      // not used
        VERT_MBR = 0x0010,
        CONT_MBR = 0x0020,
        STACKED_MBR = 0x0040,
        STACKED_SHORT_MBR = 0x0080,
        STACKED_THRU_MBR = 0x0100,
        STACKED_OUTER_MBR = 0x0400,             // new, dodge ttoy bit
        SPLIT_ABV_MBR = 0x0800,
        SPLIT_BEL_MBR = 0x1000,
        MAIN_MBR = 0x2000,
        SPLICED_MBR = 0x4000,

        DUPLICATE_MBR = 0x8000,
        IJOIST_FLANGE_MBR = 0x10000,
        PASS_THRU_WEB = 0x20000,
        /// <summary>
        /// Equals 0x1800; (value &amp; SPLIT_MBR) != 0 matches either split bit, while
        /// HasFlag(SPLIT_MBR) needs both.
        /// </summary>
        SPLIT_MBR = SPLIT_ABV_MBR | SPLIT_BEL_MBR // for quoting loads purposes
    }
}
