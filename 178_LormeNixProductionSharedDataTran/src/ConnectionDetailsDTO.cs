/*
 * Records one connection from a wall panel to a named entity, with flags for its role and the
 * plate it meets, and 2D start and end points.
 */
using System.Drawing;

namespace LormeNix.ProductionShared.DataTransferObjects
{
    public class ConnectionDetailsDTO
    {
        public string ConnectedEntityName { get; set; }
        public bool BeingSupported { get; set; }
        public bool ConnectedToTopPlate { get; set; }
        public bool ConnectedToWailingPlate { get; set; }
        public string TrussMemberType { get; set; }
        public PointF ConnectionStartPoint { get; set; }
        public PointF ConnectionEndPoint { get; set; }
    }
}
