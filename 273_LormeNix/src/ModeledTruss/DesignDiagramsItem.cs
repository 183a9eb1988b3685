using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;

namespace LormeNix.ModeledTruss
{
    /// <summary>
    /// Allows custom data storage for data points needed for design diagram creation and printing
    /// </summary>
    public class DesignDiagramsItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DesignDiagramsItem"/> class.
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="defStart"></param>
        /// <param name="defEnd"></param>
        /// <param name="polynomial"></param>
        public DesignDiagramsItem(Point2D start, Point2D end, Vector2D defStart, Vector2D defEnd, float[] polynomial)
        {
            _start = start;
            _end = end;
            _defStart = defStart;
            _defEnd = defEnd;
            _polynomial = polynomial;
        }

        /// <summary>
        /// Gets the start parameter
        /// </summary>
        public Point2D Start
        {
            get { return _start; }
        }

        /// <summary>
        /// Gets the end parameter
        /// </summary>
        public Point2D End
        {
            get { return _end; }
        }

        /// <summary>
        /// Gets the def start parameter
        /// </summary>
        public Vector2D DefStart
        {
            get { return _defStart; }
        }

        /// <summary>
        /// Gets the def end parameter
        /// </summary>
        public Vector2D DefEnd
        {
            get { return _defEnd; }
        }

        /// <summary>
        /// Gets the polynomial parameter
        /// </summary>
        public float[] Polynomial
        {
            get { return _polynomial; }
        }

        /// <summary>
        /// Maps a parameter along the deflected chord to a drawing point. The parameter is clamped
        /// to the range 0 to 1 first, so values outside that range give the end points.
        /// </summary>
        public Point2D CalcXY(float a, float scale)
        {
            a = System.Math.Min(System.Math.Max(0.0f, a), 1.0f);

            float y = 0.0f;
            float currentPower = 1.0f;
            // The coefficients run in ascending powers: y = c0 + c1*a + c2*a^2 and so on. An empty
            // array gives y = 0. For example, {0, 2, -2} at a = 0.5 gives 1 - 0.5 = 0.5.
            foreach (float coef in _polynomial)
            {
                y += coef * currentPower;
                currentPower *= a;
            }

            // The same scale enlarges both the end deflections and the curve offset y, which keeps
            // the drawn shape proportional.
            Vector2D def_start = _defStart * scale;
            Vector2D def_end = _defEnd * scale;

            float deflectedChordLength = Point2DUtils.DistanceTo
            (
                Point2DUtils.Add(_start, def_start),
                Point2DUtils.Add(_end, def_end)
            );
            // The point is built in chord-local axes first: x runs along the deflected chord and y
            // is the offset from it.
            Point2D result = new Point2D(a * deflectedChordLength, y * scale);

            // The angle comes from the deflected end points. When they coincide the length is zero
            // and these values are not finite. Example: start (0,0), end (10,0), no deflection,
            // scale 1, a = 0.5 and y = 0.5 give (5, 0.5).
            float sinAngle = (_end.y + def_end.Y - (_start.y + def_start.Y)) / deflectedChordLength;
            float cosAngle = (_end.x + def_end.X - (_start.x + def_start.X)) / deflectedChordLength;
            /// rotate
            Point2D rotatedPoint = new Point2D(result.x * cosAngle - result.y * sinAngle, result.y * cosAngle + result.x * sinAngle);

            /// translate
            return new Point2D(rotatedPoint.x + _start.x + def_start.X, rotatedPoint.y + _start.y + def_start.Y);
        }

        #region Attributes

        #region Fields

        private Point2D _start;
        private Point2D _end;
        private Vector2D _defStart;
        private Vector2D _defEnd;
        private float[] _polynomial;

        #endregion

        #endregion
    }
}
