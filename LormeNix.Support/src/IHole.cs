using LormeNix.Foundation.Units;

namespace LormeNix.Support
{
    /// <summary>
    /// A hole cut through a member, at X along it and Width wide.
    /// </summary>
    public interface IHole
    {
        float X(LengthMeasurementUnit lengthUnit);

        float Width(LengthMeasurementUnit lengthUnit);
    }
}
