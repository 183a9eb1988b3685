/*
 * Joint constraint kinds: None is 0, Displacement 1 and Force 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum JointConstraintType
    {
        None = 0, 
        Displacement = 1, 
        Force = 2
    }
}
