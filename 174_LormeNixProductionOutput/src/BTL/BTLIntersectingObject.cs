/*
 * Describes one object crossing a member as a span that starts at Distance and runs Width further,
 * with a label, a ply count and two flags. Distance and Width can only be set through the
 * constructor, while the text height, label, plies and flags stay settable afterwards.
 */
namespace LormeNix.Production.Output.BTL
{
    public class BTLIntersectingObject
    {
        double _distance, _width, _textHeight;
        string _label;
        int _plies;
        bool _isReverse;
        bool _isWallMarkingType;


        /// <summary>
        /// Optional arguments give one ply, no reverse, the wall-marking type and a text height of
        /// 0.
        /// </summary>
        public BTLIntersectingObject(double distance, double width, string label, int plies = 1, bool isReverse = false, bool isWallMarkingType = true, double textHeight = 0)
        {
            _distance = distance;
            _width = width;
            _label = label;
            _plies = plies;
            _isReverse = isReverse;
            _isWallMarkingType = isWallMarkingType;
            _textHeight = textHeight;
        }


        public double Distance
        {
            get { return _distance; }
        }

        public double Width
        {
            get { return _width; }
        }

        /// <summary>
        /// End of the span, for example distance 100 and width 45 give 145.
        /// </summary>
        public double EndDistance
        {
            get { return Distance + Width; }
        }


        public double TextHeight
        {
            get { return _textHeight; }
            set { _textHeight = value; }
        }

        public string Label
        {
            get { return _label; }
            set { _label = value; }
        }

        public int Plies
        {
            get { return _plies; }
            set { _plies = value; }
        }

        /// <summary>
        /// A label "S" with 3 plies gives "S-3". With one ply, or a null or empty label, Label is
        /// returned as is, so it can be null.
        /// </summary>
        public string FullLabel
        {
            get { return (Plies > 1 && !string.IsNullOrEmpty(Label)) ? string.Format("{0}-{1}", Label, Plies) : Label; }
        }


        public bool IsReverse
        {
            get { return _isReverse; }
            set { _isReverse = value; }
        }

        public bool IsWallMarkingType
        {
            get { return _isWallMarkingType; }
            set { _isWallMarkingType = value; }
        }
    }
}
