/*
 * A point load whose Location the shear code divides by the slope cosine.
 */
namespace LormeNix.LoadingDefinitions
{
    public interface IConcentratedAnalogLoad : IConcentratedAnalogForce, IAnalogForce, IAnalogLoad
    {
        float Location { get; }

        float MagnitudeAxial { get; }
    }
}
