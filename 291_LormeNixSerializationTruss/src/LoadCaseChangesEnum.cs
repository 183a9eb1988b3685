/*
 * Load case change state: NO_CHANGES is 0 and DOL_CHANGED is 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum LoadCaseChangesEnum
    {
        NO_CHANGES = 0,
        DOL_CHANGED = 1
    }
}
