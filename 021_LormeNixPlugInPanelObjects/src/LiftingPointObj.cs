/*
 * Describes one lifting point: its location and optional end point, its size and shape, and the
 * member type it is associated with.
 */
using Daldaren.Geometry;

namespace LormeNix.PlugIn.PanelObjects 
{
    public class LiftingPointObj
    {
        public Point3DObj Point { get; set; }
        public float Radius { get; set; }
        public float Depth { get; set; }
        public float Width { get; set; }
        public float Length { get; set; }
        public ObstructionShape Shape { get; set; }
        public PanelObjectMemberType AssociatedMemberType { get; set; }
        public Point3DObj EndPoint { get; set; }
    }
}
