using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
namespace LormeNix.Production.Output
{
    /// <summary>
    /// Pairs a cut line with the distance along it where a member label is placed, plus the label
    /// text and ply count.
    /// </summary>
    public class Intersection
    {
        private LineSeg _intersectionLine;
        private double _offset; // The point that we are feeding in. In Repair Beam - need dist from two points. In regular assembly - dist from one point.
        private string _label;
        private int _splies;
        private FPoint _endPoint;

        private double CHARACTER_LENGTH = 15; // Approximate size of the character in mm

        public Intersection(LineSeg touchingEdge, LineSeg intersectionLine, IOutputMemberRecord memberRecord, int splies = 1)
        {
            _intersectionLine = intersectionLine;
            // Offset runs from the touching edge's start to the intersection line's start, so it
            // depends on both segments sharing a consistent direction.
            _offset = touchingEdge.StartPoint.Distance(intersectionLine.StartPoint);

            _label = memberRecord.NameExternal;
            _splies = splies;
        }

        /// <summary>
        /// To use for Repair Beams because the offset is calculated ahead of time.
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="endPoint"></param>
        /// <param name="intersectionLine"></param>
        /// <param name="memberLabel"></param>
        /// <param name="splies"></param>
        public Intersection(double offset, FPoint endPoint, LineSeg intersectionLine, string memberLabel, int splies = 1)
        {
            _intersectionLine = intersectionLine;
            _offset = offset;

            _label = memberLabel;
            _splies = splies;
            // Only this constructor sets the end point; the other leaves it at its default.
            _endPoint = endPoint;
        }

        #region Properties

        public LineSeg IntersectionLine
        {
            get { return _intersectionLine; }
            set { _intersectionLine = value; }
        }

        public double Offset
        {
            get { return _offset; }
            set { _offset = value; }
        }

        public string Label
        {
            get { return _label; }
            set { _label = value; }
        }

        public string FullLabel
        {
            get
            {
                // A null or empty label yields an empty full label, so LabelLength becomes zero.
                if (string.IsNullOrEmpty(_label))
                    return string.Empty;

                // Ply counts above one are appended, e.g. label "B3" with 2 plies gives "B3-2"; a
                // count of 1 or less keeps the bare label.
                return _splies > 1 ? string.Format("{0}-{1}", _label, _splies) : _label;
            }
        }

        public double LabelLength
        {
            // Width estimate only: "B3-2" is 4 characters, so 4 * 15 = 60 mm.
            get { return FullLabel.Length * CHARACTER_LENGTH; }
        }

        public int Splies
        {
            get { return _splies; }
            set { _splies = value; }
        }

        public FPoint EndPointToCompare
        {
            get { return _endPoint; }
            set { _endPoint = value; }
        }
        #endregion // Properties
    }
}
