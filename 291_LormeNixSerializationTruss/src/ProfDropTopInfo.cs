/*
 * Records drop-top settings for one flat segment index: a flag plus hip thickness and angle. Its
 * constructor takes thickness before angle, the reverse of ProfInfo, whose constructor takes
 * dropHipAngle before dropHipThickness.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class ProfDropTopInfo
    {
        public int? FlatSegmentIndex { get; set; }
        public bool? BDropTop { get; set; }
        public float? DropHipThickness { get; set; }
        public float? DropHipAngle { get; set; }
        public ProfDropTopInfo()
        {
        }
        public ProfDropTopInfo(int? flatSegmentIndex, bool? bDropTop, float? dropHipThickness, float? dropHipAngle)
        {
            this.FlatSegmentIndex = flatSegmentIndex;
            this.BDropTop = bDropTop;
            this.DropHipThickness = dropHipThickness;
            this.DropHipAngle = dropHipAngle;
        }
    }
}
