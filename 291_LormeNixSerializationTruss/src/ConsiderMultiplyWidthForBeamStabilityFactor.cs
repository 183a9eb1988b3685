/*
 * Whether width is multiplied into the beam stability factor: No, Yes or YesHybrid.
 */
namespace LormeNix.Serialization.Truss
{
    public enum ConsiderMultiplyWidthForBeamStabilityFactor
    {
        No,
        Yes,
        YesHybrid,
    }
}
