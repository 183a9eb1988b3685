/*
 * Direction passed to ISimpleMember.View: local axes, global axes, then elevation.
 */
namespace Daldaren.Member 
{
    public enum ViewDirection
    {
        LocalX = 0,
        LocalY = 1,
        LocalZ = 2,
        GlobalX = 3,
        GlobalY = 4,
        GlobalZ = 5,
        Elevation = 6
    }
}
