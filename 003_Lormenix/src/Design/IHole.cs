using LormeNix.Foundation.Units;

namespace Lormenix.Design
{
    /// <summary>
    /// A hole cut through a member: its centre at X along the member and Y up from its bottom, its
    /// size and shape.
    /// </summary>
    public interface IHole
    {
        float X(LengthMeasurementUnit lengthUnit);

        float Y(LengthMeasurementUnit lengthUnit);

        float Width(LengthMeasurementUnit lengthUnit);

        float Height(LengthMeasurementUnit lengthUnit);

        HoleShape Shape { get; }
    }
}
