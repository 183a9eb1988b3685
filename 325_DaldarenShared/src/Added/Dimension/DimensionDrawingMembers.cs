using System.Drawing;
using System.Linq;

// The drawing members that part 196's dimensions and chalk lines call (written from their
// callers; no part declares them).
namespace Daldaren.Shared.DrawingPrimitives
{
    public partial class DrawingBuffer
    {
        /// <summary>
        /// The number of primitives at the top of the drawing.
        /// </summary>
        public int Count
        {
            get { return Primitives.Count; }
        }

        /// <summary>
        /// The first group at the top of the drawing, or null.
        /// </summary>
        public GroupPrimitive FirstGroup
        {
            get { return Primitives.OfType<GroupPrimitive>().FirstOrDefault(); }
        }

        /// <summary>
        /// The switches of every primitive of the drawing, groups' members included.
        /// </summary>
        public Mask OverallMask
        {
            get { return Primitives.GetAllPrimitivesOfType(typeof(Primitive), true).Aggregate(Mask.Zero, (mask, primitive) => mask | primitive.Mask); }
        }

        /// <summary>
        /// Marks every primitive of the drawing, groups' members included, as left out of reports
        /// (or back in).
        /// </summary>
        public void SetAllPrimitivesOutputTypeToNonReportable(bool nonReportable)
        {
            foreach (Primitive primitive in Primitives.GetAllPrimitivesOfType(typeof(Primitive), true))
                primitive.IsNonReportable = nonReportable;
        }
    }

    public partial class Primitive
    {
        /// <summary>
        /// Whether reports leave the primitive out.
        /// </summary>
        public bool IsNonReportable { get; set; }
    }

    public partial class GroupPrimitive
    {
        /// <summary>
        /// Whether the group's visibility decides its members'.
        /// </summary>
        public bool ControlsChildrenVisibility { get; set; }
    }

    public partial class Line
    {
        /// <summary>
        /// The ends before the line was extended to the world's boundary.
        /// </summary>
        public PointF StartBeforeExtend { get; set; }

        public PointF EndBeforeExtend { get; set; }

        /// <summary>
        /// Whether the line reaches past its ends to the world's boundary (a chalk line's axis).
        /// </summary>
        public bool ExtendStartToWorldBoundary { get; set; }

        public bool ExtendEndToWorldBoundary { get; set; }
    }

    public partial class PolyLine
    {
        /// <summary>
        /// Whether the outline is drawn filled.
        /// </summary>
        public bool DrawSolid { get; set; }
    }

    public partial class TextString
    {
        /// <summary>
        /// The units a text's value is written in: the program's, or the model's.
        /// </summary>
        public enum OutputUnits
        {
            system,
            Model
        }

        public OutputUnits UnitsType { get; set; }
    }
}
