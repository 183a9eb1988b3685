/*
 * A load spread from Start to End with normal and axial intensities at each end, treated as linear
 * in between by the shear code.
 */
namespace LormeNix.LoadingDefinitions
{
    public interface IDistributedAnalogLoad : IAnalogLoad, IAnalogForce
    {
        float Start { get; }

        float End { get; }

        float StartMagnitudeNormal { get; }

        float StartMagnitudeAxial { get; }

        float EndMagnitudeNormal { get; }

        float EndMagnitudeAxial { get; }
    }
}
