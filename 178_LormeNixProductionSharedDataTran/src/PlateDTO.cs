/*
 * Extends the member record with a plate's gauge, type, joint id, 2D location, orientation code
 * and splice flag.
 */
using System.Drawing;

namespace LormeNix.ProductionShared.DataTransferObjects
{
    public class PlateDTO : MemberDTO
    {    
        public int Gauge { get; set; }
        public string Type { get; set; }
        public int JointId { get; set; }
        public PointF Location { get; set; }
        public int PlateOrientation { get; set; }
        public bool IsSpliced { get; set; }
    }
}
