/*
 * Describes a wall opening by width, height, sheeting and routing flags, and an outline list that
 * starts null.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LormeNix.ProductionShared.DataTransferObjects
{
    public class RoughOpeningHoleDTO
    {
        public float Width { get; set; }
        public float Height { get; set; }
        public bool SheetThroughOpening { get; set; }
        public bool RoutOpening { get; set; }
        public List<PointF> HolePolygonPoints { get; set; }
    }
}
