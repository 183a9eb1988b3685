/*
 * Check types: NO_CHECK is -1, and the rest run explicitly from 0 to 4.
 */
namespace LormeNix.Serialization.Truss
{
    public enum CheckTypeEnum
    {
        NO_CHECK = -1,
        REACTION_CHK = 0,
        STRESS_CHK = 1,
        DEFL_CHK = 2,
        STRESS_AND_DEFL_CHK = 3,
        INSTALLATION_CHK = 4,
    }
}
