/*
 * Holds one attic segment's polygon as AtticPoint entries, together with a segment type and an
 * index. The constructor takes a non-nullable type and index, so only the parameterless path
 * leaves them null.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class ProfAtticSegPoints
    {
        public List<AtticPoint> FSegPoly { get; set; }
        public AtticProfSegmentTypeEnum? SegmentType { get; set; }
        public int? ISegment { get; set; }
        public ProfAtticSegPoints()
        {
        }
        public ProfAtticSegPoints(List<AtticPoint> fSegPoly, AtticProfSegmentTypeEnum segmentType, int iSegment)
        {
            this.FSegPoly = fSegPoly;
            this.SegmentType = segmentType;
            this.ISegment = iSegment;
        }
    }
}
