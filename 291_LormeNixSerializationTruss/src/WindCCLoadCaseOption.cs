/*
 * SingleEnvelope is 1 and DirectionalEnvelope follows as 2, so zero matches neither.
 */
namespace LormeNix.Serialization.Truss
{
    public enum WindCCLoadCaseOption
    {
        SingleEnvelope = 1,
        DirectionalEnvelope
    }
}
