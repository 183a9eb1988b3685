using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using LormeNix.Reporting.Utilities.MathHelper;
using System;
using System.Globalization;
using Graphics = LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;

namespace LormeNix.Reporting.FrameImageRenderer
{
    /// <summary>
    /// Class that refers to the brace marks
    /// </summary>
    internal class Bracing : PassiveInteractive, ILoggable
    {
        /// <summary>
        /// Vertex indices of the closing rectangle
        /// </summary>
        private const int TopLeft     = 0;
        private const int BottomLeft  = 1;
        private const int BottomRight = 2;
        private const int TopRight    = 3;

        /// <summary>
        /// The reference ID. This is either the brace mark reference number 
        /// recrived from pasting or the unique value reserved by this class 
        /// when automatically adding bresses to a truss.
        /// </summary>
        private int _refId;

        /// <summary>
        /// The position of the centre of the closing rectangle
        /// </summary>
        private Vector2 _centrePoint;

        /// <summary>
        /// The angle from AutoCAD North that the brace mark is aligned to
        /// </summary>
        private double _angle;

        /// <summary>
        /// The ID of the member that this brace line is aligned to
        /// </summary>
        private string _associatedMemberId;

        /// <summary>
        /// The type of the brace
        /// </summary>
        private BraceStyle _braceType;

        /// <summary>
        /// The width of the brace line
        /// </summary>
        private double _width;

        /// <summary>
        /// The depth of the brace line
        /// </summary>
        private double _depth;

        /// <summary>
        /// Determine the use during bracing calculation
        /// </summary>
        private bool _isUltraSpan;

        /// <summary>
        /// Indicates if it is a default purlin
        /// </summary>
        private bool _isDefaultPurlin;

        /// <summary>
        /// The description of the brace mark
        /// </summary>
        private string _description;

        /// <summary>
        /// Whether the brace is filled
        /// </summary>
        private bool _isFilled;

        /// <summary>
        /// The size to use when displaying the brace mark text
        /// </summary>
        private double _textSize;

        /// <summary>
        /// Whether to display the brace mark text
        /// </summary>
        private bool _showText;

        /// <summary>
        /// Whether to rotate the brace mark text
        /// </summary>
        private bool _rotateText;

        /// <summary>
        /// The top chord brace token to use when displaying the brace mark text
        /// </summary>
        private string _topChordText;

        /// <summary>
        /// The bottom chord brace token to use when displaying the brace mark text
        /// </summary>
        private string _bottomChordText;

        /// <summary>
        /// The web brace token to use when displaying the brace mark text
        /// </summary>
        private string _webText;

        /// <summary>
        /// The block (closed other) brace token to use when displaying the brace mark text
        /// </summary>
        private string _blockText;

        /// <summary>
        /// The line token to use when displaying the brace mark text
        /// </summary>
        private string _lineText;

        /// <summary>
        /// Indicates that this is a TRUE raked brace and not part of a normal bracing
        /// </summary>
        private bool _isRakedBraceAdded;

        /// <summary>
        /// The oversize offset, either left or right, 
        /// in AutoCAD units below the web to place the brace text in the gap
        /// </summary>
        private Vector2 _oversizeOffset;

        /// <summary>
        /// The vertical alignment of the text above or below the chord line
        /// </summary>
        private uint _verticalAlignment;

        /// <summary>
        /// The horizontal alignment of the text to the left or right of the chord
        /// </summary>
        private uint _horizontalAlignment;

        /// <summary>
        /// Determine if to use the default description
        /// </summary>
        private bool _useDefaultDescription;

        /// <summary>
        /// The default description for the bracing
        /// </summary>
        private string _defaultDescription;

        /// <summary>
        /// The start point for the raked brace, if all points are Origin, this is not a raked brace
        /// </summary>
        private Vector2 _rakedStartPoint;

        /// <summary>
        /// The end point for the raked brace, if all points are Origin, this is not a raked brace
        /// </summary>
        private Vector2 _rakedEndPoint;

        /// <summary>
        /// The line style for drawing the brace line
        /// </summary>
        private PenType _lineStyle;

        /// <summary>
        /// The line thickness for drawing the brace line
        /// </summary>
        private double _lineThickness;

        /// <summary>
        /// The colour for drawing the brace line
        /// </summary>
        private Colour _braceColour;

        private Colour _drawnColour;
        private Shape _parentShape;
        private LayerType _drawLayerType;
        private double? _outlineThicknessOverride;

        /// <summary>
        /// Setter/Getter on the reference ID paramater of this Brace Line
        /// </summary>
        public int RefId
        {
            get { return _refId; }
            set
            {
                if (_refId != value)
                {
                    _refId = value;
                    // InteractiveId is refreshed only when the value changes, and it uses the
                    // current brace type. If BraceType changes later through UpdateBraceInfo, the
                    // id keeps the old type until RefId changes again.
                    InteractiveId = string.Format(CultureInfo.InvariantCulture, "{0}-{1}", BraceType, _refId);
                }
            }
        }

        public string AssociatedMemberId
        {
            get { return _associatedMemberId; }
        }

        public BraceStyle BraceType
        {
            get { return _braceType; }
        }

        public bool IsFilled
        {
            get { return _isFilled; }
            set { _isFilled = value; }
        }

        public double TextSize
        {
            get { return _textSize; }
            set { _textSize = value; }
        }

        public bool ShowText
        {
            get { return _showText; }
            set { _showText = value; }
        }

        public bool RotateText
        {
            get { return _rotateText; }
            set { _rotateText = value; }
        }

        public bool IsRakedBraceAdded
        {
            get { return _isRakedBraceAdded; }
            set { _isRakedBraceAdded = value; }
        }

        public bool UseDefaultDescription
        {
            get { return _useDefaultDescription; }
            set { _useDefaultDescription = value; }
        }

        public Vector2 CentrePoint
        {
            get { return _centrePoint; }
        }

        /// <summary>
        /// Gets IsPurlin
        /// </summary>
        /// <value>True if this instance is a purlin; otherwise, false.</value>
        public bool IsPurlin
        {
            get { return _braceType == BraceStyle.Purlin; }
        }

        /// <summary>
        /// Gets IsDefaultPurlin
        /// </summary>
        /// <value>True if this instance is a default purlin; otherwise, false.</value>
        public bool IsDefaultPurlin
        {
            get { return _braceType == BraceStyle.Purlin && _isDefaultPurlin; }
        }

        public Colour BraceColour
        {
            get { return _braceColour; }
            set { _braceColour = value; }
        }

        /// <summary>
        /// Initializes a new instance of the Bracing class.
        /// Sets default values.
        /// </summary>
        public Bracing()
            : base(ArtefactType.Bracing)
        {
            // -1 marks a brace that has no reference number assigned yet.
            _refId = -1;
            _braceColour = Colour.Black;
            _depth = 50;
            _width = 25;
            _isUltraSpan = false;
            _isDefaultPurlin = false;
            _isFilled = false;
            _textSize = 10;
            _showText = false;
            _rotateText = false;
            _description = string.Empty;

            _topChordText = "R";
            _bottomChordText = "C";
            _webText = "W";
            _blockText = "L";
            _lineText = "D";
            _isRakedBraceAdded = false;

            _oversizeOffset = Vector2.Origin;
            // These alignment values are recalculated on every labelled draw, so these defaults
            // only matter before the first draw.
            _verticalAlignment = PosVA.Above;
            _horizontalAlignment = PosHA.Center;

            _useDefaultDescription = false;
            _defaultDescription = string.Empty;

            _lineStyle = PenType.Default;
            // A negative thickness means the pen width of the output is used instead.
            _lineThickness = -1.0;

            _rakedStartPoint = Vector2.Origin;
            _rakedEndPoint = Vector2.Origin;
        }

        /// <summary>
        /// Writes the bracing mark. Calculates description and vertical alignment for a web
        /// label and then draws
        /// </summary>
        /// <param name="output">The OutputDevice.</param>
        /// <param name="mainShape">The main shape for this truss.</param>
        /// <param name="layerType">LayerType of the drawing.</param>
        public void Draw(OutputContext output, Shape mainShape, LayerType layerType)
        {
            UpdateZOrder(output);

            _drawnColour = _braceColour;
            _parentShape = mainShape;
            _drawLayerType = layerType;

            if (_showText)
            {
                // the description is determined from what type this member is
                CalculateDescription(mainShape, layerType);
            }

            if (_braceType == BraceStyle.ScarfSpliceRaked)
            {
                bool validLine = false;
                Vector2 startPoint, endPoint;

                // Raked start and end points that are nearly equal (within 0.1) mean no explicit
                // raked section was set, so the line is derived from the closest chord of the
                // associated member instead.
                if (_rakedStartPoint.IsNearEqual(_rakedEndPoint, 0.1))
                {
                    if (mainShape.TryFindMemberLine(MemberLineType.ClosestChord, _associatedMemberId, out startPoint, out endPoint))
                    {
                        validLine = true;

                        if (!Tolerance.IsNearZero(_angle, 0.1))
                        {
                            // A non-zero angle shifts both chord ends 20 units along the normal to
                            // the brace angle (angle plus a quarter turn), so the dashed line sits
                            // beside the chord rather than on it.
                            var offsetDisplace = new Vector2(Math.Cos(_angle + (Math.PI / 2.0)), Math.Sin(_angle + (Math.PI / 2.0))) * 20.0;
                            startPoint += offsetDisplace;
                            endPoint += offsetDisplace;
                        }
                        else
                        {
                            Vector2 closestStart, closestEnd;
                            // The return value is ignored, so if no web line is found closestStart
                            // keeps whatever the out call leaves in it, and the side test below
                            // compares against that.
                            mainShape.TryFindMemberLine(MemberLineType.Web, _associatedMemberId, out closestStart, out closestEnd);

                            // Both points move 20 on either side, so the line is shifted as a
                            // whole.
                            if (startPoint.X > closestStart.X)
                            {
                                startPoint.X += 20;
                                endPoint.X += 20;
                            }
                            else
                            {
                                startPoint.X -= 20;
                                endPoint.X -= 20;
                            }
                        }
                    }
                }
                else
                {
                    validLine = true;
                    startPoint = _rakedStartPoint;
                    endPoint = _rakedEndPoint;
                }

                PenType penType = _lineStyle == PenType.Default ? PenType.Dash : _lineStyle;

                if (validLine)
                {
                    output.SelectPen(PenList.Bracing, _braceColour, penType, _outlineThicknessOverride);
                    output.MoveToWorldPosition(startPoint);
                    output.DrawWorldLineTo(endPoint);

                    DrawDescription(output, mainShape, startPoint, endPoint);
                }
            }
            else if (_braceType == BraceStyle.ScarfSpliceRight)
            {
                Vector2 startPoint;
                Vector2 endPoint;

                if (_rakedStartPoint.IsNearEqual(_rakedEndPoint, 0.1))
                {
                    startPoint = _centrePoint;
                    // Without raked points the end point is the width and depth pair itself, not
                    // an offset from the centre; UpdateBraceInfo has already negated the depth for
                    // this brace type.
                    endPoint = new Vector2(_width, _depth);
                }
                else
                {
                    startPoint = _rakedStartPoint;
                    endPoint = _rakedEndPoint;
                }

                PenType penType = _lineStyle == PenType.Default ? PenType.Dot : _lineStyle;

                output.SelectPen(PenList.Bracing, _braceColour, penType, _outlineThicknessOverride);
                output.MoveToWorldPosition(startPoint);
                output.DrawWorldLineTo(endPoint);

                DrawDescription(output, mainShape, startPoint, endPoint);
            }
            else if (this._braceType == BraceStyle.Tbrace)
            {
                Vector2 startPoint = Vector2.Origin;
                Vector2 endPoint = Vector2.Origin;
                // A negative _lineThickness, which is the constructor default, means use the
                // current bracing pen width as the base length. The base then grows by 20 here and
                // by 20 more below, so a pen width of 5 gives an offset distance of -45.
                double length = this._lineThickness < 0 ? output.GetPenWidth(PenList.Bracing) : this._lineThickness;
                length += 20;

                // An exact all-zero test is used here, unlike the 0.1 near-equal test of the other
                // branches, so any raked point away from the origin counts as explicit.
                if (this._rakedStartPoint.X == 0.0 && this._rakedStartPoint.Y == 0.0 && this._rakedEndPoint.X == 0.0 && this._rakedEndPoint.Y == 0.0)
                {
                    Vector2 v1;
                    Vector2 v2;
                    LineEquation2 line = default(LineEquation2);
                    LineEquation2 basePerp = default(LineEquation2);
                    if (mainShape.TryFindMemberLine(MemberLineType.ClosestChord, this._associatedMemberId, out v1, out v2) && Legacy.CalcLinePointPoint(ref line, v1, v2, 0.0) > 0)
                    {
                        double offsetDistance = -1 * (length + 20);
                        // For a near-vertical chord (tolerance 0.5) the offset sign is flipped, so
                        // the T-brace lands on the other side of the chord than on sloped or level
                        // chords.
                        if (Legacy.IsLineVert(line, 0.5))
                            offsetDistance *= -1;
                        LineEquation2 offsetLine = default(LineEquation2);
                        Legacy.CalcLineAbove(ref offsetLine, line, offsetDistance);
                        // The endpoints are found by projecting each chord end perpendicular onto
                        // the offset line, so the T-brace runs the full chord length parallel to
                        // it. If the chord is not found, both ends stay at the origin and a
                        // zero-length line is still drawn.
                        Legacy.CalcLinePerpPoint(ref basePerp, line, v1, 0.0);
                        Legacy.IntersectLines(ref startPoint, basePerp, offsetLine);
                        Legacy.CalcLinePerpPoint(ref basePerp, line, v2, 0.0);
                        Legacy.IntersectLines(ref endPoint, basePerp, offsetLine);
                    }
                }
                else
                {
                    startPoint = this._rakedStartPoint;
                    endPoint = this._rakedEndPoint;
                }

                PenType penType = this._lineStyle == PenType.Default ? PenType.Solid : this._lineStyle;

                output.SelectPen(PenList.Bracing, this._braceColour, penType, this._outlineThicknessOverride);
                output.MoveToWorldPosition(startPoint);
                output.DrawWorldLineTo(endPoint);

                this.DrawDescription(output, mainShape, startPoint, endPoint);
            }
            else if (_braceType == BraceStyle.Diagonal || _braceType == BraceStyle.Vertical ||
                     _braceType == BraceStyle.ScarfSpliceLeft || _braceType == BraceStyle.TopChord ||
                     _braceType == BraceStyle.BottomChord || _braceType == BraceStyle.BottomChordDiagonal ||
                     _braceType == BraceStyle.TopChordDiagonal || _braceType == BraceStyle.WebInPlane ||
                     _braceType == BraceStyle.Purlin || _braceType == BraceStyle.PurlinOutOfPlane ||
                     _braceType == BraceStyle.WebOutOfPlane || _braceType == BraceStyle.TbraceForPurlin ||
                     _isRakedBraceAdded)
            {
                bool drawRectangle = true;

                Vector2 centerPoint = this._centrePoint;

                // An ultraspan purlin is drawn as an open zig-zag outline instead of the closing
                // rectangle, and the rectangle step is then skipped.
                if ((BraceType == BraceStyle.Purlin) && (_isUltraSpan))
                {
                    //create the bracing shape
                    // create the square

                    Vector2Collection bracingSquare = new Vector2Collection(4);

                    // Setup dimensions
                    double halfWidth = this._width * 0.5;
                    double halfDepth = this._depth * 0.5;

                    // These vertices are indexed by the TopLeft, BottomLeft, BottomRight and
                    // TopRight constants, so the order of the Add calls must match them.
                    bracingSquare.Add(-halfWidth, -halfDepth);
                    bracingSquare.Add(-halfWidth, halfDepth);
                    bracingSquare.Add(halfWidth, halfDepth);
                    bracingSquare.Add(halfWidth, -halfDepth);

                    Vector2Collection bracingShape = new Vector2Collection(10);

                    bracingShape.Add(bracingSquare[BottomLeft]);
                    // The intermediate points lie at fixed percentages of the square's width (18
                    // to 82) and height (80 or 93 percent of the way between the bottom-left and
                    // top-left Y). With a width of 25, for example, 18% gives -12.5 + 4.5 = -8.
                    bracingShape.Add(new Vector2(bracingSquare[TopLeft].X + ((18.0 * (bracingSquare[TopRight].X - bracingSquare[TopLeft].X)) / 100), bracingSquare[BottomLeft].Y));
                    bracingShape.Add(new Vector2(bracingSquare[TopLeft].X + ((25.0 * (bracingSquare[TopRight].X - bracingSquare[TopLeft].X)) / 100), bracingSquare[TopLeft].Y));
                    bracingShape.Add(new Vector2(bracingSquare[TopLeft].X + ((38.0 * (bracingSquare[TopRight].X - bracingSquare[TopLeft].X)) / 100), bracingSquare[BottomLeft].Y + (93.0 * (bracingSquare[TopLeft].Y - bracingSquare[BottomLeft].Y) / 100)));
                    bracingShape.Add(new Vector2(bracingSquare[TopLeft].X + ((46.0 * (bracingSquare[TopRight].X - bracingSquare[TopLeft].X)) / 100), bracingSquare[BottomLeft].Y + (80.0 * (bracingSquare[TopLeft].Y - bracingSquare[BottomLeft].Y) / 100)));
                    bracingShape.Add(new Vector2(bracingSquare[TopLeft].X + ((54.0 * (bracingSquare[TopRight].X - bracingSquare[TopLeft].X)) / 100), bracingSquare[BottomLeft].Y + (80.0 * (bracingSquare[TopLeft].Y - bracingSquare[BottomLeft].Y) / 100)));
                    bracingShape.Add(new Vector2(bracingSquare[TopLeft].X + ((62.0 * (bracingSquare[TopRight].X - bracingSquare[TopLeft].X)) / 100), bracingSquare[BottomLeft].Y + (93.0 * (bracingSquare[TopLeft].Y - bracingSquare[BottomLeft].Y) / 100)));
                    bracingShape.Add(new Vector2(bracingSquare[TopLeft].X + ((75.0 * (bracingSquare[TopRight].X - bracingSquare[TopLeft].X)) / 100), bracingSquare[TopLeft].Y));
                    bracingShape.Add(new Vector2(bracingSquare[TopLeft].X + ((82.0 * (bracingSquare[TopRight].X - bracingSquare[TopLeft].X)) / 100), bracingSquare[BottomLeft].Y));

                    bracingShape.Add(bracingSquare[BottomRight]);

                    // move it to the centre of this brace line
                    bracingShape.Translate(_centrePoint);

                    // work out the angle, the activated brace path has the angle 0 degrees or 90 degrees from North   

                    // the angle of this member is at 0 with respect to X so we need to offset the angle (in Radians)
                    double rotationAngle = -1 * (_angle - GeometricConstants.HalfPI);

                    // rotate the brace about the point
                    Legacy.RotatePolygonAboutPoint(bracingShape, bracingShape.Count, _centrePoint, rotationAngle);

                    PenType penType = _lineStyle == PenType.Default ? PenType.Solid : _lineStyle;

                    output.SelectPen(PenList.Bracing, this._braceColour, penType, this._outlineThicknessOverride);
                    bool first = true;
                    foreach (Vector2 p in bracingShape)
                    {
                        if (first)
                        {
                            first = false;
                            output.MoveToWorldPosition(p);
                        }
                        else
                        {
                            output.DrawWorldLineTo(p);
                        }
                    }

                    drawRectangle = false;
                }

                if (drawRectangle)
                {
                    Vector2Collection bracingRectangle = new Vector2Collection(4);

                    // Setup dimensions
                    Double halfWidth  = this._width * 0.5;
                    Double halfDepth = this._depth * 0.5;

                    // Unlike the purlin square, the rectangle puts depth along X and width along Y
                    // before it is rotated by _angle. The vertex order must stay matched to the
                    // corner constants, which the diagonals and label placement use.
                    bracingRectangle.Add(-halfDepth, -halfWidth);
                    bracingRectangle.Add(-halfDepth, halfWidth);
                    bracingRectangle.Add(halfDepth, halfWidth);
                    bracingRectangle.Add(halfDepth, -halfWidth);

                    // rotate the rectangle about the point using the rotation matrix
                    Legacy.RotatePolygon(bracingRectangle, bracingRectangle.Count, this._angle);
                    // The rectangle is rotated about the origin first and translated second;
                    // swapping these two steps would rotate it about the wrong point.
                    bracingRectangle.Translate(centerPoint);

                    // Only the web bracing layer and added raked braces draw anything in this
                    // branch, so other layers draw no rectangle at all.
                    if (layerType == LayerType.WebBracing)
                    {
                        PenType penType = this._lineStyle == PenType.Default ? PenType.Solid : this._lineStyle;

                        // Ensure on the fixed scale web brace shape
                        this.AdjustForOffset(mainShape, bracingRectangle);

                        output.SelectPen(PenList.Bracing, this._braceColour, penType, this._outlineThicknessOverride);

                        var brush = new Graphics.SolidBrush(this._braceColour);
                        if (this._isFilled)
                        {
                            // The current brush is saved and restored so that the solid fill does
                            // not leak into later drawing on the same output.
                            Graphics.Brush saveBrush = output.CurrentBrush;
                            output.CurrentBrush = brush;
                            output.DrawWorldPolygon(bracingRectangle);
                            output.CurrentBrush = saveBrush;
                        }
                        else
                        {
                            output.DrawWorldPolygon(bracingRectangle);
                            // Add two lines through the closing rectangle to make obvious
                            output.MoveToWorldPosition(bracingRectangle[TopRight]);
                            output.DrawWorldLineTo(bracingRectangle[BottomLeft]);
                            output.MoveToWorldPosition(bracingRectangle[TopLeft]);
                            output.DrawWorldLineTo(bracingRectangle[BottomRight]);
                        }

                        Vector2 webNodeP1;
                        Vector2 webNodeP2;
                        if (mainShape.TryFindMemberLine(MemberLineType.Web, this._associatedMemberId, out webNodeP1, out webNodeP2))
                        {
                            double topLineDistance = Math.Abs(Legacy.GetLsegDistAbovePoint(webNodeP1, webNodeP2, bracingRectangle[TopRight]));
                            double bottomLineDistance = Math.Abs(Legacy.GetLsegDistAbovePoint(webNodeP1, webNodeP2, bracingRectangle[BottomRight]));

                            // The label goes along the rectangle edge nearer the web line: the
                            // bottom edge when the top corner is closer to the web, the top edge
                            // otherwise.
                            if (bottomLineDistance > topLineDistance)
                            {
                                this.DrawDescription(output, mainShape, bracingRectangle[BottomRight], bracingRectangle[BottomLeft]);
                            }
                            else
                            {
                                this.DrawDescription(output, mainShape, bracingRectangle[TopLeft], bracingRectangle[TopRight]);
                            }
                        }
                    }
                    else if (this._isRakedBraceAdded)
                    {
                        this.AdjustForOffset(mainShape, bracingRectangle);

                        Vector2 webNode1;
                        Vector2 webNode2;
                        LineEquation2 webLine = default(LineEquation2);

                        Vector2 chordNode1;
                        Vector2 chordNode2;
                        LineEquation2 chordLine = default(LineEquation2);

                        if (mainShape.TryFindMemberLine(MemberLineType.Web, this._associatedMemberId, out webNode1, out webNode2)
                            && mainShape.TryFindMemberLine(MemberLineType.ClosestChord, this._associatedMemberId, out chordNode1, out chordNode2)
                            && Legacy.CalcLinePointPoint(ref webLine, webNode1, webNode2, 0.0) > 0
                            && Legacy.CalcLinePointPoint(ref chordLine, chordNode1, chordNode2, 0.0) > 0)
                        {
                            double longestDistance = 0.0;
                            int longestVectorIndex = -1;

                            // Calculate which closing rectangle is farthest from the chord line
                            for (int i = 0; i < 4; i++)
                            {
                                Vector2 pointToCheck = bracingRectangle[i];
                                if (!Legacy.IsPointOnLine(pointToCheck, webLine, 1.0) && !Legacy.IsPointOnLine(pointToCheck, chordLine, 1.0))
                                {
                                    double distance = Legacy.GetDistPointPoint(webNode1, pointToCheck);
                                    if (distance > longestDistance)
                                    {
                                        longestDistance = distance;
                                        longestVectorIndex = i;
                                    }
                                }
                            }

                            if (longestVectorIndex >= 0)
                            {
                                Vector2 furthestClosingPoint = bracingRectangle[longestVectorIndex];

                                // Construct normal to chord line through far end of rectangle
                                LineEquation2 parallelLine = default(LineEquation2);
                                // The line is built parallel to the web through the far corner;
                                // the comment above calls it a normal to the chord, but the call
                                // makes it a parallel to the web.
                                Legacy.CalcLineParallelPoint(ref parallelLine, webLine, furthestClosingPoint);

                                // Work out which point on web to draw the raked brace mark to
                                Vector2 chordPoint = webNode1;

                                if (!this._rakedStartPoint.IsNearEqual(this._rakedEndPoint, 0.1))
                                {
                                    // We have the true raked points so select the one further from the far point
                                    double distToStart = furthestClosingPoint.Distance(this._rakedStartPoint);
                                    double distToEnd = furthestClosingPoint.Distance(this._rakedEndPoint);

                                    // The raked end farther from the far corner is used. With no
                                    // explicit raked points, the first web node is used instead.
                                    chordPoint = (distToStart > distToEnd) ? this._rakedStartPoint : this._rakedEndPoint;
                                }

                                // Construct normal to chord line through left or right end of web
                                LineEquation2 perpLine = default(LineEquation2);
                                Legacy.CalcLinePerpPoint(ref perpLine, webLine, chordPoint, 0.0);

                                Vector2 intersectVector = default(Vector2);
                                // The end of the raked line is where the perpendicular to the web
                                // through the chosen point meets the parallel line through the far
                                // corner.
                                Legacy.IntersectLines(ref intersectVector, parallelLine, perpLine);

                                // Work out final point on web and build ends of raked brace line
                                PenType penType = this._lineStyle == PenType.Default ? PenType.Dash : this._lineStyle;

                                output.SelectPen(PenList.Bracing, this._braceColour, penType, this._outlineThicknessOverride);
                                output.MoveToWorldPosition(furthestClosingPoint);
                                output.DrawWorldLineTo(intersectVector);

                                this.DrawDescription(output, mainShape, furthestClosingPoint, intersectVector);
                            }
                        }
                    }
                }
            }

            // The null pen is selected on every path, including when nothing was drawn, so later
            // callers do not draw with the bracing pen.
            output.SelectStockObject(StockObject.NullPen);
        }

        /// <summary>
        /// Determines whether the bracing line is ultraspan.
        /// </summary>
        /// <param name="newIsUltraSpan">if set to <c>true</c> [new is ultra span].</param>
        public void UpdateIsUltraSpan(bool newIsUltraSpan)
        {
            _isUltraSpan = newIsUltraSpan;
        }

        /// <summary>
        /// Updates the basic data for this brace line.
        /// </summary>
        /// <param name="data">The FrameData described by this brace line.</param>
        /// <param name="scaleToInternalUnits">Scale factors for converting 
        /// from FrameData units to AutoCAD(internal) units.</param>
        public void UpdateBraceInfo(IBracing data, Vector2 scaleToInternalUnits)
        {
            Source = data;

            // Frame data is scaled per axis and Y is negated, so image Y runs opposite to the
            // frame data Y.
            _centrePoint = data.StartPoint * scaleToInternalUnits;
            _centrePoint.Y *= -1;
            _angle = data.Angle;
            _associatedMemberId = data.Id;
            _braceType = data.Type;
            _width = data.Width * scaleToInternalUnits.X;
            _depth = data.Depth * scaleToInternalUnits.Y;
            _isDefaultPurlin = data.HasDefaultPurlin;
            _defaultDescription = data.Description;

            // Null ids and descriptions are normalised to empty strings so that later lookups and
            // string operations never see null.
            if (_associatedMemberId == null)
            {
                _associatedMemberId = string.Empty;
            }

            if (_defaultDescription == null)
            {
                _defaultDescription = string.Empty;
            }

            // Scarf splice right braces store a negated depth, which Draw uses directly as the end
            // point's Y.
            if (_braceType == BraceStyle.ScarfSpliceRight)
            {
                this._depth *= -1;
            }

            WorldOrigin = _centrePoint;
        }

        /// <summary>
        /// Applies a transformation (scale/rotation/translation) to 
        /// move/resize this symbol.
        /// </summary>
        /// <param name="transform">Transformation matrix.</param>
        public void Transform(Legacy.TransformationMatrix2 transform)
        {
            _centrePoint = transform.Transform(_centrePoint);

            // The angle is transformed by mapping a point 1000 units along the direction and
            // taking atan2 of the result. The transformed origin is subtracted so that any
            // translation in the transform does not change the direction.
            Vector2 p = transform.Transform(new Vector2(Math.Cos(_angle), Math.Sin(_angle)) * 1000) - transform.Transform(Vector2.Origin);
            _angle = Math.Atan2(p.Y, p.X);

            WorldOrigin = _centrePoint;
        }

        /// <summary>
        /// Updates the offset.
        /// </summary>
        /// <param name="newOffset">The new offset.</param>
        public void UpdateOffset(Vector2 newOffset)
        {
            _oversizeOffset = newOffset;
        }

        /// <summary>
        /// Updates the line style.
        /// </summary>
        /// <param name="newLineStyle">New line style.</param>
        public void UpdateLineStyle(PenType newLineStyle)
        {
            this._lineStyle = newLineStyle;
        }

        /// <summary>
        /// Updates the line thickness.
        /// </summary>
        /// <param name="newLineThickness">The new line thickness.</param>
        public void UpdateLineThickness(double newLineThickness)
        {
            this._lineThickness = newLineThickness;
        }

        /// <summary>
        /// Updates the raked section.
        /// </summary>
        /// <param name="startPoint">The start point.</param>
        /// <param name="endPoint">The end point.</param>
        public void UpdateRakedSection(Vector2 startPoint, Vector2 endPoint)
        {
            _rakedStartPoint = startPoint;
            _rakedEndPoint = endPoint;
        }

        /// <summary>
        /// Applies the style override colours.
        /// </summary>
        public void ApplyStyleOverride(DimensionStyleOverride styleOverride, ColourParser colours)
        {
            Colour c = default(Colour);
            if (styleOverride.TryGetColourProperty("LineColour", colours, ref c))
            {
                _braceColour = c;
                _drawnColour = c;
            }

            double d;
            if (styleOverride.TryGetSizeProperty("LineThickness", out d))
            {
                // The style size is scaled by 2834.645669291339 before being stored as the pen
                // thickness override; for example a size of 0.0005 becomes about 1.42. The
                // override is passed to every SelectPen call in Draw, while _lineThickness is not.
                _outlineThicknessOverride = d * 2834.645669291339;
            }
        }

        /// <summary>
        /// Calculates the description of a BraceType
        /// </summary>
        /// <param name="mainShape">The main shape.</param>
        /// <param name="layerType">Type of the layer.</param>
        private void CalculateDescription(Shape mainShape, LayerType layerType)
        {
            // The description is rebuilt on every call: a chord-type prefix comes first, then the
            // switch below appends a block or line token, or replaces the whole text for purlins
            // and T-braces.
            _description = string.Empty;

            if (_useDefaultDescription)
            {
                _description = _defaultDescription;
                return;
            }

            CutMemberType memberType = mainShape.DefineMemberType(_associatedMemberId);

            // The member's own type takes precedence over the brace style when choosing the
            // prefix; for example a web brace on a top chord member is prefixed "R".
            if (memberType == CutMemberType.TopChord)
            {
                _description = _topChordText;
            }
            else if (memberType == CutMemberType.BottomChord)
            {
                _description = _bottomChordText;
            }
            else if (_braceType == BraceStyle.ScarfSpliceRight ||
                _braceType == BraceStyle.TopChord ||
                _braceType == BraceStyle.TopChordDiagonal ||
                _braceType == BraceStyle.ScarfSpliceLeft)
            {
                _description = _topChordText;
            }
            else if (_braceType == BraceStyle.BottomChord ||
                _braceType == BraceStyle.BottomChordDiagonal ||
                _braceType == BraceStyle.Vertical ||
                _braceType == BraceStyle.Diagonal)
            {
                _description = _bottomChordText;
            }
            else
            {
                _description = _webText;
            }

            switch (_braceType)
            {
                case BraceStyle.ScarfSpliceRaked:
                    _description += _lineText;
                    break;

                case BraceStyle.HorizontalStack:
                case BraceStyle.WebInPlane:
                case BraceStyle.WebOutOfPlane:
                case BraceStyle.PurlinOutOfPlane:
                    // On the web bracing layer these styles get the block token; elsewhere they
                    // get the line token, giving "WD" with the defaults.
                    if (layerType == LayerType.WebBracing)
                    {
                        _description += _blockText;
                    }
                    else
                    {
                        // If we have brace mark alongside a tag then it must be a T-brace.
                        // Semantically T-braces and normal braces are both 'lines'
                        _description += _lineText;
                    }
                    break;

                case BraceStyle.TopChord:
                case BraceStyle.TopChordDiagonal:
                case BraceStyle.ScarfSpliceLeft:
                    _description += _blockText;
                    break;

                case BraceStyle.BottomChord:
                case BraceStyle.BottomChordDiagonal:
                case BraceStyle.Vertical:
                case BraceStyle.Diagonal:
                    _description += _blockText;
                    break;

                case BraceStyle.ScarfSpliceRight:
                    _description += _lineText;
                    break;

                case BraceStyle.Purlin:
                    _description = string.Empty;
                    break;

                case BraceStyle.Tbrace:
                    // The T-brace label shows the width in internal units rounded to a whole
                    // number, and it replaces any prefix.
                    _description = string.Format("T-Brace ({0:F0} mm)", this._width);
                    break;
            }
        }

        /// <summary>
        /// Works out if the brace is on the left side or right side, then sets the horizontal alignment to right or 
        /// left accordingly ... Works out if the brace is vertical and changes the vertical alignment to respect
        /// the web position
        /// </summary>
        /// <param name="output">The output device.</param>
        /// <param name="mainShape">The main shape.</param>
        /// <param name="startPoint">The start point.</param>
        /// <param name="endPoint">The end point.</param>
        /// <param name="alignmentPoint">The point the text is aligned to.</param>
        private void CalculateTextAlignment(
            OutputContext output,
            Shape mainShape,
            Vector2 startPoint,
            Vector2 endPoint,
            out Vector2 alignmentPoint)
        {
            // The alignment fields are reset on every call, so values from a previous draw never
            // carry over.
            _horizontalAlignment = PosHA.Center;
            _verticalAlignment = CalculateVerticalBracingTextAlign(mainShape, startPoint, endPoint);

            LineEquation2 brace = default(LineEquation2);
            if (Legacy.CalcLinePointPoint2(ref brace, startPoint, endPoint) > 0)
            {
                // Offset start and end point perpendiculr to centreline by text height
                // so that the text clearly belongs to the brace centreline
                Size size = output.CalculateTextExtent("22");
                double offset = size.Height / 4.0;

                if (_verticalAlignment == PosVA.Below)
                {
                    offset = -offset;
                }

                LineEquation2 lineAbove = default(LineEquation2);
                Legacy.CalcLineAbove(ref lineAbove, brace, offset);

                LineEquation2 lineToStart = default(LineEquation2);
                Legacy.CalcLinePerpPoint(ref lineToStart, brace, startPoint, 0.1);

                Vector2 intersectVector = default(Vector2);
                bool success = Legacy.IntersectLines(ref intersectVector, lineToStart, lineAbove);
                if (success)
                {
                    startPoint = intersectVector;
                }

                LineEquation2 lineToEnd = default(LineEquation2);
                Legacy.CalcLinePerpPoint(ref lineToEnd, brace, endPoint, 0.1);

                success = Legacy.IntersectLines(ref intersectVector, lineToEnd, lineAbove);
                if (success)
                {
                    endPoint = intersectVector;
                }
            }

            // default to putting text midway between the two 
            alignmentPoint = (startPoint + endPoint) / 2.0;
            if ((this._braceType == BraceStyle.ScarfSpliceRaked) || (this._braceType == BraceStyle.Tbrace))
            {
                // Raked and T-brace labels are placed two thirds of the way from the start point
                // to the end point, not at the midpoint.
                alignmentPoint = startPoint + (endPoint - startPoint) * (2.0 / 3.0);
                return;
            }

            if (_braceType == BraceStyle.ScarfSpliceRight)
            {
                // default to the middle of the web
                LineEquation2 webLine = default(LineEquation2);
                if (Legacy.CalcLinePointPoint2(ref webLine, startPoint, endPoint) > 0)
                {
                    // FindGap overwrites the offset start and end points, but webLine was built
                    // from the offset points before that.
                    mainShape.FindGap(_associatedMemberId, out startPoint, out endPoint);

                    Vector2 midWeb = (startPoint + endPoint) / 2.0;

                    LineEquation2 lineNormaltoWeb = default(LineEquation2);
                    Legacy.CalcLinePerpPoint(ref lineNormaltoWeb, webLine, midWeb, 0.1);
                    if (Legacy.IntersectLines(ref midWeb, webLine, lineNormaltoWeb))
                    {
                        alignmentPoint = midWeb;
                    }
                }
                return;
            }

            if ((_braceType == BraceStyle.Vertical)      ||
                (_braceType == BraceStyle.Diagonal)      ||
                (_braceType == BraceStyle.ScarfSpliceLeft)	||
                (_braceType == BraceStyle.TopChordDiagonal)      ||
                (_braceType == BraceStyle.BottomChord)   ||
                (_braceType == BraceStyle.BottomChordDiagonal)   ||
                (_braceType == BraceStyle.TopChord))
            {
                Vector2 endPointFind = startPoint;

                // Find appropriate end of the web
                int joint = mainShape.FindClosestJoint(ref endPointFind, _associatedMemberId);
                // Only a positive joint result counts as found. Otherwise the label stays at the
                // midpoint with centre alignment.
                if (joint > 0)
                {
                    double distStart = Legacy.GetDistPointPoint(endPointFind, startPoint);
                    double distEnd = Legacy.GetDistPointPoint(endPointFind, endPoint);

                    Vector2 webPt1;
                    Vector2 webPt2;

                    if (distStart > distEnd)
                    {
                        alignmentPoint = startPoint;
                        webPt1 = endPoint;
                        webPt2 = startPoint;
                    }
                    else
                    {
                        alignmentPoint = endPoint;
                        webPt1 = startPoint;
                        webPt2 = endPoint;
                    }

                    // The closeset end of the web is certain
                    // check to see if we are to rotate the text orientation
                    double webAngle = Legacy.GetLsegAngle(webPt1, webPt2);

                    if (_rotateText)
                    {
                        // When the text is rotated, web angles from 0 up to a quarter turn, or
                        // between three quarters of a turn and a full turn, align left; every
                        // other angle aligns right.
                        if ((Tolerance.IsNearZero(webAngle, 0.01) || (webAngle > 0)) && (webAngle < GeometricConstants.HalfPI))
                        {
                            _horizontalAlignment = PosHA.Left;
                        }
                        else if ((webAngle < GeometricConstants.TwoPI) && (webAngle > Math.PI * 1.5))
                        {
                            _horizontalAlignment = PosHA.Left;
                        }
                        else
                        {
                            _horizontalAlignment = PosHA.Right;
                        }
                    }
                    else
                    {
                        // we are not rotating text
                        if (Tolerance.IsNearZero(webAngle, 0.1) ||
                            Tolerance.IsNearEqual(webAngle, GeometricConstants.HalfPI, 0.1))
                        // or we are completely vertical
                        {
                            _horizontalAlignment = PosHA.Left;
                        }
                        else if ((webAngle > 0) && (webAngle < GeometricConstants.HalfPI))
                        {
                            if (_verticalAlignment == PosVA.Above)
                            {
                                _horizontalAlignment = PosHA.Right;
                            }
                            else
                            {
                                _horizontalAlignment = PosHA.Left;
                            }
                        }
                        else if (Tolerance.IsNearEqual(webAngle, Math.PI, 0.1))
                        {
                            _horizontalAlignment = PosHA.Right;
                        }
                        else if ((webAngle > 1.5607963267948965) && (webAngle < Math.PI))
                        {
                            if (_verticalAlignment == PosVA.Above)
                            {
                                _horizontalAlignment = PosHA.Left;
                            }
                            else
                            {
                                _horizontalAlignment = PosHA.Right;
                            }
                        }
                        else
                        {
                            if (_verticalAlignment == PosVA.Above)
                            {
                                _horizontalAlignment = PosHA.Right;
                            }
                            else
                            {
                                _horizontalAlignment = PosHA.Left;
                            }
                        }
                    }
                }
            }
            else if ((_braceType == BraceStyle.WebInPlane) ||
                     (_braceType == BraceStyle.WebOutOfPlane) ||
                     (_braceType == BraceStyle.PurlinOutOfPlane))
            {
                // This block applies only when the text is unrotated and the description has no
                // line token after its first character.
                if (!_rotateText && (_description.IndexOf(_lineText) < 1))
                {
                    if (Tolerance.IsNearZero(_angle, 0.1) || Tolerance.IsNearEqual(_angle, GeometricConstants.HalfPI, 0.1))
                    {
                        _horizontalAlignment = PosHA.Left;
                    }
                    // Angles near zero or vertical keep the left alignment; the chain that follows
                    // handles every other angle.
                    else if (_angle > 0 && _angle < 1.5607963267948965)
                    {
                        if (_verticalAlignment == PosVA.Above)
                        {
                            _horizontalAlignment = PosHA.Left;
                        }
                        else
                        {
                            _horizontalAlignment = PosHA.Right;
                        }
                    }
                    else if (Tolerance.IsNearEqual(_angle, Math.PI, 0.1))
                    {
                        _horizontalAlignment = PosHA.Right;
                    }
                    else if ((_angle > 1.5607963267948965) && (_angle < Math.PI))
                    {
                        if (_verticalAlignment == PosVA.Above)
                        {
                            _horizontalAlignment = PosHA.Right;
                        }
                        else
                        {
                            _horizontalAlignment = PosHA.Left;
                        }
                    }
                    else if ((_angle < 0) && (_angle > -GeometricConstants.HalfPI))
                    {
                        if (_verticalAlignment == PosVA.Above)
                        {
                            _horizontalAlignment = PosHA.Right;
                        }
                        else
                        {
                            _horizontalAlignment = PosHA.Left;
                        }
                    }
                    else
                    {
                        if (_verticalAlignment == PosVA.Below)
                        {
                            _horizontalAlignment = PosHA.Left;
                        }
                        else
                        {
                            _horizontalAlignment = PosHA.Right;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Where to draw the brace mark should be calculated and where to draw the description when text
        /// is passable.
        /// </summary>
        /// <param name="output">The output device being drawn to.</param>
        /// <param name="mainShape">The main shape.</param>
        /// <param name="startPoint">The start point.</param>
        /// <param name="endPoint">The end point.</param>
        private void DrawDescription(OutputContext output, Shape mainShape, Vector2 startPoint, Vector2 endPoint)
        {
            Vector2 alignmentPoint;
            CalculateTextAlignment(output, mainShape, startPoint, endPoint, out alignmentPoint);

            if (!string.IsNullOrEmpty(_description) && _showText)
            {
                output.SelectPen(PenList.Bracing, Colour.Black);
                Font currentFont;
                output.GetFont(out currentFont, FontList.Standard);

                // update the font size if required.
                currentFont.Height = _textSize;

                // Text is turned along the brace when rotation is on, or whenever the line token
                // appears after the first character. Angles between a quarter and three quarters
                // of a turn are flipped by a half turn so the text never reads upside down.
                if (_rotateText || _description.IndexOf(_lineText) > 0)
                {
                    double wa = Legacy.GetLsegAngle(startPoint, endPoint);
                    if ((wa > GeometricConstants.HalfPI) && (wa < GeometricConstants.ThreeHalfPI))
                    {
                        wa -= Math.PI;
                    }

                    double angDeg = Angle.RadiansToDegrees(wa);
                    currentFont.Angle = output.AlterOrientation(angDeg * -1);
                }

                // A clone of the font is assigned, so the height and angle changes are made to a
                // local font and the cloned copy is what gets drawn with.
                Font f = currentFont.Clone() as Graphics.Font;

                // The alignment values are combined bitwise, so the vertical and horizontal flags
                // must not overlap.
                output.TextAlign = _verticalAlignment | _horizontalAlignment;
                output.CurrentFont = f;

                output.DrawWorldText(alignmentPoint.X, alignmentPoint.Y, _description);

                // The system font and null pen are restored only when text was drawn; when no text
                // is drawn, the bracing pen chosen by the caller stays selected.
                output.SelectStockObject(StockObject.SystemFont);
                output.SelectStockObject(StockObject.NullPen);
            }
        }

        /// <summary>
        /// Works out whether to place brace text above or below the chord.
        /// </summary>
        /// <param name="mainShape">The main shape.</param>
        /// <param name="startPoint">The start point.</param>
        /// <param name="endPoint">The end point.</param>
        private uint CalculateVerticalBracingTextAlign(Shape mainShape, Vector2 startPoint, Vector2 endPoint)
        {
            uint verticalAlignment = PosVA.Below;

            if (_braceType == BraceStyle.ScarfSpliceRight)
            {
                verticalAlignment = PosVA.Above;
                return verticalAlignment;
            }

            Vector2 topChordStart;
            Vector2 topChordEnd;
            // Despite the variable names, the reference line is the web line of the associated
            // member. If it cannot be found, the alignment stays below.
            if (mainShape.TryFindMemberLine(MemberLineType.Web, this._associatedMemberId, out topChordStart, out topChordEnd))
            {
                // work out if we are above or below the top chord
                double lsegDistance = Legacy.GetLsegDistAbovePoint(topChordStart, topChordEnd, startPoint);

                // A line is treated as vertical when its end X values are within 1.0 of each
                // other; "above the line" has no clear meaning then, so the nearest joint is used
                // instead.
                if (Tolerance.IsNearEqual(topChordStart.X, topChordEnd.X, 1.0))
                {
                    // vertical chord line
                    Vector2 webEnd = topChordStart;

                    if ((mainShape.FindClosestJoint(ref webEnd, this._associatedMemberId) > 0) && !this._rotateText)
                    {
                        // this is the end of the top chord
                        if (webEnd.Y > endPoint.Y)
                        {
                            verticalAlignment = PosVA.Below;
                        }
                        else
                        {
                            verticalAlignment = PosVA.Above;
                        }
                    }
                    else
                    {
                        if (lsegDistance > 0)
                        {
                            verticalAlignment = PosVA.Above;
                        }
                        else
                        {
                            verticalAlignment = PosVA.Below;
                        }
                    }
                }
                else
                {
                    // NON vertical chord line
                    if (lsegDistance > 0)
                    {
                        verticalAlignment = PosVA.Below;
                    }
                    else
                    {
                        verticalAlignment = PosVA.Above;
                    }
                }
            }
            return verticalAlignment;
        }

        /// <summary>
        /// Adjusts the brace shape for the oversized offset.
        /// </summary>
        /// <param name="mainShape">The main shape.</param>
        /// <param name="pointsToAdjust">The brace shape (always has four vertices)</param>
        private void AdjustForOffset(Shape mainShape, Vector2Collection pointsToAdjust)
        {
            // Default to left web below the bottom chord
            Vector2 webDirection = new Vector2(1, 1);

            // Determine on which side of the web the brace is being drawn
            Vector2 webStart;
            Vector2 webEnd;
            if (mainShape.TryFindMemberLine(MemberLineType.Web, this._associatedMemberId, out webStart, out webEnd))
            {
                double topLineDistance = Math.Abs(Legacy.GetLsegDistAbovePoint(webStart, webEnd, pointsToAdjust[TopRight]));
                double bottomLineDistance = Math.Abs(Legacy.GetLsegDistAbovePoint(webStart, webEnd, pointsToAdjust[BottomRight]));

                // The offset direction takes the sign of each axis from the TopRight to
                // BottomRight vector, reversed when the top corner is farther from the web. Only
                // the offset magnitudes are used, so the stored sign of _oversizeOffset has no
                // effect.
                if (bottomLineDistance > topLineDistance)
                {
                    webDirection.X = (pointsToAdjust[TopRight].X < pointsToAdjust[BottomRight].X) ? 1 : -1;
                    webDirection.Y = (pointsToAdjust[TopRight].Y < pointsToAdjust[BottomRight].Y) ? 1 : -1;
                }
                else
                {
                    webDirection.X = (pointsToAdjust[TopRight].X < pointsToAdjust[BottomRight].X) ? -1 : 1;
                    webDirection.Y = (pointsToAdjust[TopRight].Y < pointsToAdjust[BottomRight].Y) ? -1 : 1;
                }
            }

            // Move all shape vertices offset amount in web direction
            Vector2 offsetVector = new Vector2(Math.Abs(this._oversizeOffset.X), Math.Abs(this._oversizeOffset.Y)) * webDirection;

            pointsToAdjust.Translate(offsetVector);
        }

        public override void Draw(OutputContext outputContext)
        {
            // Nothing is drawn until the three-argument Draw has run at least once, because that
            // call is what records the parent shape and layer type.
            if (_parentShape != null)
            {
                // Setting an override colour should only ever apply when being drawn
                // standalone but certain internal systems still like to set _drawnColour
                // when something else has been drawn.
                Colour keepColour = this._braceColour;
                // Draw with a shape overwrites _drawnColour with _braceColour at its start, so
                // swapping here makes the redraw use the colour captured at the last draw or style
                // override, and restoring keeps the stored brace colour unchanged.
                this._braceColour = this._drawnColour;
                Draw(outputContext, _parentShape, _drawLayerType);
                this._braceColour = keepColour;
            }
        }

        #region ILoggable Members

        public string LogId
        {
            // The reference number is padded to at least two digits, so -1 appears as "-01".
            get { return string.Format(CultureInfo.InvariantCulture, "{0} #{1:D2}", _braceType, _refId); }
        }

        public string ObjectType
        {
            get { return @"Brace"; }
        }

        public void DumpState(Log output)
        {
            output.WriteStringField(@"ID", _associatedMemberId);
            output.WritePositionField(@"Centre", _centrePoint);
            output.WriteAngleField(@"Angle", _angle);
            output.WriteDistanceField(@"Width", _width);
            output.WriteDistanceField(@"Depth", _depth);

            if (output.Options.IsVerbose)
            {
                output.WriteBoolField(@"Is Ultraspan", _isUltraSpan);
                output.WriteBoolField(@"Is Default Purlin", _isDefaultPurlin);
                output.WriteStringField(@"Description", _description);
                output.WriteBoolField(@"Is Filled", _isFilled);
                output.WritePaperSizeField(@"Text Size", _textSize);
                output.WriteBoolField(@"Show Text", _showText);
                output.WriteBoolField(@"Rotate Text", _rotateText);
                output.WriteStringField(@"Top Chord Text", _topChordText);
                output.WriteStringField(@"Bottom Chord Text", _bottomChordText);
                output.WriteStringField(@"Web Text", _webText);
                output.WriteStringField(@"Block Text", _blockText);
                output.WriteStringField(@"Line Text", _lineText);
                output.WriteBoolField(@"Is Added Raked Brace", _isRakedBraceAdded);
                output.WriteVectorField(@"Oversize Offset", _oversizeOffset);
                output.WriteFlagsField(@"Vertical Alignment", _verticalAlignment);
                output.WriteFlagsField(@"Horizontal Alignment", _horizontalAlignment);
                output.WriteBoolField(@"Use Default Description", _useDefaultDescription);
                output.WriteStringField(@"Default Description", _defaultDescription);
                output.WritePositionField(@"Raked Start", _rakedStartPoint);
                output.WritePositionField(@"Raked End", _rakedEndPoint);
                output.WriteEnumField(@"Line Style", _lineStyle);
                output.WritePaperSizeField(@"Line Thickness", _lineThickness);
                output.WriteColourField(@"Colour", _braceColour);
            }
        }

        #endregion
    }
}
