/*
 * Kinds of parameter value; Distance is 0 and the default.
 */
namespace LormeNix.Serialization.Truss
{
    public enum ParameterType
    {
        Distance,
        FloatValue,
        MemberDepth,
        PositiveVariable,
        NegativeVariable
    }
}
