/*
 * The Flags attribute marks these as bits: each failure kind owns one bit, so one value can report
 * several kinds at once, and NO_FAIL (zero) means no bit is set.
 */
namespace LormeNix.Serialization.Truss
{
    [System.Flags]
    public enum SpanFailureMode
    {
        NO_FAIL = 0x0000,
        FAIL_SPAN = 0x0001,
        HORZ_SPAN = 0x0002,
        VERT_REL_SPAN = 0x0004,
        VERT_ABS_SPAN = 0x0008,
        VERT_REL_PANEL = 0x0010,
        PANEL_ABS_PANEL = 0x0020
    }
}
