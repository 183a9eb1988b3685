using System.Collections.Generic;
using System.Drawing;

namespace LormeNix.ProductionShared.DataTransferObjects
{
    /// <summary>
    /// A notch, kerf or other cut-out taken from a member.
    /// </summary>
    public class ReductionDTO
    {
        public ReductionType ReductionType { get; set; }
        public FaceType NotchFace { get; set; }
        public float Length { get; set; }
        public float Width { get; set; }
        public float Depth { get; set; }
        public float XLocation { get; set; }
        public float YLocation { get; set; }
        public float ZLocation { get; set; }
        public float XRotation { get; set; }
        public float YRotation { get; set; }
        public float ZRotation { get; set; }
        public List<PointF> Points { get; set; }
    }

    public enum ReductionType
    {
        Notch,
        Kerf,
        Scarf,
        SinglePly,
        Fabricated
    }
}
