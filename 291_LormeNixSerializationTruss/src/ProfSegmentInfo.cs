/*
 * Describes one profile segment: its angle, length and panel count, two flags, an attic segment
 * type, and an AtticMultipleSegments reference for sub-segments. Every value member is nullable.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class ProfSegmentInfo
    {
        public float? SegAngle { get; set; }
        public float? ProfSegmentLength { get; set; }
        public int? NumPanels { get; set; }
        public bool? UserModified { get; set; }
        public bool? AtticSegment { get; set; }
        public AtticProfSegmentTypeEnum? AtticProfSegmentType { get; set; }
        public AtticMultipleSegments AtticMultipleSubSegments { get; set; }
        public ProfSegmentInfo()
        {
        }
        /// <summary>
        /// The first parameter is named setAngle and is stored in SegAngle, so a call using named
        /// arguments must write setAngle; writing segAngle fails to compile.
        /// </summary>
        public ProfSegmentInfo(
            float? setAngle,
            float? profSegmentLength,
            int? numPanels,
            bool? userModified,
            bool? atticSegment,
            AtticProfSegmentTypeEnum? atticProfSegmentType,
            AtticMultipleSegments atticMultipleSubSegments)
        {
            this.SegAngle = setAngle;
            this.ProfSegmentLength = profSegmentLength;
            this.NumPanels = numPanels;
            this.UserModified = userModified;
            this.AtticSegment = atticSegment;
            this.AtticProfSegmentType = atticProfSegmentType;
            this.AtticMultipleSubSegments = atticMultipleSubSegments;
        }
    }
}
