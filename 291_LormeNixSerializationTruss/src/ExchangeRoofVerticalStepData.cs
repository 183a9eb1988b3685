/*
 * Carries the settings of a roof vertical step detail as nullable values behind the
 * ITrussDetailData interface: offsets, style, slope method, pitch, run and a filler flag.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class ExchangeRoofVerticalStepData : ITrussDetailData
    {
        public float? VerticalOffsetDistance { get; set; }
        public float? BottomChordAdjustmentDistance { get; set; }
        public VerticalStepStyle? Style { get; set; }
        public VerticalStepSlopeMethod? SlopeMethod { get; set; }
        public float? Pitch { get; set; }
        public float? Run { get; set; }
        public bool? IncludeFiller { get; set; }

        public ExchangeRoofVerticalStepData()
        {
        }
        /// <summary>
        /// Stores each argument as given. Pitch and Run are not tied to SlopeMethod here, so all
        /// three are kept whatever their values.
        /// </summary>
        public ExchangeRoofVerticalStepData(float? verticalOffsetDistance, float? bottomChordAdjustmentDistance, VerticalStepStyle? style, VerticalStepSlopeMethod? slopeMethod, float? pitch, float? run, bool? includeFiller)
        {
            VerticalOffsetDistance = verticalOffsetDistance;
            BottomChordAdjustmentDistance = bottomChordAdjustmentDistance;
            Style = style;
            SlopeMethod = slopeMethod;
            Pitch = pitch;
            Run = run;
            IncludeFiller = includeFiller;
        }
    }
}
