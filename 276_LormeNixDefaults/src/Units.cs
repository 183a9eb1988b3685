using LormeNix.Foundation.Units;

namespace LormeNix.Defaults
{
    /// <summary>
    /// The units the user currently works in. The analysis results (part 221) take their force and
    /// moment tolerances in them.
    /// </summary>
    public class Units
    {
        private static readonly Units current = new Units();

        public static Units Current
        {
            get { return current; }
        }

        public ForceMeasurementUnit ForceMeasurementUnit { get; set; } = ForceMeasurementUnit.Pound;

        public MomentMeasurementUnit MomentMeasurementUnit { get; set; } = MomentMeasurementUnit.PoundsInch;
    }
}
