/*
 * Builds a small side-view diagram of a beveled plate edge from two or three profile points and a
 * direction line, and works out the bevel angles in radians. The constructor first sorts the
 * points against the direction line, then picks the drawing side, then computes the angles, and
 * only then draws. All shapes are drawn in the input's own coordinates on an inner canvas. A final
 * rotate, Y-flipping scale and translate then fit that canvas into an 80 by 80 clipped area, and
 * stroke widths, radii and labels are divided by the same scale so they keep a fixed screen size.
 * The nested line, circle and quadratic helpers supply all of the geometry.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace LormeNix.Projects.UI.Items
{
    /// <summary>
    /// Represents side view of a beveled plate
    /// </summary>
    public class BevelDrawingControl : Canvas
    {
        /// <summary>
        /// Threshold compared against the magnitude of each angle in IsShowedDiagram; the angles
        /// are in radians, so this value is too. It is read only when DrawBevel runs, and that
        /// happens inside the constructor.
        /// </summary>
        double _minAngle;
        /// <summary>
        /// Inner canvas that receives every drawn shape in input coordinates; its RenderTransform,
        /// assigned at the end of DrawSingleBevel or DrawDoubleBevel, maps everything to the
        /// screen.
        /// </summary>
        Canvas _canvas;
        Style _labelStyle;
        Brush _backgroundColorLabel;
        /// <summary>
        /// Screen pixels per input unit, chosen in DrawBevel so that the under point's depth below
        /// the direction line spans 30% of the control width; its reciprocal, scaleDash, turns
        /// pixel sizes back into input units.
        /// </summary>
        double _rateScale;
        /// <summary>
        /// True when the upper point's X is not greater than the X of the other direction-line
        /// endpoint; it decides which edge the center point is pinned to and flips the arc sweep
        /// directions.
        /// </summary>
        bool _isLeft;
        /// <summary>
        /// True for the two-point single bevel and false for three points; it picks the angle
        /// formula and which drawing method runs.
        /// </summary>
        bool _isSingle;

        /// <summary>
        /// Angles in radians: one for a single bevel, or two (upper face, then under face) for a
        /// double bevel, with signs that encode orientation. It stays null when the constructor
        /// gets a point count other than two or three.
        /// </summary>
        Collection<double> _angleList;

        /// <summary>
        /// Vertex of the bevel. With three points it is the non-upper point nearer the direction
        /// line; with two points it is synthesized at half the under point's depth.
        /// </summary>
        Point _centerPoint;
        /// <summary>
        /// Input point that lies on the direction line within the line's tolerance; the first such
        /// point in argument order is taken.
        /// </summary>
        Point _upperPoint;
        /// <summary>
        /// The deeper non-upper point; its distance from the direction line sets the drawing scale.
        /// </summary>
        Point _underPoint;
        Line _directionLine;
        /// <summary>
        /// Endpoint of the direction line that is not the upper point; it marks the far end of the
        /// plate's top face.
        /// </summary>
        Point _anotherDirectionPoint;

        /// <summary>
        /// Direction line in the general form A·x + B·y + C = 0; every other helper line is derived
        /// from it.
        /// </summary>
        StraightLine _directionStraightLine;

        /// <summary>
        /// Lines through the upper, center and under points, perpendicular to the direction line;
        /// their feet supply the projections used for the angles and the helper outline.
        /// </summary>
        StraightLine _upperPerpendicularStraightLine;
        StraightLine _centerPerpendicularStraightLine;

        /// <summary>
        /// Line through the center parallel to the direction line; it is the baseline for the
        /// angles and is drawn as the dashed centerline.
        /// </summary>
        StraightLine _centerParallelStraightLine;        
        /// <summary>
        /// Lines from the center to the upper and under points, which are the two bevel faces in
        /// the double case.
        /// </summary>
        StraightLine _centerUpperStraightLine;
        StraightLine _centerUnderStraightLine;

        StraightLine _underPerpendicularStraightLine;
        /// <summary>
        /// Line at the under point's depth parallel to the direction line, used as the plate's
        /// bottom face.
        /// </summary>
        StraightLine _underParallelStraightLine;

        #region Public Properties

        /// <summary>
        /// Gets or sets the minimum angle in order to show in drawing
        /// </summary>
        public Double MinAngle
        {
            get { return _minAngle; }
            set { _minAngle = value; }
        }
        /// <summary>
        /// Gets or sets canvas background color label
        /// </summary>
        public Brush BackgroundColorLabel
        {
            get { return _backgroundColorLabel; }
            set { _backgroundColorLabel = value; }
        }
        /// <summary>
        /// Gets or sets style of label
        /// </summary>
        public Style LabelStyle
        {
            get { return _labelStyle; }
            set { _labelStyle = value; }
        }
        /// <summary>
        /// Gets a collection of angle
        /// </summary>
        public Collection<Double> AngleList
        {
            // Returns the live collection, so adding or removing items changes what
            // IsShowedDiagram reports afterwards.
            get { return _angleList; }
        }
        /// <summary>
        /// Gets or sets true if plate is bevelled in left. Otherwise false.
        /// </summary>
        public Boolean IsLeft
        {
            get { return _isLeft; }
            // Setting this only changes the stored flag; the drawing the constructor built is not
            // redone.
            set { _isLeft = value; }
        }
        /// <summary>
        /// Gets true if has only one angle. Otherwise false.
        /// </summary>
        public Boolean IsSingle
        {
            get { return _isSingle; }
        }
        /// <summary>
        /// Gets center point
        /// </summary>
        public Point CenterPoint
        {
            get { return _centerPoint; }
        }
        /// <summary>
        /// Gets upper point
        /// </summary>
        public Point UpperPoint
        {
            get { return _upperPoint; }
        }
        /// <summary>
        /// Gets under point
        /// </summary>
        public Point UnderPoint
        {
            get { return _underPoint; }
        }
        /// <summary>
        /// Gets or sets direction line object
        /// </summary>
        public Line DirectionLine
        {
            get { return _directionLine; }
            // Replaces only the stored reference; the derived lines, points and the drawing keep
            // the values computed from the constructor's line.
            set { _directionLine = value; }
        }

        #endregion

        /// <summary>
        /// Inicialize a new instance of BevelDrawingControl class
        /// </summary>
        public BevelDrawingControl()
        {
            // Labels default to a transparent background. Labels copy this brush and LabelStyle
            // when DrawBevel creates them, so values assigned after construction do not reach
            // those labels.
            _backgroundColorLabel = Brushes.Transparent;
        }
        /// <summary>
        /// Inicialize a new instance of BevelDrawingControl class
        /// </summary>
        /// <param name="pointCollection">Point collection pattern of plate</param>
        /// <param name="directionLine">Direction line pattern of plate</param>        
        public BevelDrawingControl(PointCollection pointCollection, Line directionLine)
            : this()
        {
            // Three points mean a double bevel: the upper point on the direction line, plus a
            // center and an under point. Any other count skips every calculation and leaves the
            // angle list null, so nothing is drawn.
            if (pointCollection.Count == 3)
            {
                this._isSingle = false;
                CalculatePoints(pointCollection[0], pointCollection[1], pointCollection[2], directionLine);

                // Must follow CalculatePoints, because it compares the upper point with the far
                // endpoint set there.
                VerifyLeftOrRight();

                // Runs last because it reads the derived lines; it also fills _angleList, which
                // DrawBevel's IsShowedDiagram check depends on.
                CalculateAngles();
            }
            else if (pointCollection.Count == 2) // Single
            {
                this._isSingle = true;
                // Two points mean a single bevel; this overload synthesizes the center point
                // itself.
                CalculatePoints(pointCollection[0], pointCollection[1], directionLine);

                VerifyLeftOrRight();

                CalculateAngles();
            }

            // Clipping plus the fixed 80 by 80 size define the viewport that DrawBevel's scale and
            // final translate are computed against, so Width and Height must be set before
            // DrawBevel is called.
            ClipToBounds = true;
            this.Width = 80;
            this.Height = 80;
            DrawBevel();
        }
        /// <summary>
        /// Draws bevel
        /// </summary>
        void DrawBevel()
        {
            // Nothing is added when there are no angles or when any angle is below MinAngle.
            // Because this runs from the constructor, MinAngle still holds zero here, so only a
            // null or empty angle list blocks drawing.
            if (IsShowedDiagram())
            {
                double distance = StraightLine.GetDistance(_underPoint, _directionStraightLine);
                // Example: with Width 80 and a depth of 10 this gives 80 × 0.3 / 10 = 2.4 pixels
                // per unit, so scaleDash is about 0.417.
                _rateScale = this.Width * (30.0 / 100.0 / distance);

                _canvas = new Canvas();
                // The inner canvas gets an unbounded size; its content is placed only by the
                // RenderTransform assigned later.
                _canvas.Width = Double.MaxValue;
                _canvas.Height = Double.MaxValue;
                this.Background = Brushes.Transparent;

                if (_isSingle)
                {
                    DrawSingleBevel();
                }
                else
                {
                    DrawDoubleBevel();
                }

                // Added after drawing, so the child canvas already carries all of its shapes.
                this.Children.Add(_canvas);
            }
        }
        /// <summary>
        /// Verify if is left or right
        /// </summary>
        void VerifyLeftOrRight()
        {
            // Example: an upper point at X 0 and a far endpoint at X 50 give true, and equal X
            // values also count as left.
            _isLeft = _upperPoint.X <= _anotherDirectionPoint.X;
        }
        /// <summary>
        /// Calculates points in given parameters
        /// </summary>
        /// <param name="p1">Point 1</param>
        /// <param name="p2">Point 2</param>
        /// <param name="p3">Point 3</param>
        /// <param name="directionLine">Direction line</param>
        void CalculatePoints(Point p1, Point p2, Point p3, Line directionLine)
        {
            // The upper point is the first point, in argument order, that HasContained accepts
            // within the line's 1e-7 tolerance; the remaining two are sorted by depth.
            _directionLine = directionLine;
            _directionStraightLine = StraightLine.GenerateStraightLine(new Point(_directionLine.X1, _directionLine.Y1), new Point(_directionLine.X2, _directionLine.Y2));

            if (_directionStraightLine.HasContained(p1))
            {
                _upperPoint = p1;
                CalculateCenterAndUnderPoint(p2, p3);
            }
            else if (_directionStraightLine.HasContained(p2))
            {
                _upperPoint = p2;
                CalculateCenterAndUnderPoint(p1, p3);
            }
            else if (_directionStraightLine.HasContained(p3))
            {
                _upperPoint = p3;
                CalculateCenterAndUnderPoint(p1, p2);
            }
            else
            {
                // If no point lies on the direction line the input cannot be classified, and
                // construction fails with NotSupportedException.
                throw new NotSupportedException("Wrong information");
            }

            // Takes (X1, Y1) unless it exactly equals the upper point, in which case it takes (X2,
            // Y2). An upper point at neither end of the line therefore gets (X1, Y1).
            this._anotherDirectionPoint = ((_directionLine.X1 != _upperPoint.X) || (_directionLine.Y1 != _upperPoint.Y)) ? _anotherDirectionPoint = new Point(_directionLine.X1, _directionLine.Y1) : _anotherDirectionPoint = new Point(_directionLine.X2, _directionLine.Y2);

            // These lines are built only after all three points are fixed; the angle and drawing
            // methods read them and do not recompute them.
            this._centerPerpendicularStraightLine = StraightLine.GeneratePerpendicularStraightLine(_centerPoint, _directionStraightLine);
            this._underPerpendicularStraightLine = StraightLine.GeneratePerpendicularStraightLine(_underPoint, _directionStraightLine);
            this._upperPerpendicularStraightLine = StraightLine.GeneratePerpendicularStraightLine(_upperPoint, _directionStraightLine);
            this._centerParallelStraightLine = StraightLine.GenerateParallelStraightLine(_centerPoint, _directionStraightLine);
            this._underParallelStraightLine = StraightLine.GenerateParallelStraightLine(_underPoint, _directionStraightLine);
            this._centerUpperStraightLine = StraightLine.GenerateStraightLine(_centerPoint, _upperPoint);
            this._centerUnderStraightLine = StraightLine.GenerateStraightLine(_centerPoint, _underPoint);
        }
        /// <summary>
        /// Calculates points in given parameters
        /// </summary>
        /// <param name="p1">Point 1</param>
        /// <param name="p2">Point 2</param>
        /// <param name="directionLine">Direction line</param>        
        void CalculatePoints(Point p1, Point p2, Line directionLine)
        {
            _directionLine = directionLine;
            _directionStraightLine = StraightLine.GenerateStraightLine(new Point(_directionLine.X1, _directionLine.Y1), new Point(_directionLine.X2, _directionLine.Y2));

            // Whichever point lies on the direction line becomes upper and the other becomes
            // under; no depth comparison is needed with two points.
            if (_directionStraightLine.HasContained(p1))
            {
                _upperPoint = p1;
                _underPoint = p2;
            }
            else if (_directionStraightLine.HasContained(p2))
            {
                _upperPoint = p2;
                _underPoint = p1;
            }
            else
            {
                // Neither point lies on the direction line, so the input is rejected.
                throw new NotSupportedException("Wrong information");
            }

            this._anotherDirectionPoint = ((_directionLine.X1 != _upperPoint.X) || (_directionLine.Y1 != _upperPoint.Y)) ? _anotherDirectionPoint = new Point(_directionLine.X1, _directionLine.Y1) : _anotherDirectionPoint = new Point(_directionLine.X2, _directionLine.Y2);

            this._underPerpendicularStraightLine = StraightLine.GeneratePerpendicularStraightLine(_underPoint, _directionStraightLine);
            this._upperPerpendicularStraightLine = StraightLine.GeneratePerpendicularStraightLine(_upperPoint, _directionStraightLine);
            this._underParallelStraightLine = StraightLine.GenerateParallelStraightLine(_underPoint, _directionStraightLine);

            // Line parallel to the direction line through the midpoint of upper and under, so it
            // runs at half the under point's depth; the synthesized center sits on it.
            StraightLine lineHelper = StraightLine.GenerateParallelStraightLine(new Point((_upperPoint.X + _underPoint.X) / 2, (_upperPoint.Y + _underPoint.Y) / 2), _directionStraightLine);
            // If the under point's foot on the direction line falls inside the bounding box of the
            // upper point and the far endpoint, the center goes where the upper point's
            // perpendicular meets the half-depth line. Otherwise it goes on the under point's
            // perpendicular. CalculateAngles later tells these two cases apart by sign.
            if (StraightLine.IsBetween(StraightLine.GetIntersectionPoint(_directionStraightLine, this._underPerpendicularStraightLine), _upperPoint, _anotherDirectionPoint))
            {
                _centerPoint = StraightLine.GetIntersectionPoint(_upperPerpendicularStraightLine, lineHelper);
            }
            else
            {
                _centerPoint = StraightLine.GetIntersectionPoint(_underPerpendicularStraightLine, lineHelper);
            }

            // Built only once the center exists, whereas the three-point overload builds them
            // straight after sorting the points.
            this._centerPerpendicularStraightLine = StraightLine.GeneratePerpendicularStraightLine(_centerPoint, _directionStraightLine);
            this._centerParallelStraightLine = StraightLine.GenerateParallelStraightLine(_centerPoint, _directionStraightLine);
        }
        /// <summary>
        /// Calculates center and under point in given parameters
        /// </summary>
        /// <param name="p1">Point 1</param>
        /// <param name="p2">Point 2</param>
        void CalculateCenterAndUnderPoint(Point p1, Point p2)
        {
            // Each candidate's depth is its distance to its own foot on the direction line.
            Point projectionP1 = StraightLine.GetIntersectionPoint(StraightLine.GeneratePerpendicularStraightLine(p1, _directionStraightLine), _directionStraightLine);
            double p1Distance = Math.Sqrt(Math.Abs(Math.Pow(projectionP1.X - p1.X, 2) + Math.Pow(projectionP1.Y - p1.Y, 2)));

            Point projectionP2 = StraightLine.GetIntersectionPoint(StraightLine.GeneratePerpendicularStraightLine(p2, _directionStraightLine), _directionStraightLine);
            double p2Distance = Math.Sqrt(Math.Abs(Math.Pow(projectionP2.X - p2.X, 2) + Math.Pow(projectionP2.Y - p2.Y, 2)));

            // The shallower point becomes the bevel vertex (center) and the deeper one becomes
            // under; on a tie p2 becomes center. Example: depths 3 and 7 make the first point
            // center and the second under.
            if (p1Distance < p2Distance)
            {
                _centerPoint = p1;
                _underPoint = p2;
            }
            else
            {
                _centerPoint = p2;
                _underPoint = p1;
            }
        }
        /// <summary>
        /// Calculates two angles
        /// </summary>
        void CalculateAngles()
        {
            // A new list on every call replaces any earlier one.
            _angleList = new Collection<double>();
            if (_isSingle)
            {
                // The sign records where the single-bevel center was placed: positive when it lies
                // on the under point's perpendicular, negative when it lies on the upper point's.
                // The magnitude is the same either way.
                if (_underPerpendicularStraightLine.HasContained(_centerPoint))
                {
                    _angleList.Add(Math.Abs(GetAngleForSingle()));
                }
                else
                {
                    _angleList.Add(-Math.Abs(GetAngleForSingle()));
                }
            }
            else
            {
                // When the upper point's Y is greater than or equal to the under point's, the
                // upper angle is positive and the under angle negative; otherwise the signs swap.
                // The magnitudes from GetAngleForDouble do not change.
                if (_upperPoint.Y >= _underPoint.Y)
                {
                    _angleList.Add(Math.Abs(GetAngleForDouble(true)));
                    _angleList.Add(-Math.Abs(GetAngleForDouble(false)));
                }
                else
                {
                    _angleList.Add(-Math.Abs(GetAngleForDouble(true)));
                    _angleList.Add(Math.Abs(GetAngleForDouble(false)));
                }
            }
        }
        /// <summary>
        /// Draws double bevel
        /// </summary>
        void DrawDoubleBevel()
        {
            // Scale
            double scaleDash = 1 / _rateScale;

            // Rotate Angle            
            double m = _directionStraightLine.GetY(0);
            double n = _directionStraightLine.GetX(0);
            // m and n are the direction line's Y and X intercepts, and their ratio equals A/B. Its
            // arctangent in degrees is the negative of the line's inclination, so rotating by it
            // lays the line horizontal. Example: a 45° line (A −1, B 1) gives −45. When both
            // intercepts are zero, A is used, which equals A/B for slanted lines because B is 1.
            double rotateAngle = Math.Atan((m == 0 && n == 0) ? _directionStraightLine.A : m / n) * 180 / Math.PI;

            // Helper
            Point pHelper1 = StraightLine.GetIntersectionPoint(_centerPerpendicularStraightLine, _directionStraightLine);
            // pHelper1 and pHelper2 are the center's feet on the direction line and on the
            // under-depth line. pHelper3 is the far endpoint dropped to the under depth, so the
            // gray outline is the full-depth block from the center's position to the far end.
            Point pHelper2 = StraightLine.GetIntersectionPoint(_centerPerpendicularStraightLine, _underParallelStraightLine);
            StraightLine lineHelper = StraightLine.GeneratePerpendicularStraightLine(_anotherDirectionPoint, _directionStraightLine);
            Point pHelper3 = StraightLine.GetIntersectionPoint(lineHelper, _underParallelStraightLine);

            Polygon polygonHelper = new Polygon();
            polygonHelper.Points.Add(pHelper1);
            polygonHelper.Points.Add(_anotherDirectionPoint);
            polygonHelper.Points.Add(pHelper3);
            polygonHelper.Points.Add(pHelper2);
            polygonHelper.Stroke = Brushes.Gray;
            // A thickness in screen pixels times scaleDash, so it still shows as 0.5 px after the
            // canvas is scaled.
            polygonHelper.StrokeThickness = 0.5 * scaleDash;
            _canvas.Children.Add(polygonHelper);

            // Plate
            Polygon polygon = new Polygon();
            // The yellow plate section joins the two bevel faces (center to upper and center to
            // under) to the far ends of the top and bottom faces.
            polygon.Points.Add(_centerPoint);
            polygon.Points.Add(_upperPoint);
            polygon.Points.Add(_anotherDirectionPoint);
            polygon.Points.Add(pHelper3);
            polygon.Points.Add(_underPoint);
            polygon.Stroke = Brushes.Yellow;
            polygon.StrokeThickness = 1 * scaleDash;
            polygon.Fill = Brushes.Yellow;
            _canvas.Children.Add(polygon);

            // Black top face, from the upper point to the far end of the direction line.
            Line line = new Line();
            line.X1 = _upperPoint.X;
            line.Y1 = _upperPoint.Y;
            line.X2 = _anotherDirectionPoint.X;
            line.Y2 = _anotherDirectionPoint.Y;
            line.Stroke = Brushes.Black;
            line.StrokeThickness = 1 * scaleDash;
            _canvas.Children.Add(line);

            // Black bottom face at the under depth, ending below the far endpoint.
            Line drawLine = new Line();
            drawLine.X1 = _underPoint.X;
            drawLine.Y1 = _underPoint.Y;
            drawLine.X2 = pHelper3.X;
            drawLine.Y2 = pHelper3.Y;
            drawLine.Stroke = Brushes.Black;
            drawLine.StrokeThickness = 1 * scaleDash;
            _canvas.Children.Add(drawLine);

            // p2 is where the center's parallel reaches the far end; it also bounds the choice of
            // arc start further down.
            Point p2 = StraightLine.GetIntersectionPoint(_centerParallelStraightLine, lineHelper);
            Line parallelCenterLine = new Line();
            parallelCenterLine.X1 = _centerPoint.X;
            parallelCenterLine.Y1 = _centerPoint.Y;
            parallelCenterLine.X2 = p2.X;
            parallelCenterLine.Y2 = p2.Y;
            parallelCenterLine.Stroke = Brushes.Gray;
            // WPF measures dash lengths in multiples of StrokeThickness, so this gives a
            // long-dash, dot pattern for the centerline.
            DoubleCollection doubleCollection = new DoubleCollection();
            doubleCollection.Add(7);
            doubleCollection.Add(3);
            doubleCollection.Add(1);
            doubleCollection.Add(3);
            parallelCenterLine.StrokeDashArray = doubleCollection;
            parallelCenterLine.StrokeThickness = 0.5 * scaleDash;
            _canvas.Children.Add(parallelCenterLine);

            // Gray extension of the upper bevel face, from the center out to the far-end
            // perpendicular.
            Point p4 = StraightLine.GetIntersectionPoint(lineHelper, _centerUpperStraightLine);
            Line verticalUpperLine = new Line();
            verticalUpperLine.X1 = _centerPoint.X;
            verticalUpperLine.Y1 = _centerPoint.Y;
            verticalUpperLine.X2 = p4.X;
            verticalUpperLine.Y2 = p4.Y;
            verticalUpperLine.Stroke = Brushes.Gray;
            verticalUpperLine.StrokeThickness = 0.5 * scaleDash;
            _canvas.Children.Add(verticalUpperLine);

            // Red lines mark the bevel faces themselves, first center to upper and further down
            // center to under.
            Line lineH = new Line();
            lineH.X1 = _centerPoint.X;
            lineH.Y1 = _centerPoint.Y;
            lineH.X2 = _upperPoint.X;
            lineH.Y2 = _upperPoint.Y;
            lineH.Stroke = Brushes.Red;
            lineH.StrokeThickness = 1 * scaleDash;
            _canvas.Children.Add(lineH);

            // Gray extension of the under bevel face, from the center out to the far-end
            // perpendicular.
            Point p999 = StraightLine.GetIntersectionPoint(lineHelper, _centerUnderStraightLine);
            Line verticalUnderLine = new Line();
            verticalUnderLine.X1 = _centerPoint.X;
            verticalUnderLine.Y1 = _centerPoint.Y;
            verticalUnderLine.X2 = p999.X;
            verticalUnderLine.Y2 = p999.Y;
            verticalUnderLine.Stroke = Brushes.Gray;
            verticalUnderLine.StrokeThickness = 0.5 * scaleDash;
            _canvas.Children.Add(verticalUnderLine);

            Line line1 = new Line();
            line1.X1 = _centerPoint.X;
            line1.Y1 = _centerPoint.Y;
            line1.X2 = _underPoint.X;
            line1.Y2 = _underPoint.Y;
            line1.StrokeThickness = 1 * scaleDash;
            line1.Stroke = Brushes.Red;
            _canvas.Children.Add(line1);

            // Half the control width in screen pixels, converted to input units. Example: Width 80
            // and a scale of 2.4 give 40 / 2.4 ≈ 16.7 units.
            double doubleRadius = (this.Width / 2) * scaleDash;

            Circle circle = Circle.GenerateCircle(new Point(_centerPoint.X, _centerPoint.Y), doubleRadius);
            Collection<Point> collectionPoints;

            double pointX = _centerPoint.X;
            double pointY = _centerPoint.Y;

            // The circle's center lies on this line, so it normally yields two points; the one
            // inside the bounding box of center and p2 lies toward the plate and becomes the arc
            // start. A null result returns before the canvas transform is assigned.
            collectionPoints = Circle.GetIntersectionPoints(circle, _centerParallelStraightLine);
            if (collectionPoints == null)
            {
                return;
            }
            foreach (Point item in collectionPoints)
            {
                if (StraightLine.IsBetween(item, _centerPoint, p2))
                {
                    pointX = item.X;
                    pointY = item.Y;
                    break;
                }
            }
            // A 4 px dot at the arc start; the translate subtracts half its size so the dot is
            // centered on that point.
            Ellipse ellipse = new Ellipse();
            ellipse.Width = 4 * scaleDash;
            ellipse.Height = 4 * scaleDash;
            ellipse.RenderTransform = new TranslateTransform(pointX - ellipse.Width / 2, pointY - ellipse.Height / 2);
            ellipse.Stroke = Brushes.Black;
            ellipse.Fill = Brushes.Black;
            _canvas.Children.Add(ellipse);

            /* Start First Angle */
            double angleValue = _angleList[0];
            // When an intersection is chosen, its Y is stored in leftEndRadiusX and its X in
            // leftEndRadiusY. Every later use reads them back as Point(leftEndRadiusY,
            // leftEndRadiusX), which restores the order.
            Double leftEndRadiusX = _centerPoint.X;
            Double leftEndRadiusY = _centerPoint.Y;
            collectionPoints = Circle.GetIntersectionPoints(circle, _centerUpperStraightLine);
            if (collectionPoints != null)
            {
                double distanceUpper = StraightLine.GetDistance(_centerPoint, _upperPoint);
                foreach (Point item in collectionPoints)
                {
                    // If the radius fits within the upper face, take the intersection that lies
                    // between center and upper; if the radius is longer, take the one beyond upper
                    // on the same side. Both tests rely on IsBetween's bounding-box check.
                    if (doubleRadius <= distanceUpper)
                    {
                        if (StraightLine.IsBetween(item, _centerPoint, _upperPoint))
                        {
                            leftEndRadiusX = item.Y;
                            leftEndRadiusY = item.X;
                            break;
                        }
                    }
                    else if (doubleRadius > distanceUpper)
                    {
                        if (StraightLine.IsBetween(_upperPoint, _centerPoint, item))
                        {
                            leftEndRadiusX = item.Y;
                            leftEndRadiusY = item.X;
                            break;
                        }
                    }
                }
            }

            // The arc runs from the start dot on the centerline to the chosen point on the upper
            // face, with radius doubleRadius.
            Path pathAngleLeft = new Path();
            PathGeometry pathGeometry = new PathGeometry();
            PathFigureCollection pathFigures = new PathFigureCollection();
            PathFigure pathFigureLeft = new PathFigure();
            pathFigureLeft.StartPoint = new Point(pointX, pointY);

            ArcSegment arcSegmentLeft = new ArcSegment();
            arcSegmentLeft.Point = new Point(leftEndRadiusY, leftEndRadiusX);
            arcSegmentLeft.Size = new Size(doubleRadius, doubleRadius);

            // The sweep depends on whether upper has the larger Y and on the drawing side,
            // mirroring the sign convention chosen in CalculateAngles.
            if (_upperPoint.Y >= _underPoint.Y)
            {
                arcSegmentLeft.SweepDirection = (_isLeft ? SweepDirection.Clockwise : SweepDirection.Counterclockwise);
            }
            else
            {
                arcSegmentLeft.SweepDirection = (_isLeft ? SweepDirection.Counterclockwise : SweepDirection.Clockwise);
            }

            pathFigureLeft.Segments.Add(arcSegmentLeft);

            pathFigures.Add(pathFigureLeft);
            pathGeometry.Figures = pathFigures;
            pathAngleLeft.Data = pathGeometry;

            pathAngleLeft.Stroke = Brushes.Black;
            pathAngleLeft.StrokeThickness = 1 * scaleDash;
            ToolTip tooltipLeft = new ToolTip();
            // The tooltip shows the magnitude in degrees, rounded to one decimal in the current
            // culture, while the label below keeps the sign. Example: −0.6435 rad shows 36.9 in
            // the tooltip and −36.9 on the label.
            tooltipLeft.Content = Math.Abs(Math.Round(angleValue * 180 / Math.PI, 1)).ToString(CultureInfo.CurrentCulture);
            pathAngleLeft.ToolTip = tooltipLeft;
            pathAngleLeft.Cursor = Cursors.Hand;
            // Hovering turns the arc red and leaving turns it black again, through the two
            // handlers below.
            pathAngleLeft.MouseMove += new System.Windows.Input.MouseEventHandler(AngleHighlighted);
            pathAngleLeft.MouseLeave += new System.Windows.Input.MouseEventHandler(AngleUnHighlighted);

            _canvas.Children.Add(pathAngleLeft);

            Label centerLabelLeft = new Label();
            centerLabelLeft.Style = _labelStyle;
            centerLabelLeft.Margin = new Thickness(0, 0, 0, 0);
            // A fixed label height of 24 px; the offsets below multiply it by scaleDash to express
            // it in input units.
            centerLabelLeft.Height = Convert.ToInt32(24);
            centerLabelLeft.Content = Math.Round(angleValue * 180 / Math.PI, 1);
            centerLabelLeft.Background = _backgroundColorLabel;

            // The anchor is the point on the arc halfway between its ends, found from the
            // swapped-back end point and the start dot.
            Point pourPointCircle = GetLabelCoordinate(new Point(leftEndRadiusY, leftEndRadiusX), new Point(pointX, pointY), _centerPoint, circle);
            Double yH1 = StraightLine.GetDistance(pourPointCircle, _centerParallelStraightLine);
            Double yH2 = StraightLine.GetDistance(_upperPoint, _centerParallelStraightLine);

            // yH1 is the anchor's distance from the centerline and yH2 is the upper point's; extra
            // is the gap between them. These values drive the vertical nudges below, all in input
            // units.
            Double extra = Math.Abs(yH1 - yH2);
            Double yValue = pourPointCircle.Y;

            if (_upperPoint.Y >= _underPoint.Y)
            {
                // With a label height of 24 and scaleDash 0.417, the threshold is 10 units.
                // Example: yH1 4 and yH2 8 give extra 4, so yValue grows by 4 + 10 = 14. Likewise
                // yH1 9 and yH2 6 give extra 3, so it grows by 10 − 3 = 7.
                if ((yH1 < yH2) && (yH1 < centerLabelLeft.Height * scaleDash))
                {
                    yValue += extra + centerLabelLeft.Height * scaleDash;
                }
                else if ((yH1 > yH2) && (extra < centerLabelLeft.Height * scaleDash))
                {
                    yValue -= extra;
                    yValue += centerLabelLeft.Height * scaleDash;
                }
            }
            else
            {
                // For this orientation only one case is nudged: an anchor nearer the centerline
                // than upper, within one label height of it. The nudge is exactly the gap.
                if ((yH1 < yH2) && (extra < centerLabelLeft.Height * scaleDash))
                {
                    yValue += extra;
                }
            }
            // Set center label
            TranslateTransform labelTranslateTextLeft = new TranslateTransform(_isLeft ? pourPointCircle.X : pourPointCircle.X - centerLabelLeft.Height * scaleDash * 1.5, yValue);
            // Scaling by the reciprocal with Y flipped again undoes the canvas scale and flip for
            // the text. On the right side the label is also shifted left by 1.5 label heights,
            // which is 36 px. The rotation about the anchor cancels the canvas rotation, so the
            // text stays level on screen.
            ScaleTransform textScaleTransformLeft = new ScaleTransform(1 / _rateScale, -1 / _rateScale);
            RotateTransform labelRotateTransformLeft = new RotateTransform(-rotateAngle, pourPointCircle.X, pourPointCircle.Y);

            // Order matters: scaling first puts the translate in input units, and the rotation is
            // applied last about the anchor point.
            TransformGroup transformTextGroupLeft = new TransformGroup();
            transformTextGroupLeft.Children.Add(textScaleTransformLeft);
            transformTextGroupLeft.Children.Add(labelTranslateTextLeft);
            transformTextGroupLeft.Children.Add(labelRotateTransformLeft);

            centerLabelLeft.RenderTransform = transformTextGroupLeft;
            _canvas.Children.Add(centerLabelLeft);
            /* End First Angle */

            /* Start Second Angle */
            double angleValue1 = _angleList[1];
            // Same procedure for the under face, except that here the chosen intersection is
            // stored in normal X, Y order.
            Double rightEndRadiusX = _centerPoint.X;
            Double rightEndRadiusY = _centerPoint.Y;
            collectionPoints = Circle.GetIntersectionPoints(circle, _centerUnderStraightLine);
            if (collectionPoints != null)
            {
                double distanceUnder = StraightLine.GetDistance(_centerPoint, _underPoint);
                foreach (Point item in collectionPoints)
                {
                    // As for the upper face: take the intersection on the segment when the radius
                    // fits, otherwise the one beyond the under point.
                    if (doubleRadius <= distanceUnder)
                    {
                        if (StraightLine.IsBetween(item, _centerPoint, _underPoint))
                        {
                            rightEndRadiusX = item.X;
                            rightEndRadiusY = item.Y;
                            break;
                        }
                    }
                    else if (doubleRadius > distanceUnder)
                    {
                        if (StraightLine.IsBetween(_underPoint, _centerPoint, item))
                        {
                            rightEndRadiusX = item.X;
                            rightEndRadiusY = item.Y;
                            break;
                        }
                    }
                }
            }
            Path pathAngleRight = new Path();
            PathGeometry PathGeometry = new PathGeometry();
            PathFigureCollection pathFigurescoll = new PathFigureCollection();
            PathFigure pathFigureRight = new PathFigure();
            pathFigureRight.StartPoint = new Point(pointX, pointY);

            ArcSegment arcSegmentRight = new ArcSegment();
            arcSegmentRight.Point = new Point(rightEndRadiusX, rightEndRadiusY);
            arcSegmentRight.Size = new Size(doubleRadius, doubleRadius);




            // The sweeps mirror the first arc's for each orientation, so the two arcs turn
            // opposite ways from the shared start dot.
            if (_upperPoint.Y >= _underPoint.Y)
            {
                arcSegmentRight.SweepDirection = (_isLeft ? SweepDirection.Counterclockwise : SweepDirection.Clockwise);
            }

            else
            {
                arcSegmentRight.SweepDirection = (_isLeft ? SweepDirection.Clockwise : SweepDirection.Counterclockwise);
            }

            pathFigureRight.Segments.Add(arcSegmentRight);

            pathFigurescoll.Add(pathFigureRight);
            PathGeometry.Figures = pathFigurescoll;
            pathAngleRight.Data = PathGeometry;

            pathAngleRight.Stroke = Brushes.Black;
            pathAngleRight.StrokeThickness = 1 * scaleDash;
            ToolTip ToolTipRight = new ToolTip();
            ToolTipRight.Content = Math.Abs(Math.Round(angleValue1 * 180 / Math.PI, 1)).ToString(CultureInfo.CurrentCulture);
            pathAngleRight.ToolTip = ToolTipRight;
            pathAngleRight.Cursor = Cursors.Hand;
            pathAngleRight.MouseMove += new System.Windows.Input.MouseEventHandler(AngleHighlighted);
            pathAngleRight.MouseLeave += new System.Windows.Input.MouseEventHandler(AngleUnHighlighted);
            _canvas.Children.Add(pathAngleRight);

            Label centerLabelRight = new Label();
            centerLabelRight.Style = _labelStyle;
            centerLabelRight.Margin = new Thickness(0, 0, 0, 0);
            centerLabelRight.Height = Convert.ToInt32(24);
            centerLabelRight.Content = Math.Round(angleValue1 * 180 / Math.PI, 1);
            centerLabelRight.Background = _backgroundColorLabel;

            Point pourPointCircle1 = GetLabelCoordinate(new Point(rightEndRadiusX, rightEndRadiusY), new Point(pointX, pointY), _centerPoint, circle);
            Double yL1 = StraightLine.GetDistance(pourPointCircle1, _centerParallelStraightLine);
            Double yL2 = StraightLine.GetDistance(_underPoint, _centerParallelStraightLine);
            // yL1 is the anchor's distance from the centerline, yL2 the under point's, and yL3 the
            // gap between them. The nudging rules are the first angle's rules with the two
            // orientations swapped.
            Double yL3 = Math.Abs(yL1 - yL2);
            Double yValue1 = pourPointCircle1.Y;

            if (_upperPoint.Y >= _underPoint.Y)
            {
                if ((yL1 < yL2) && (yL3 < centerLabelRight.Height * scaleDash))
                {
                    yValue1 += yL3;
                }
            }
            else
            {
                if ((yL1 < yL2) && (yL1 < centerLabelRight.Height * scaleDash))
                {
                    yValue1 += yL3 + centerLabelRight.Height * scaleDash;                                        
                }
                else if ((yL1 > yL2) && (yL3 < centerLabelRight.Height * scaleDash))
                {
                    yValue1 -= yL3;
                    yValue1 += centerLabelRight.Height * scaleDash;
                }
            }

            // Set center label
            TranslateTransform labelTranslateText = new TranslateTransform(_isLeft ? pourPointCircle1.X : pourPointCircle1.X - centerLabelRight.Height * scaleDash * 1.5, yValue1);
            ScaleTransform textScaleTransform = new ScaleTransform(1 / _rateScale, -1 / _rateScale);
            RotateTransform labelRotateTransform = new RotateTransform(-rotateAngle, pourPointCircle1.X, pourPointCircle1.Y);

            TransformGroup transformTextGroup = new TransformGroup();
            transformTextGroup.Children.Add(textScaleTransform);
            transformTextGroup.Children.Add(labelTranslateText);
            transformTextGroup.Children.Add(labelRotateTransform);

            centerLabelRight.RenderTransform = transformTextGroup;
            _canvas.Children.Add(centerLabelRight);
            /* End Second Angle */

            // Translate
            RotateTransform rotateTransform = new RotateTransform(rotateAngle);
            // Rotate about the center to lay the direction line horizontal, scale about the center
            // by _rateScale with Y flipped, then translate so the center lands at mid-height on
            // the left edge when _isLeft and on the right edge otherwise. Example: Width 80,
            // Height 80 and center (10, 20) on the right side translate by (70, 20), which puts
            // the center at (80, 40).
            rotateTransform.CenterX = _centerPoint.X;
            rotateTransform.CenterY = _centerPoint.Y;
            ScaleTransform scaleTransform = new ScaleTransform(_rateScale, -_rateScale, _centerPoint.X, _centerPoint.Y);
            Double translateXValue = (_isLeft ? -_centerPoint.X : -_centerPoint.X + this.Width);
            Double translateYValue = -_centerPoint.Y + this.Height / 2;
            TranslateTransform translateTransform = new TranslateTransform(translateXValue, translateYValue);
            TransformGroup transformGroup = new TransformGroup();
            transformGroup.Children.Add(rotateTransform);
            transformGroup.Children.Add(scaleTransform);
            transformGroup.Children.Add(translateTransform);
            _canvas.RenderTransform = transformGroup;
        }
        /// <summary>
        /// Draws single bevel
        /// </summary>
        void DrawSingleBevel()
        {
            // Scale   
            double scaleDash = 1 / _rateScale;

            // Rotate Angle            
            double m = _directionStraightLine.GetY(0);
            double n = _directionStraightLine.GetX(0);
            // Rotation derived the same way as in the double bevel, from the direction line's
            // intercept ratio.
            double rotateAngle = Math.Atan((m == 0 && n == 0) ? _directionStraightLine.A : m / n) * 180 / Math.PI;

            // Helper
            Point pointH1 = StraightLine.GetIntersectionPoint(_centerPerpendicularStraightLine, _directionStraightLine);
            // Helper block and far-end point built as in the double bevel, but around the
            // synthesized center.
            Point pointH2 = StraightLine.GetIntersectionPoint(_centerPerpendicularStraightLine, _underParallelStraightLine);

            StraightLine lineHelper = StraightLine.GeneratePerpendicularStraightLine(_anotherDirectionPoint, _directionStraightLine);
            Point pH3 = StraightLine.GetIntersectionPoint(lineHelper, _underParallelStraightLine);

            Polygon polygonHelper = new Polygon();
            polygonHelper.Points.Add(pointH1);
            polygonHelper.Points.Add(_anotherDirectionPoint);
            polygonHelper.Points.Add(pH3);
            polygonHelper.Points.Add(pointH2);
            polygonHelper.Stroke = Brushes.Gray;
            polygonHelper.StrokeThickness = 0.5 * scaleDash;
            _canvas.Children.Add(polygonHelper);

            // Plate
            Polygon polygon = new Polygon();
            // The plate section is a quadrilateral: the single bevel face from upper to under plus
            // the top and bottom faces.
            polygon.Points.Add(_upperPoint);
            polygon.Points.Add(_anotherDirectionPoint);
            polygon.Points.Add(pH3);
            polygon.Points.Add(_underPoint);
            polygon.Stroke = Brushes.Yellow;
            polygon.StrokeThickness = 1 * scaleDash;
            polygon.Fill = Brushes.Yellow;
            _canvas.Children.Add(polygon);

            Line line = new Line();
            line.X1 = _upperPoint.X;
            line.Y1 = _upperPoint.Y;
            line.X2 = _anotherDirectionPoint.X;
            line.Y2 = _anotherDirectionPoint.Y;
            line.Stroke = Brushes.Black;
            line.StrokeThickness = 1 * scaleDash;
            _canvas.Children.Add(line);

            Line drawLine = new Line();
            drawLine.X1 = _underPoint.X;
            drawLine.Y1 = _underPoint.Y;
            drawLine.X2 = pH3.X;
            drawLine.Y2 = pH3.Y;
            drawLine.Stroke = Brushes.Black;
            drawLine.StrokeThickness = 1 * scaleDash;
            _canvas.Children.Add(drawLine);

            Point p2 = StraightLine.GetIntersectionPoint(_centerParallelStraightLine, lineHelper);
            Line parallelCenterLine = new Line();
            parallelCenterLine.X1 = _centerPoint.X;
            parallelCenterLine.Y1 = _centerPoint.Y;
            parallelCenterLine.X2 = p2.X;
            parallelCenterLine.Y2 = p2.Y;
            parallelCenterLine.Stroke = Brushes.Gray;
            DoubleCollection doubleCollection = new DoubleCollection();
            doubleCollection.Add(7);
            doubleCollection.Add(3);
            doubleCollection.Add(1);
            doubleCollection.Add(3);
            parallelCenterLine.StrokeDashArray = doubleCollection;
            parallelCenterLine.StrokeThickness = 0.5 * scaleDash;
            _canvas.Children.Add(parallelCenterLine);

            // The single bevel face as an unbounded line, used both to extend the face toward the
            // far end and to find the arc end.
            StraightLine upperUnderLine = StraightLine.GenerateStraightLine(_underPoint, _upperPoint);
            Point p4 = StraightLine.GetIntersectionPoint(lineHelper, upperUnderLine);
            Line verticalLine = new Line();
            // If upper lies inside the bounding box of under and p4, the gray extension starts at
            // under and passes through upper; otherwise it starts at upper.
            if (StraightLine.IsBetween(_upperPoint, _underPoint, p4))
            {
                verticalLine.X1 = _underPoint.X;
                verticalLine.Y1 = _underPoint.Y;
            }
            else
            {
                verticalLine.X1 = _upperPoint.X;
                verticalLine.Y1 = _upperPoint.Y;
            }
            verticalLine.X2 = p4.X;
            verticalLine.Y2 = p4.Y;
            verticalLine.Stroke = Brushes.Gray;
            verticalLine.StrokeThickness = 0.5 * scaleDash;
            _canvas.Children.Add(verticalLine);

            Line line1 = new Line();
            line1.X1 = _underPoint.X;
            line1.Y1 = _underPoint.Y;
            line1.X2 = _upperPoint.X;
            line1.Y2 = _upperPoint.Y;
            line1.Stroke = Brushes.Red;
            line1.StrokeThickness = 1 * scaleDash;
            _canvas.Children.Add(line1);

            /* Start First Angle */
            double singleRadius = (this.Width / 3) * scaleDash;

            // The radius is a third of the control width in screen pixels, converted to input
            // units, and the circle is centered on the synthesized center.
            Circle circle = Circle.GenerateCircle(new Point(_centerPoint.X, _centerPoint.Y), singleRadius);
            Collection<Point> collectionPoints;

            double pointX = _centerPoint.X;
            double pointY = _centerPoint.Y;
            // As in the double bevel, the centerline intersection toward p2 becomes the arc start.
            collectionPoints = Circle.GetIntersectionPoints(circle, _centerParallelStraightLine);
            if (collectionPoints == null)
            {
                return;
            }
            foreach (Point item in collectionPoints)
            {
                if (StraightLine.IsBetween(item, _centerPoint, p2))
                {
                    pointX = item.X;
                    pointY = item.Y;
                    break;
                }
            }
            Ellipse ellipse = new Ellipse();
            ellipse.Width = 4 * scaleDash;
            ellipse.Height = 4 * scaleDash;
            ellipse.RenderTransform = new TranslateTransform(pointX - ellipse.Width / 2, pointY - ellipse.Height / 2);
            ellipse.Stroke = Brushes.Black;
            ellipse.Fill = Brushes.Black;
            _canvas.Children.Add(ellipse);

            double angleValue = _angleList[0];

            Double leftEndRadiusX = _centerPoint.Y;
            Double leftEndRadiusY = _centerPoint.X;
            collectionPoints = Circle.GetIntersectionPoints(circle, upperUnderLine);
            if (collectionPoints != null)
            {
                // Of the two intersections with the bevel face, the one nearer the centerline
                // (measured through its perpendicular foot) becomes the arc end. Both entries are
                // read, and the quadratic helper returns two whenever the discriminant is
                // non-negative.
                double distance1 = StraightLine.GetDistance(StraightLine.GetIntersectionPoint(StraightLine.GeneratePerpendicularStraightLine(collectionPoints[0], _centerParallelStraightLine), _centerParallelStraightLine), collectionPoints[0]);
                double distance2 = StraightLine.GetDistance(StraightLine.GetIntersectionPoint(StraightLine.GeneratePerpendicularStraightLine(collectionPoints[1], _centerParallelStraightLine), _centerParallelStraightLine), collectionPoints[1]);
                if (distance1 < distance2)
                {
                    leftEndRadiusX = collectionPoints[0].X;
                    leftEndRadiusY = collectionPoints[0].Y;
                }
                else
                {
                    leftEndRadiusX = collectionPoints[1].X;
                    leftEndRadiusY = collectionPoints[1].Y;
                }
            }
            Path pathLeft = new Path();
            PathGeometry pathGeometry = new PathGeometry();
            PathFigureCollection pathFigures = new PathFigureCollection();
            PathFigure pathFigure = new PathFigure();
            pathFigure.StartPoint = new Point(pointX, pointY);

            ArcSegment arcSegment = new ArcSegment();
            arcSegment.Point = new Point(leftEndRadiusX, leftEndRadiusY);
            arcSegment.Size = new Size(singleRadius, singleRadius);
            // The sweep follows the angle's sign, which CalculateAngles set from where the center
            // was placed.
            if (angleValue >= 0)
            {
                arcSegment.SweepDirection = (_isLeft ? SweepDirection.Clockwise : SweepDirection.Counterclockwise);
            }
            else
            {
                arcSegment.SweepDirection = (_isLeft ? SweepDirection.Counterclockwise : SweepDirection.Clockwise);
            }
            pathFigure.Segments.Add(arcSegment);

            pathFigures.Add(pathFigure);
            pathGeometry.Figures = pathFigures;
            pathLeft.Data = pathGeometry;

            pathLeft.Stroke = Brushes.Black;
            pathLeft.StrokeThickness = 1 * scaleDash;
            ToolTip toolTip = new ToolTip();
            toolTip.Content = Math.Abs(Math.Round(angleValue * 180 / Math.PI, 1)).ToString(CultureInfo.CurrentCulture);
            pathLeft.ToolTip = toolTip;
            pathLeft.Cursor = Cursors.Hand;
            pathLeft.MouseMove += new System.Windows.Input.MouseEventHandler(AngleHighlighted);
            pathLeft.MouseLeave += new System.Windows.Input.MouseEventHandler(AngleUnHighlighted);

            _canvas.Children.Add(pathLeft);

            Label centerLabel = new Label();
            centerLabel.Style = _labelStyle;
            centerLabel.Margin = new Thickness(0, 0, 0, 0);
            centerLabel.Height = Convert.ToInt32(24);
            centerLabel.Content = Math.Round(angleValue * 180 / Math.PI, 1);
            centerLabel.Background = _backgroundColorLabel;
            // Label anchor found the same way as in the double bevel, midway along the arc.
            Point pourPointCircle = GetLabelCoordinate(new Point(leftEndRadiusX, leftEndRadiusY), new Point(pointX, pointY), _centerPoint, circle);
            Double yDefault = pourPointCircle.Y;

            Double yH1 = StraightLine.GetDistance(pourPointCircle, _centerParallelStraightLine);
            // Positive angles compare the anchor with the upper point's depth and use the two-way
            // nudge. Negative angles compare it with the under point's depth and nudge only by the
            // gap.
            if (angleValue >= 0)
            {
                Double yH2 = StraightLine.GetDistance(_upperPoint, _centerParallelStraightLine);

                Double extra = Math.Abs(yH1 - yH2);

                if ((yH1 < yH2) && (yH1 < centerLabel.Height * scaleDash))
                {
                    yDefault += extra + centerLabel.Height * scaleDash;
                }
                else if ((yH1 > yH2) && (extra < centerLabel.Height * scaleDash))
                {
                    yDefault -= extra;
                    yDefault += centerLabel.Height * scaleDash;
                }
            }
            else
            {
                Double yH2 = StraightLine.GetDistance(_underPoint, _centerParallelStraightLine);

                Double extra = Math.Abs(yH1 - yH2);

                if ((yH1 < yH2) && (extra < centerLabel.Height * scaleDash))
                {
                    yDefault += extra;
                }
            }

            // Set center label
            double xL = _isLeft ? pourPointCircle.X : pourPointCircle.X - centerLabel.Height * scaleDash;
            // Outside the band between these two radian bounds, the label's x moves a further 0.6
            // label heights right on the left side, or 0.7 left otherwise. The base right-side
            // offset here is one label height, not 1.5.
            if ((Math.Abs(angleValue) < 0.69813170079773180) || (Math.Abs(angleValue) > 1.25663706143591720))
            {
                xL = _isLeft ? xL + centerLabel.Height * scaleDash * 0.6 : xL - centerLabel.Height * scaleDash * 0.7;
            }

            // Same transform order as in the double bevel: scale, then translate, then rotate
            // about the anchor.
            TranslateTransform labelTranslateText = new TranslateTransform(xL, yDefault);
            ScaleTransform scaleTransformText = new ScaleTransform(1 / _rateScale, -1 / _rateScale);
            RotateTransform labelRotateTransform = new RotateTransform(-rotateAngle, pourPointCircle.X, pourPointCircle.Y);
            TransformGroup labelTransformGroup = new TransformGroup();
            labelTransformGroup.Children.Add(scaleTransformText);
            labelTransformGroup.Children.Add(labelTranslateText);
            labelTransformGroup.Children.Add(labelRotateTransform);

            centerLabel.RenderTransform = labelTransformGroup;
            _canvas.Children.Add(centerLabel);
            /* End First Angle */

            // Translate
            RotateTransform rotateTransform = new RotateTransform(rotateAngle);
            // The final mapping is identical to the double bevel's: rotate and flip-scale about
            // the center, then pin the center to the chosen edge at mid-height.
            rotateTransform.CenterX = _centerPoint.X;
            rotateTransform.CenterY = _centerPoint.Y;
            ScaleTransform scaleTransform = new ScaleTransform(_rateScale, -_rateScale, _centerPoint.X, _centerPoint.Y);
            Double translateXValue = (_isLeft ? -_centerPoint.X : -_centerPoint.X + this.Width);
            Double translateYValue = -_centerPoint.Y + this.Height / 2;
            TranslateTransform translateTransform = new TranslateTransform(translateXValue, translateYValue);
            TransformGroup transformGroup = new TransformGroup();
            transformGroup.Children.Add(rotateTransform);
            transformGroup.Children.Add(scaleTransform);
            transformGroup.Children.Add(translateTransform);
            _canvas.RenderTransform = transformGroup;
        }
        /// <summary>
        /// Event handler generated when mouse leaves with angle
        /// </summary>
        void AngleUnHighlighted(object sender, System.Windows.Input.MouseEventArgs e)
        {
            (sender as Path).Stroke = Brushes.Black;
        }
        /// <summary>
        /// Event handler generated when mouse move with angle
        /// </summary>
        void AngleHighlighted(object sender, System.Windows.Input.MouseEventArgs e)
        {
            (sender as Path).Stroke = Brushes.Red;
        }
        /// <summary>
        /// Gets label coordinate of given intersection point circle ray, intersection point circle center, center point and circle
        /// </summary>
        /// <param name="intersectionPointCircleRay">Intersection point circle ray</param>
        /// <param name="intersectionPointCircleCenter">Intersection point circle center</param>
        /// <param name="centerPoint">Center point</param>
        /// <param name="circle">Circle</param>
        /// <returns>Point of Label</returns>
        Point GetLabelCoordinate(Point intersectionPointCircleRay, Point intersectionPointCircleCenter, Point centerPoint, Circle circle)
        {
            // Midpoint of the chord between the arc's two ends; the ray from the circle center
            // through it meets the arc halfway along. Example: center (0, 0), ends (10, 0) and (0,
            // 10), radius 10 give midpoint (5, 5) and return about (7.07, 7.07).
            double pointX = (intersectionPointCircleRay.X + intersectionPointCircleCenter.X) / 2;
            double pointY = (intersectionPointCircleRay.Y + intersectionPointCircleCenter.Y) / 2;
            Point point = new Point(pointX, pointY);
            StraightLine straightLine = StraightLine.GenerateStraightLine(point, centerPoint);
            foreach (Point p in Circle.GetIntersectionPoints(circle, straightLine))
            {
                // Of the two circle hits, the one that has the midpoint between it and the center
                // lies on the arc's side.
                if (StraightLine.IsBetween(point, centerPoint, p))
                {
                    return p;
                }
            }
            // If neither hit qualifies, a sentinel far outside the drawing is returned.
            return new Point(Double.MinValue, Double.MinValue);
        }
        /// <summary>
        /// Double angle value
        /// </summary>
        /// <param name="isUpper">Indicates if point is upper</param>
        /// <returns>Double value angle</returns>
        Double GetAngleForDouble(bool isUpper)
        {
            double opositeSide;
            double adjacentSide;
            if (isUpper)
            {
                // Foot of the upper point on the centerline. The opposite side is the upper
                // point's height above that line, and the adjacent side runs along the line to the
                // center.
                Point halpP = StraightLine.GetIntersectionPoint(_upperPerpendicularStraightLine, _centerParallelStraightLine);
                opositeSide = StraightLine.GetDistance(halpP, _upperPoint);
                adjacentSide = StraightLine.GetDistance(halpP, _centerPoint);
            }
            else
            {
                // The same triangle built for the under point below the centerline.
                Point halpP = StraightLine.GetIntersectionPoint(_underPerpendicularStraightLine, _centerParallelStraightLine);
                opositeSide = StraightLine.GetDistance(halpP, _underPoint);
                adjacentSide = StraightLine.GetDistance(halpP, _centerPoint);
            }

            // A face perpendicular to the centerline returns a right angle instead of dividing by
            // zero.
            if (adjacentSide == 0)
            {
                return Math.PI / 2;
            }

            // Example: opposite 3 and adjacent 4 give atan(0.75) ≈ 0.6435 rad, about 36.9°. Both
            // sides are distances, so the result always lies between 0 and π/2.
            return Math.Atan(opositeSide / adjacentSide);
        }
        /// <summary>
        /// Single angle value
        /// </summary>
        /// <returns>Double value angle</returns>
        Double GetAngleForSingle()
        {
            // The opposite side is the under point's depth, and the adjacent side is the distance
            // along the direction line from upper to the under point's foot.
            Point pointAux = StraightLine.GetIntersectionPoint(_underPerpendicularStraightLine, _directionStraightLine);
            double opositeSide = StraightLine.GetDistance(pointAux, _underPoint);
            double adjacentSide = StraightLine.GetDistance(pointAux, _upperPoint);
            if (adjacentSide == 0)
            {
                // Under lies directly across from upper, so the bevel is reported as a right
                // angle.
                return Math.PI / 2;
            }
            return Math.Atan(opositeSide / adjacentSide);
        }
        /// <summary>
        /// Indicates if is to show diagram
        /// </summary>
        /// <returns>True if the diagram is to be drawn, otherwise false.</returns>        
        public Boolean IsShowedDiagram()
        {
            // A missing or empty list means no angles were computed, so there is nothing to draw.
            if ((_angleList == null) || (_angleList.Count == 0))
            {
                return false;
            }
            foreach (double item in _angleList)
            {
                // A single angle below the threshold in magnitude suppresses the whole diagram;
                // the sign of MinAngle is ignored.
                if (Math.Abs(item) < Math.Abs(_minAngle))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Contains circle logic
        /// </summary>
        internal class Circle
        {
            /// <summary>
            /// Center X, center Y and radius of the circle.
            /// </summary>
            Double _a;
            Double _b;
            Double _r;

            /// <summary>
            /// Gets or sets the center x of circle
            /// </summary>
            public Double A
            {
                get { return _a; }
                set { _a = value; }
            }
            /// <summary>
            /// Gets or sets the center y of circle
            /// </summary>
            public Double B
            {
                get { return _b; }
                set { _b = value; }
            }
            /// <summary>
            /// Gets or sets the radius
            /// </summary>
            public Double R
            {
                get { return _r; }
                set { _r = value; }
            }
            /// <summary>
            /// Inicialize a new instance of Circle class.
            /// </summary>
            public Circle()
            {
            }
            /// <summary>
            /// Inicialize a new instance of Circle class.
            /// </summary>
            /// <param name="x">Center x</param>
            /// <param name="y">Center y</param>
            /// <param name="radius">Radius</param>        
            public Circle(double x, double y, double radius)
            {
                this._a = x;
                this._b = y;
                this._r = radius;
            }
            /// <summary>
            /// Generates circle in given parameters
            /// </summary>
            /// <param name="center">Center</param>
            /// <param name="radius">Radius</param>
            /// <returns>Circle</returns>
            public static Circle GenerateCircle(Point center, double radius)
            {
                return new Circle(center.X, center.Y, radius);
            }
            /// <summary>
            /// Gets a collection of intersection points in given circle and straight line
            /// </summary>
            /// <param name="circle">Circle</param>
            /// <param name="straightLine">StraightLine</param>
            /// <returns>Collection of intersection points.</returns>
            public static Collection<Point> GetIntersectionPoints(Circle circle, StraightLine straightLine)
            {
                Collection<Point> points;
                // For a vertical line (B 0), x is fixed at −C/A. Substituting that into (x − a)² +
                // (y − b)² = r² and multiplying by A² gives a quadratic in y, and each root y
                // becomes the point (GetX(y), y).
                if (straightLine.B == 0)
                {
                    double a = Math.Pow(straightLine.A, 2);
                    double b = -2 * circle.B * Math.Pow(straightLine.A, 2);
                    double c = Math.Pow(straightLine.C, 2) + 2 * straightLine.A * straightLine.C * circle.A + Math.Pow(circle.A, 2) * Math.Pow(straightLine.A, 2) + Math.Pow(circle.B, 2) * Math.Pow(straightLine.A, 2) - Math.Pow(circle.R, 2) * Math.Pow(straightLine.A, 2);

                    // Calculates quadratic equation
                    Collection<double> xCollection = MathHelper.CalculateQuadraticEquation(a, b, c);

                    if (xCollection == null)
                    {
                        // Null means the line misses the circle; callers must check for it.
                        return null;
                    }

                    points = new Collection<Point>();
                    foreach (double item in xCollection)
                    {
                        points.Add(new Point(straightLine.GetX(item), item));
                    }
                }
                else
                {
                    // Otherwise substitute y = −(A·x + C)/B and multiply by B² to get a quadratic
                    // in x with these coefficients. Example: circle at the origin with radius 5
                    // and the line y = 3 (A 0, B 1, C −3) give a 1, b 0, c −16. The roots 4 and −4
                    // yield the points (4, 3) and (−4, 3).
                    double a = Math.Pow(straightLine.A, 2) + Math.Pow(straightLine.B, 2);
                    double b = 2 * (straightLine.A * straightLine.C + straightLine.A * straightLine.B * circle.B - circle.A * Math.Pow(straightLine.B, 2));
                    double c = Math.Pow(circle.A, 2) * Math.Pow(straightLine.B, 2) + Math.Pow(straightLine.C, 2) + 2 * straightLine.C * straightLine.B * circle.B + Math.Pow(straightLine.B, 2) * Math.Pow(circle.B, 2) - Math.Pow(circle.R, 2) * Math.Pow(straightLine.B, 2);

                    // Calculates quadratic equation
                    Collection<Double> xCollection = MathHelper.CalculateQuadraticEquation(a, b, c);

                    if (xCollection == null)
                    {
                        return null;
                    }

                    points = new Collection<Point>();
                    foreach (double item in xCollection)
                    {
                        points.Add(new Point(item, straightLine.GetY(item)));
                    }
                }

                // A tangent line yields the same point twice, because the quadratic helper adds
                // both roots when the discriminant is zero.
                return points;
            }
        }

        /// <summary>
        /// Contains straight line logic
        /// </summary>
        internal class StraightLine
        {
            /// <summary>
            /// Represents the acceptable deviation
            /// </summary>
            double _acceptableDeviation;
            /// <summary>
            /// Coefficients of A·x + B·y + C = 0. The builders keep B at 1 for slanted lines, B at
            /// 0 for vertical lines and A at 0 for horizontal lines.
            /// </summary>
            Double _a;
            Double _b;
            Double _c;

            /// <summary>
            /// Gets or sets the acceptable deviation
            /// </summary>
            public Double AcceptableDeviation
            {
                get { return _acceptableDeviation; }
                set { _acceptableDeviation = value; }
            }

            /// <summary>
            /// Gets or sets the A factor of equation
            /// </summary>
            public Double A
            {
                get { return _a; }
                set { _a = value; }
            }

            /// <summary>
            /// Gets or sets the B factor of equation
            /// </summary>
            public Double B
            {
                get { return _b; }
                set { _b = value; }
            }

            /// <summary>
            /// Gets or sets the C factor of equation
            /// </summary>
            public Double C
            {
                get { return _c; }
                set { _c = value; }
            }
            /// <summary>
            /// Inicialize a new instance of StraightLine class.
            /// </summary>
            public StraightLine()
            {
                // Tolerance for HasContained, 1e-7 in coordinate units.
                _acceptableDeviation = 0.0000001;
            }
            /// <summary>
            /// Inicialize a new instance of StraightLine class.
            /// </summary>
            /// <param name="a">A factor</param>
            /// <param name="b">B factor</param>
            /// <param name="c">C factor</param>
            public StraightLine(double a, double b, double c)
                : this()
            {
                this._a = a;
                this._b = b;
                this._c = c;
            }
            /// <summary>
            /// Generates parallel straight line in given arameters
            /// </summary>
            /// <param name="point">Point</param>
            /// <param name="parallelStraightLine">Parallel StraightLine</param>
            /// <returns>StraightLine</returns>
            public static StraightLine GenerateParallelStraightLine(Point point, StraightLine parallelStraightLine)
            {
                double a = parallelStraightLine.A;
                double b = parallelStraightLine.B;
                // Keeps the normal (A, B) and recomputes C so the line passes through the point.
                // Example: parallel to −2x + y = 0 through (1, 5) gives C = −(−2 + 5) = −3.
                double c = -(a * point.X + b * point.Y);

                return new StraightLine(a, b, c);
            }
            /// <summary>
            /// Generates perpendicular straight line in given parameters
            /// </summary>
            /// <param name="point">Point</param>
            /// <param name="perpendicularStraightLine">Straight Line</param>
            /// <returns>StraightLine</returns>
            public static StraightLine GeneratePerpendicularStraightLine(Point point, StraightLine perpendicularStraightLine)
            {
                double a = 0;
                double b = 0;
                double c = 0;

                // A horizontal reference (A 0) gives the vertical line x = point.X, and a vertical
                // reference (B 0) gives a horizontal line through the point.
                if (perpendicularStraightLine.A == 0)
                {
                    a = 1;
                    b = 0;
                    c = -point.X;
                }
                else if (perpendicularStraightLine.B == 0)
                {
                    a = 0;
                    b = 1;
                    c = -point.Y;
                }
                else
                {
                    // Otherwise B is 1 and A is the reference's −B/A, which makes the two normals
                    // perpendicular. Example: the reference −2x + y = 0 through the origin gives
                    // 0.5x + y = 0, with slope −0.5.
                    b = 1;
                    a = -b * (perpendicularStraightLine.B / perpendicularStraightLine.A);
                    c = -(a * point.X + b * point.Y);
                }

                return new StraightLine(a, b, c);
            }
            /// <summary>
            /// Generates straight line in given parameters
            /// </summary>
            /// <param name="point1">Point 1</param>
            /// <param name="point2">Point 2</param>
            /// <returns>Straight Line</returns>
            public static StraightLine GenerateStraightLine(Point point1, Point point2)
            {
                double a = 0;
                double b = 0;
                double c = 0;

                // Exact equality tests choose the vertical or horizontal form; two identical
                // points fall into the vertical case.
                if (point1.X == point2.X) // Point x equal
                {
                    a = 1;
                    b = 0;
                    c = -point1.X;
                }
                else if (point1.Y == point2.Y) // Point y equal
                {
                    a = 0;
                    b = 1;
                    c = -point1.Y;
                }
                else
                {
                    // A is the negated slope and B stays 1. Example: (0, 0) and (2, 4) give slope
                    // 2, A −2 and C 0, which is −2x + y = 0.
                    b = 1;
                    a = -(point1.Y - point2.Y) / (point1.X - point2.X);
                    c = -(a * point1.X + b * point1.Y);
                }

                return new StraightLine(a, b, c);
            }
            /// <summary>
            /// Gets intersection point of straight lines in given paramters
            /// </summary>
            /// <param name="straightLine1">Straight Line 1</param>
            /// <param name="straightLine2">Straight Line 2</param>
            /// <returns>Intersection Point. If it has no intersection, the point MinValue, MinValue is returned.</returns>
            public static Point GetIntersectionPoint(StraightLine straightLine1, StraightLine straightLine2)
            {
                double pX;
                double pY;

                // If both straight lines are parallel
                if (straightLine1.A * straightLine2.B == straightLine1.B * straightLine2.A)
                {
                    pX = Double.MinValue;
                    pY = Double.MinValue;
                }
                else
                {
                    // Cramer's rule gives x. y is then read from whichever line is not vertical;
                    // both lines being vertical was already caught as parallel.
                    pX = ((straightLine1.B * straightLine2.C - straightLine1.C * straightLine2.B) / (straightLine1.A * straightLine2.B - straightLine1.B * straightLine2.A));

                    if (straightLine1.B == 0)
                    {
                        pY = straightLine2.GetY(pX);
                    }
                    else
                    {
                        pY = straightLine1.GetY(pX);
                    }
                }

                return new Point(pX, pY);
            }
            /// <summary>
            /// Gets distance between the two points.
            /// </summary>
            /// <param name="p1">Point 1</param>
            /// <param name="p2">Point 2</param>
            /// <returns>Double value that represents distance</returns>
            public static Double GetDistance(Point p1, Point p2)
            {
                // Euclidean distance between the two points.
                return Math.Abs(Math.Sqrt(Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2)));
            }
            /// <summary>
            /// Gets distance between the point and straight line
            /// </summary>
            /// <param name="point">Point</param>
            /// <param name="straightLine">Straight Line</param>
            /// <returns>Double value that represents distance</returns>
            public static double GetDistance(Point point, StraightLine straightLine)
            {
                // Point-to-line distance, measured to the foot of the perpendicular from the
                // point.
                Point p1 = GetIntersectionPoint(GeneratePerpendicularStraightLine(point, straightLine), straightLine);
                return GetDistance(point, p1);
            }
            /// <summary>
            /// Gets true if a point is between another two points, otherwise false.
            /// </summary>
            /// <param name="betweenPoint">Between point</param>
            /// <param name="startPoint">Start point</param>
            /// <param name="endPoint">End point</param>
            /// <returns>True if a point is between another two points, otherwise false.</returns>
            public static Boolean IsBetween(Point betweenPoint, Point startPoint, Point endPoint)
            {
                // Tests only whether betweenPoint lies inside the closed, axis-aligned box spanned
                // by start and end; collinearity is not checked. Example: start (0, 0), end (4, 2)
                // and candidate (1, 1) return true. Swapping start and end gives the same result.
                if (startPoint.X >= endPoint.X)
                {
                    if ((betweenPoint.X <= startPoint.X) && (betweenPoint.X >= endPoint.X))
                    {
                        if ((startPoint.Y >= endPoint.Y) && (betweenPoint.Y <= startPoint.Y) && (betweenPoint.Y >= endPoint.Y) || (startPoint.Y <= endPoint.Y) && (betweenPoint.Y >= startPoint.Y) && (betweenPoint.Y <= endPoint.Y))
                        {
                            return true;
                        }
                    }
                }
                else if (startPoint.X <= endPoint.X)
                {
                    if ((betweenPoint.X >= startPoint.X) && (betweenPoint.X <= endPoint.X))
                    {
                        if ((startPoint.Y >= endPoint.Y) && (betweenPoint.Y <= startPoint.Y) && (betweenPoint.Y >= endPoint.Y) || (startPoint.Y <= endPoint.Y) && (betweenPoint.Y >= startPoint.Y) && (betweenPoint.Y <= endPoint.Y))
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
            /// <summary>
            /// Gets true if there is intersection. Otherwise false.
            /// </summary>
            public Boolean HasContained(Point p)
            {
                // A horizontal line compares y with −C/B and a vertical line compares x with −C/A.
                // Otherwise the code compares the vertical gap to GetY, so the tolerance applies
                // in Y rather than as a perpendicular distance.
                if (_a == 0)
                {
                    return (Math.Abs(p.Y + _c / _b) < Math.Abs(_acceptableDeviation));
                }
                else if (_b == 0)
                {
                    return (Math.Abs(p.X + (_c / _a)) < Math.Abs(_acceptableDeviation));
                }

                return (Math.Abs(p.Y - GetY(p.X)) < Math.Abs(_acceptableDeviation));
            }
            /// <summary>
            /// Gets x coordinate through the given y coordinate
            /// </summary>
            public Double GetX(double y)
            {
                double pX = 0;
                // A horizontal line has no single x for a given y, so Double.MinValue is returned
                // as a sentinel.
                if (_a == 0)
                {
                    pX = Double.MinValue;
                }
                else
                {
                    pX = -(_b * y + _c) / _a;
                }
                return pX;
            }
            /// <summary>
            /// Gets y coordinate through the given x coordinate
            /// </summary>
            public Double GetY(double x)
            {
                double pY = 0;
                // A vertical line has no single y for a given x, so Double.MinValue is returned as
                // a sentinel.
                if (_b == 0)
                {
                    pY = Double.MinValue;
                }
                else
                {
                    pY = -(_a * x + _c) / _b;
                }

                return pY;
            }
        }

        /// <summary>
        /// Solves a·x² + b·x + c = 0 over the reals for the circle–line intersections.
        /// </summary>
        internal static class MathHelper
        {
            #region Methods

            public static Collection<double> CalculateQuadraticEquation(double a, double b, double c)
            {
                Collection<double> result;

                // With a at zero the equation becomes linear, b·x + c = 0. It has one root, no
                // root (null), or every x as a root, which returns an empty list.
                if (a == 0)
                {
                    if (b != 0)
                    {
                        result = new Collection<double>();

                        double x = -c / b;
                        result.Add(x);
                    }
                    else if (c != 0)
                    {
                        result = null;
                    }
                    else
                    {
                        result = new Collection<double>();
                    }
                }
                else
                {
                    // Discriminant. A non-negative value gives two roots, plus-root first, and
                    // they are equal when it is zero. Example: 1, −3 and 2 give a discriminant of
                    // 1 and the roots 2 then 1.
                    double d = Math.Pow(b, 2) - 4 * a * c;

                    if (d >= 0)
                    {
                        result = new Collection<double>();

                        double x = (-b + Math.Sqrt(d)) / (2 * a);
                        result.Add(x);

                        x = (-b - Math.Sqrt(d)) / (2 * a);
                        result.Add(x);
                    }
                    else
                    {
                        // Complex roots are reported as null, which callers treat as no
                        // intersection.
                        result = null;
                    }
                }

                return result;
            }

            #endregion
        }
    }
}
