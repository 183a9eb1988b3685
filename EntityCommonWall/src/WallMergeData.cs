using Daldaren.Geometry;

namespace Daldaren.Entity
{
    /// <summary>
    /// What a wall merge hands to the components of a merged wall: the offset of that wall along the
    /// merged one, its old and the new reference segment, and whether the merged wall replaces it.
    /// </summary>
    public class WallMergeData
    {
        public float offsetAdjustment;

        public LineSeg oldRefSeg;

        public LineSeg newRefSeg;

        public bool isReplacing;

        public WallMergeData(float offsetAdjustment, LineSeg oldRefSeg, LineSeg newRefSeg, bool isReplacing)
        {
            this.offsetAdjustment = offsetAdjustment;
            this.oldRefSeg = oldRefSeg;
            this.newRefSeg = newRefSeg;
            this.isReplacing = isReplacing;
        }
    }
}
