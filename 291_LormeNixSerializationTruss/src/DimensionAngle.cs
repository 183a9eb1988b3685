/*
 * Describes an angle dimension through two lines, a line angle, an intersection, start and end
 * values, a radius and an angle. The geometry is held as float arrays whose lengths are never
 * checked, and the nine-argument constructor stores each array by reference, so the caller shares
 * them.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class DimensionAngle
    {
        public DimensionAngle()
        {

        }
        public DimensionAngle(float[] line1, float[] line2, float[] lineAngle, float[] interSec, float[] startAngle, float[] endAngle, float? radius, float? angle, bool? complete)
        {
            Line1 = line1;
            Line2 = line2;
            LineAngle = lineAngle;
            InterSec = interSec;
            StartAngle = startAngle;
            EndAngle = endAngle;
            Radius = radius;
            Angle = angle;
            Complete = complete;
        }

        public float[] Line1 { get; set; }
        public float[] Line2 { get; set; }
        public float[] LineAngle { get; set; }
        public float[] InterSec { get; set; }
        public float[] StartAngle { get; set; }
        public float[] EndAngle { get; set; }

        public float? Radius { get; set; }
        public float? Angle { get; set; }
        public bool? Complete { get; set; }
    }
}
