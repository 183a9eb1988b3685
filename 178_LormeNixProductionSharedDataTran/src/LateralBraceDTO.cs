/*
 * Holds one lateral brace as an integer type code and a point list that starts empty.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LormeNix.ProductionShared.DataTransferObjects
{
    public class LateralBraceDTO
    {
       
        public int BraceType { get; set; }
        public List<PointF> Points { get; set; } = new List<PointF>();

        public LateralBraceDTO() { }
            
    }
}
