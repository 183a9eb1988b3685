/*
 * CAM methods: UNKNOWN is 0, and LAST_METHOD, at 3, ends the list.
 */
namespace LormeNix.Serialization.Truss
{
    public enum CAMMethod
    {
        UNKNOWN,
        PARABOLIC,
        REVERSE_DEFLECTION,
        LAST_METHOD,
    };
}
