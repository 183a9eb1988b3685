/*
 * Ceiling state: stiff (0), flexible (1) or no ceiling (2).
 */
namespace LormeNix.Serialization.Truss
{
    public enum CEILING_STATE
    {
        CS_STIFF_CEILING,
        CS_FLEXIBLE_CEILING,
        CS_NO_CEILING
    }
}
