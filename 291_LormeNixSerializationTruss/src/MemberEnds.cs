/*
 * Which member ends apply: None 0, EndZero 1, EndOne 2, Both 3.
 */
namespace LormeNix.Serialization.Truss
{
    public enum MemberEnds
    {
        None,
        EndZero,
        EndOne,
        Both
    }
}
