using Daldaren.Geometry;
using Daldaren.Interfaces;
using System;

namespace Daldaren.EntityManager.Assistant
{
    /// <summary>
    /// Immutable record of a line selection: the requested point plus its own LineSeg3D copy of the
    /// chosen segment.
    /// </summary>
    [Serializable]
    public class UDLRLineSelectionInputEntityDetail : IUDLRInputEntityDetail
    {
        /// <summary>
        /// This is the requested point to perform the hit test at when the edit point is valid.
        /// Otherwise, it holds the point that was being used for selecting the structure before the edit point occurred.
        /// </summary>
        public Point3D RequestedSelectionPoint
        {
            get { return this.requestedSelectionPoint; }
        }
        private readonly Point3D requestedSelectionPoint;

        public LineSeg3D ClosestSelectedSegment
        {
            get { return this.closestSelectedLineSeg; } 
        }

        public UDLRLineSelectionInputEntityDetail(Point3D selectionPoint, LineSeg3D selectedSegment)
        {
            this.requestedSelectionPoint = selectionPoint;
            // Takes its own copy of the segment, so later changes to the caller's segment do not
            // change this detail.
            this.closestSelectedLineSeg = new LineSeg3D(selectedSegment);            
        }

        /// <summary>
        /// The constructor copies the segment again, so the copy does not share its segment object
        /// with this instance.
        /// </summary>
        public IUDLRInputEntityDetail Copy()
        {
            return new UDLRLineSelectionInputEntityDetail(this.requestedSelectionPoint, this.closestSelectedLineSeg);
        }

        private readonly LineSeg3D closestSelectedLineSeg;
    }
}
