/*
 * Removal reasons 1 to 10; EXISTS is -1, so default(RemovalState) is UNKNOWN_REMOVAL, not EXISTS.
 */
namespace LormeNix.Serialization.Truss
{
    public enum RemovalState
    {
        EXISTS = -1,
        UNKNOWN_REMOVAL = 0,
        GABLE_REMOVAL,
        OLD_GABLE_REF_REMOVAL,
        USER_EDIT_REMOVAL,
        REMOVED_TOP_STUB,
        REMOVED_SPEED_WEB,
        TEMP_REMOVED_SPEED_WEB,
        ADDED_BY_SPEED_WEB,
        TEMP_ADDED_SPEED_WEB,
        REMOVED_FOR_DROP_TOP,
        REMOVED_FOR_DROP_TOP_NON_HEEL,
    }
}
