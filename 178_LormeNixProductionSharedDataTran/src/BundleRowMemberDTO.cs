/*
 * Describes one entry in a bundle row: its kind, front and back line flags, position, rotation,
 * and plan, elevation and side-view outlines.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LormeNix.ProductionShared.DataTransferObjects
{
    public class BundleRowMemberDTO
    {
        public string Name { get; set; }
        /// <summary>
        /// This is a string, whereas ItemDTO.ModelItemId is a Guid?, so matching the two needs a
        /// conversion.
        /// </summary>
        public string ModelItemId { get; set; } //ModelId for the item the row member is associated with
        public RowMemberType RowMemberType { get; set; }
        public bool IsOnFrontLine { get; set; }
        public bool IsOnBackLine { get; set; }
        public int PositionInRow { get; set; }
        public float RotationAngle { get; set; }

        /// <summary>
        /// All three outline lists start empty, not null.
        /// </summary>
        public List<PointF> PlanPolygon { get; set; } = new List<PointF>();
        public List<PointF> ElevationPolygon { get; set; } = new List<PointF>();
        public List<SideViewDTO> SideViews { get; set; } = new List<SideViewDTO>();
    }
}
