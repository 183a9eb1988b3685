/*
 * CAM finesse levels from UNDEFINED (0) through the recutting options; LAST_FINESSE, at 6, closes
 * the list.
 */
namespace LormeNix.Serialization.Truss
{
    public enum CAMFinesse
    {
        UNDEFINED,
        NO_CUTTING_CHANGE,
        CUTTING_MODIFIED,
        TOP_CHORD_LENGTH_RECUTTING,
        CHORD_LENGTH_RECUTTING,
        CHORD_AND_WEB_LENGTH_RECUTTING,
        LAST_FINESSE,
    };
}
