/*
 * One typed side view of a bundle row entry, with plan and elevation outlines that start empty.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LormeNix.ProductionShared.DataTransferObjects
{
    public class SideViewDTO
    {
        public SideViewType Type { get; set; }
        public List<PointF> PlanPolygon { get; set; } = new List<PointF>();
        public List<PointF> ElevationPolygon { get; set; } = new List<PointF>();
    }
}
