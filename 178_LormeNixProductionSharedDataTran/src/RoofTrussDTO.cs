/*
 * Adds heel height, left pitches, pitch-break counts and chord size strings to the truss record.
 */
namespace LormeNix.ProductionShared.DataTransferObjects
{
    public class RoofTrussDTO : TrussDTO
    {
        public float HeelHeight { get; set; }
        public float LeftBottomPitch { get; set; }
        public float LeftTopPitch { get; set; }
        public int PitchBreaksBottom { get; set; }
        public int PitchBreaksTop { get; set; }
        public string SizeBC { get; set; }
        public string SizeTC { get; set; }
    }
}
