/*
 * Describes one obstruction prism: its function, shape and size, its centre or its start and end
 * points, and its bounding coordinates. It also holds its justification and reference side as
 * text, and its material code.
 */
using Daldaren.Geometry;

namespace LormeNix.PlugIn.PanelObjects
{
    public class ObstructionPrismsObj
    {
        public ObstructionFunction Function { get; set; }
        public ObstructionVerticalJustification VerticalBlockJustification { get; set; }
        public Point3DObj Center { get; set; }
        public float Radius { get; set; }
        public float Depth { get; set; }
        public float Width { get; set; }
        public float Length { get; set; }
        public ObstructionShape Shape { get; set; }
        public Point3DObj StartPoint { get; set; }
        public Point3DObj EndPoint { get; set; }
        public string MaterialCode { get; set; }
        public int AttachedToBoardFamiliyMember { get; set; }
        public float CoordXStart { get; set; }
        public float CoordXStop { get; set; }
        public float CoordYStart { get; set; }
        public float CoordYStop { get; set; }
        public float CoordZStart { get; set; }
        public float CoordZStop { get; set; }
        public string HorizontalJustification { get; set; }
        public string VerticalJustification { get; set; }
        public string ReferenceSide { get; set; }
        public bool PrimarySide { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// After construction the three points are non-null and Description is empty, while the
        /// other strings stay null and the numbers stay zero.
        /// </summary>
        public ObstructionPrismsObj()
        {
            Center = new Point3DObj();
            StartPoint = new Point3DObj();
            EndPoint = new Point3DObj();
            // A new prism is a hole unless the caller sets another function.
            Function = ObstructionFunction.Hole;
            Description = string.Empty;
        }
    }
}
