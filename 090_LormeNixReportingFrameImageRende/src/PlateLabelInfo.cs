/*
 * Holds a plate's name, type, angle in radians and inversion flag, and formats them as a one-line
 * label.
 */
using System;
using System.Text;

namespace LormeNix.Reporting.FrameImageRenderer
{
    struct PlateLabelInfo
    {
        public String PlateName;
        public String PlateType;
        public double Angle;
        public Boolean IsInverted;

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("{0} ({1})", this.PlateName, this.PlateType);

            // Only an exactly zero angle is left out; a tiny nonzero one still prints as 0
            // degrees.
            if (this.Angle != 0)
            {
                // Radians become degrees, so PI/2 gives " @ 90 degrees".
                sb.AppendFormat(" @ {0:F0} degrees", (this.Angle / System.Math.PI) * 180);
            }

            if (this.IsInverted)
            {
                sb.Append(" [Inverted]");
            }

            return sb.ToString();
        }
    }
}
