/*
 * Describes one line of fasteners between two 2D points, with its category, fastener kind, spacing
 * and end gap, a Z coordinate, fastener size and the members at head and tail.
 */
using System.Drawing;
namespace LormeNix.ProductionShared.DataTransferObjects
{
    public class NailingLine
    {
        public NailingLineCategory Category { get; set; }
        /// <summary>
        /// Typed as FastenerType, so it may hold Screw or Bolt despite its name.
        /// </summary>
        public FastenerType NailingType { get; set; }
        public float NailingSpacing { get; set; }
        public float FastenerEndGap { get; set; }
        public PointF StartPoint { get; set; }
        public PointF EndPoint { get; set; }
        public bool LooseFasteners { get; set; }
        public float MaximumNailSpacing { get; set; }
        public float ZCoordinate { get; set; }
        public float NailingLength { get; set; }
        public float NailingDiameter { get; set; }
        /// <summary>
        /// Both members are named by label strings and must be found by label.
        /// </summary>
        public string LabelOfMemberAtNailHead { get; set; }
        public string LabelOfMemberAtNailTail { get; set; }

    }

}
