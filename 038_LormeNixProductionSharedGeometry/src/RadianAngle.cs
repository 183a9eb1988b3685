using System;

namespace LormeNix.ProductionShared.Geometry
{
    /// <summary>An angle in radians.</summary>
    public partial struct RadianAngle
    {
        private RadianAngle(double value)
        {
            Value = value;
        }

        public double Value { get; }

        public static RadianAngle FromDouble(double radians)
        {
            return new RadianAngle(radians);
        }
    }
}
