/*
 * Describes one lifting point of a floor panel: its shape, number of holes, diameter, width and
 * length, 3D center and angle, outline points, location type and the label of a member.
 */
using System.Collections.Generic;
using System.Drawing;
using LormeNix.Geometry;

namespace LormeNix.Integration.FramingModel
{
    public interface IFloorPanelLiftingPoint
    {
        string Shape { get; }
        string NumberOfHoles { get; }
        float Diameter { get; }
        float Width { get; }
        float Length { get; }
        Point3D Center { get; }
        float Angle { get; }
        IEnumerable<PointF> Points { get; }
        string LocationType { get; }
        string MemberLabel { get; }
    }
}
