/*
 * The sign of the value gives the limit direction: below is -1, none is 0 and above is 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum JointConstraintRange
    {
        LessThanLimit = -1, NoLimit = 0, GreaterThanLimit = 1
    }
}
