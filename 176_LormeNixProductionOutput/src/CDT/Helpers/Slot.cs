/*
 * A horizontal span, StartX to EndX, holding the scheme used for derived values. CenterX and Width
 * are recomputed on every read, following any change to either end.
 */
using LormeNix.Production.Output.CDT.Utilities;

namespace LormeNix.Production.Output.CDT.Helpers
{
    public class Slot
    {
        public Slot(CDTValue startX, CDTValue endX , CDTScheme scheme)
        {
            StartX = startX;
            EndX = endX;
            Scheme = scheme;
        }

        public CDTValue StartX { get; set; }

        public CDTValue EndX { get; set; }

        public CDTValue CenterX
        {
            get
            {
                // Midpoint of raw values: start 2, end 8 gives 5, rewrapped as a CDTValue.
                return CDTHelper.CreateValue((StartX.Value + EndX.Value) / 2, Scheme);
            }
        }
        public CDTValue Width
        {
            get
            {
                return EndX - StartX;
            }
        }

        public CDTScheme Scheme { get; set; }

        public bool Contains(Slot other)
        {
            // Inclusive within Tolerance.Distance: a 2–8 slot contains 3–5 and 2–8, not 1–5.
            return LormeNix.ProductionShared.Geometry.NumericComparisonHelper.IsGreaterThanOrEqual(other.StartX.Value, StartX.Value, LormeNix.ProductionShared.Geometry.Tolerance.Distance)
                && LormeNix.ProductionShared.Geometry.NumericComparisonHelper.IsLessThanOrEqual(other.EndX.Value, EndX.Value, LormeNix.ProductionShared.Geometry.Tolerance.Distance);
        }
    }
}
