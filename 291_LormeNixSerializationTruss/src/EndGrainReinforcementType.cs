/*
 * UpliftOnly is 0, so it is the default of an unset field; Always is 1 and No is 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum EndGrainReinforcementType
    {
        UpliftOnly = 0,
        Always,
        No
    }
}
