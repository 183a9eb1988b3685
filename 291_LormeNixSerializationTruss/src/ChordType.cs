/*
 * Chord kinds from CT_NULL_CHORD at 0 to CT_CHORD_BRACE at 14. The values are implicit, so
 * inserting an entry renumbers every later one.
 */
namespace LormeNix.Serialization.Truss
{
    public enum ChordType
    {
        CT_NULL_CHORD,
        CT_TOP_CHORD,
        CT_BOT_CHORD,
        CT_WEB_CHORD,
        CT_INT_CHORD,
        CT_WALP_CHORD,
        CT_OTHER_CHORD,
        CT_MATRIX_CHORD,
        CT_USP_JOINTER,
        CT_FICTIVE,
        CT_STUD_CHORD,
        CT_LINTEL_CHORD,
        CT_SILL_CHORD,
        CT_WALLPLATE_CHORD,
        CT_CHORD_BRACE
    }
}
