/*
 * How code is interpreted: liberal, moderate or conservative, values 0 to 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum CODE_INTERPRETATION
    {
        CI_LIBERAL,
        CI_MODERATE,
        CI_CONSERVATIVE
    };
}
