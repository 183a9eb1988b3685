/*
 * Describes one hole, accessory or lifting point: its profile shape and sizes, the face it is
 * viewed from, an outline, a label and courtesy-cut settings.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LormeNix.ProductionShared.DataTransferObjects
{
    public class ObstructionDTO
    {
        public ObstructionFunction Function { get; set; }
        public ProfileShapeType ShapeType { get; set; }
        public float ShapeWidth { get; set; }
        public float ShapeHeight { get; set; }
        public float ShapeThickness { get; set; }
        public FaceType ViewType { get; set; }
        /// <summary>
        /// Starts empty, unlike the obstruction lists on ItemDTO and MemberDTO that hold these
        /// objects.
        /// </summary>
        public List<PointF> Points { get; set; } = new List<PointF>();
        public string Label { get; set; }
        public int CourtesyCutType { get; set; }
        public float CourtesyCutOffset { get; set; }

    }
}
