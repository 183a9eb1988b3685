/*
 * Values do not follow declaration order: JustAboveFreezing is 1 and JustBelowFreezing is 2,
 * although the latter is declared first.
 */
namespace LormeNix.Serialization.Truss
{
    public enum ThermalFactor
    {
        ASCE_Other = 0,
        ASCE_JustBelowFreezing = 2,
        ASCE_JustAboveFreezing = 1,
        ASCE_ContinuouslyHeated = 3,
        ASCE_IntentionallyBelowFreezing = 4
    }
}
