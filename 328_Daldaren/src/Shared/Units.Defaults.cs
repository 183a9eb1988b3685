namespace Daldaren.Shared
{
    // The one-argument conversions that part 080's member drawing calls: lengths in inches, angles
    // in degrees.
    public partial class Units
    {
        public float InternalToDistance(float distance)
        {
            return InternalToDistance(distance, LengthUnits.Inches);
        }

        public float DistanceToInternal(float distance)
        {
            return DistanceToInternal(distance, LengthUnits.Inches);
        }

        public float AngleToInternal(float angle)
        {
            return AngleToInternal(angle, AngleUnits.Degrees);
        }

        // Part 054's hanger engine gives its sizes as doubles.
        public float DistanceToInternal(double distance, LengthUnits convertFrom)
        {
            return DistanceToInternal((float)distance, convertFrom);
        }
    }
}
