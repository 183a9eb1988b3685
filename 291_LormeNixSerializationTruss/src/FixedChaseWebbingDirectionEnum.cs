/*
 * Chase webbing directions spaced in steps of ten: 10, 20 and 30.
 */
namespace LormeNix.Serialization.Truss
{
    public enum FixedChaseWebbingDirectionEnum
    {
        FollowWebbing = 10,
        ChaseOut = 20,
        OutsideIn = 30
    }
}
