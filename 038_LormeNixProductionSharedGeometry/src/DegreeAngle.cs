// Added to the production geometry (part 038) for the BTL writer (part 174), which calls these.
using System;

namespace LormeNix.ProductionShared.Geometry
{
    /// <summary>An angle in degrees.</summary>
    public struct DegreeAngle
    {
        private DegreeAngle(double value)
        {
            Value = value;
        }

        public double Value { get; }

        public static DegreeAngle FromDouble(double degrees)
        {
            return new DegreeAngle(degrees);
        }
    }

    public partial struct RadianAngle
    {
        public static RadianAngle PiOverTwo => FromDouble(Math.PI / 2.0);

        public DegreeAngle InDegrees => DegreeAngle.FromDouble(Value * 180.0 / Math.PI);

        public static RadianAngle FromDegrees(DegreeAngle degrees)
        {
            return FromDouble(degrees.Value * Math.PI / 180.0);
        }
    }
}
