/*
 * Holds a member label with start and end positions, plus a count named NumOfCloseTogether. The
 * class has no logic: each property reads or writes its own field directly.
 */
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output
{
    public class LayoutIntersection
    {
        private string _memberLabel;
        private FPoint _startPosition;
        private FPoint _endPosition;
        private int _numOfCloseTogether;

        public LayoutIntersection()
        { }

        public LayoutIntersection(string memberLabel, FPoint startPosition, FPoint endPosition)
        {
            _memberLabel = memberLabel;
            _startPosition = startPosition;
            _endPosition = endPosition;
            // The count starts at 1 when the class is built from a label and two points. Through
            // the parameterless constructor it stays at 0, so code reading NumOfCloseTogether
            // cannot rely on a minimum of 1.
            _numOfCloseTogether = 1;
        }
 
        public string MemberLabel
        {
            get { return _memberLabel; }
            set { _memberLabel = value; }
        }

        public int NumOfCloseTogether
        {
            get { return _numOfCloseTogether; }
            set { _numOfCloseTogether = value; }
        }

        /// <summary>
        /// Returns or sets the StartPosition for this object
        /// </summary>
        public FPoint StartPosition
        {
            get { return _startPosition; }
            set { _startPosition = value; }
        }

        /// <summary>
        /// Returns or sets the EndPosition for this object
        /// </summary>
        public FPoint EndPosition
        {
            get { return _endPosition; }
            set { _endPosition = value; }
        }
    }
}
