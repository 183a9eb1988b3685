/*
 * Hinge splice plate choices, with MTH18D as 0 and SMH18D as 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum HingeSplicePlateType
    {
        MTH18D = 0,
        SMH18D
    }
}
