using LormeNix.Geometry;

namespace LormeNix.Truss.CuttingVars
{
    /// <summary>
    /// MovableJoints
    /// </summary>
    public class MovableJoint
    {
        /// <summary>
        /// Joint point with its segment and end state.
        /// </summary>
        private Point2D _fpt;
        private int _iSegment;
        private bool _bEnd;
        private bool _bMovable;
        private int _iDraw;
        /// <summary>
        /// Segment returns this sub-segment value, not the segment passed as seg.
        /// </summary>
        private int _iSubSegment;

        /// <summary>
        /// Constructor
        /// </summary>
        public MovableJoint(float x, float y, int seg, bool atEnd, bool movable, int subseg, int draw)
        {
            _fpt.X = x;
            _fpt.Y = y;
            _iSegment = seg;
            _bEnd = atEnd;
            _bMovable = movable;
            _iDraw = draw;
            _iSubSegment = subseg;
        }

        /// <summary>
        /// Gets the point of the movable joint
        /// </summary>
        public Point2D Pt
        {
            get { return _fpt; }
        }

        /// <summary>
        /// Gets the segment index
        /// </summary>
        public int Segment
        {
            get { return _iSubSegment; }
        }

        /// <summary>
        /// Gets the end state
        /// </summary>
        public bool AtEnd
        {
            get { return _bEnd; }
        }
    }
}
