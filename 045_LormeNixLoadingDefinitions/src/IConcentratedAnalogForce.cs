/*
 * A point force whose normal magnitude the shear diagram adds as a step.
 */
namespace LormeNix.LoadingDefinitions
{
    public interface IConcentratedAnalogForce : IAnalogForce
    {
        float MagnitudeNormal { get; }
    }
}
