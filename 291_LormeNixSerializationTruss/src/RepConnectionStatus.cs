/*
 * Connection status; Inactive is 0 and Unknown is last at 3.
 */
namespace LormeNix.Serialization.Truss
{
    public enum RepConnectionStatus
    {
        Inactive,

        NonStructural,

        Structural,

        Unknown
    }
}
