/*
 * X1 to X4 take values 1 to 4, matching their digits, so zero is none of them.
 */
namespace LormeNix.Serialization.Truss
{
    public enum SolarConnectionPerpendicularSpacings
    {
        X1 = 1,
        X2,
        X3,
        X4
    }
}
