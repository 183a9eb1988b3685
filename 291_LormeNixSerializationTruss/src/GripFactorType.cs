/*
 * Grip factor sources with explicit values 0 to 3; TrussLevel is the default.
 */
namespace LormeNix.Serialization.Truss
{
    public enum GripFactorType
    {
        TrussLevel = 0,
        MemberLevel = 1,
        Point85 = 2,
        One = 3,
    }
}
