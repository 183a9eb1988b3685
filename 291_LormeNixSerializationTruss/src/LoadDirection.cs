/*
 * Load directions. UNDEFINED is -1, so G_DOWN is 0 and G_COUNTERCLOCKWISE is 9.
 */
namespace LormeNix.Serialization.Truss
{
    public enum LoadDirection
    {
        UNDEFINED = -1, G_DOWN, G_UP, G_RIGHT, G_LEFT, N_DOWN, N_UP, P_RIGHT, P_LEFT, G_CLOCKWISE, G_COUNTERCLOCKWISE
    }
}
