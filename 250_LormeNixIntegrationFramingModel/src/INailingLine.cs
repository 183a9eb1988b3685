/*
 * Describes one line of nails: 2D start and end points at a Z coordinate, maximum spacing, whether
 * fasteners are loose, fastener type, length and diameter, and the labels of the members at the
 * nail head and tail.
 */
using LormeNix.Geometry;
using LormeNix.Materials.Common;

namespace LormeNix.Integration.FramingModel
{
    public interface INailingLine
    {
        Point2D StartPoint { get; }
        Point2D EndPoint { get; }
        bool LooseFasteners { get; }
        float MaximumNailSpacing { get; }
        float ZCoordinate { get; }
        FastenerType NailingType { get; }
        float NailingLength { get; }
        float NailingDiameter { get; }
        string LabelOfMemberAtNailHead { get; }
        string LabelOfMemberAtNailTail { get; }
    }
}
