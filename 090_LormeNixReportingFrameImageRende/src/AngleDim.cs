using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using LormeNix.Reporting.Utilities.MathHelper;
using System;
using System.Diagnostics;
using System.Globalization;

namespace LormeNix.Reporting.FrameImageRenderer
{
    using MathHelper = LormeNix.Reporting.Utilities.MathHelper;
    /// <summary>
    /// Database version of an angle dimension.  Internal database system object.
    /// </summary>
    internal class AngleDim : Editable, ICloneable, ILoggable
    {
        #region Fields

        private int                      _refId;                    // Referential Id.
        private DimensionOptions         _source;                   // Source dimension information.
        private FrameOutputContext       _outputContext;            // Bound context.

        private TextStyle                _textStyle;                // Text style.

        private Vector2                  _anglePosition;            // Position
        private Vector2                  _originalAnglePosition;    // Worldtext Pos. (unaj.)
        private Vector2Collection        _mainPolygon;              // Erasing polygon
                                         
        private double                   _angle;                    // Angle
        private double                   _lineAngle;                // Angle of containing line

        private Font                     _font;                     // Dimension font
        private Font                     _logicalFont;              // Font as customer defined in wml file
        private Rectangle                _boundingRectangle;        // Bound size and location of text.

        private Colour                   _textColour;             // Text colour
        private Colour                   _lineColour;              // Dimension line colour

        private LineEquation2            _line;                     // Line

        private string                   _memberId;                 // Raw member ID.  e.g PU-101

        private const double _boxPaddingInLogicalUnits = 0.5;

        private const uint _textAlignBottomLeft = 8u;
        private const uint _textAlignBottomRight = 10u;

        /// <summary>
        /// True if the font name is an override of the logical font name.
        /// </summary>
        bool _isFontNameOverridden;

        private bool                    _showAngleLines;
        private bool                    _showAngleAccurately;
        private bool                    _highPrecisionPitchOutput;

        private bool                    _isTextColourOverridden;
        private bool                    _isLineColourOverridden;
        private double?                 _lineThicknessOverride;

        private bool                    _isOpaque;

        #endregion

        #region Properties

        /// <summary>
        /// Referential ID.
        /// </summary>
        public int RefId
        {
            get
            {
                return _refId;
            }

            set
            {
                _refId = value;
            }
        }

        /// <summary>
        /// Vertices of the polygon that covers the underlying geometry.
        /// </summary>
        public Vector2Collection MainPolygon
        {
            get
            {
                return _mainPolygon;
            }
        }

        /// <summary>
        /// Position.
        /// </summary>
        /// <remarks>
        /// Use this property to set and retrieve the position of the dimension.
        /// This position refers to the left hand vertex of the angle text.
        /// </remarks>
        public Vector2 AnglePosition
        {
            get
            {
                return _anglePosition;
            }

            set
            {
                _anglePosition = value;
            }
        }

        /// <summary>
        /// Original calculated position.
        /// </summary>
        /// <remarks>
        /// This property should only be set via the constructor and never after.  This
        /// is the position we calculated during the execution of the constructor.  As <c>Position</c> gets edited
        /// we will be using this value to compute the offset world point that the user edited.
        /// </remarks>
        public Vector2 OriginalAnglePosition
        {
            get
            {
                return _originalAnglePosition;
            }

            set
            {
                _originalAnglePosition = value;

                // We need to align the positions as search methods rely on the position value over the original position value.
                AnglePosition = _originalAnglePosition;
            }
        }

        /// <summary>
        /// Dimension angle.
        /// </summary>
        /// <remarks>
        /// The accessors on this property do no validation and it's intended that this
        /// only be accessed by trusted users.
        /// </remarks>
        public double DimensionAngle
        {
            get { return _angle; }

            set
            {
                _angle = value;
            }
        }

        /// <summary>
        /// Angle of the member that contains this dimension.
        /// </summary>
        public double LineAngle
        {
            get
            {
                return _lineAngle;
            }

            set
            {
                _lineAngle = value;
            }
        }

        /// <summary>
        /// Text of the member that this dimension coveres (if any).
        /// </summary>
        public string MemberId
        {
            get
            {
                return _memberId;
            }

            set
            {
                // The interactive id is rebuilt only when the value actually changes.
                if (_memberId != value)
                {
                    _memberId = value;

                    // NOTE: whenever we update the member id, we need to update the interactive
                    // id so other areas of the system can quickly find the dimension.
                    if (string.IsNullOrWhiteSpace(_memberId))
                    {
                        InteractiveId = _source.Id.ToString();
                    }
                    else
                    {
                        // For example, a source id of 7 with member "pu-101" gives "7-PU-101". A
                        // null, empty or blank member falls back to "7" alone.
                        InteractiveId = string.Format(CultureInfo.InvariantCulture, "{0}-{1}", _source.Id, _memberId.ToUpperInvariant());
                    }
                }
            }
        }

        /// <summary>
        /// Font.
        /// </summary>
        /// <remarks>
        /// Applies to the logical text representing the angle.  Units are Logical.
        /// </remarks>
        public Font LogicalFont
        {
            get
            {
                return _logicalFont;
            }
            set
            {
                // The font is stored as a clone, so later changes to the caller's font object do
                // not affect this dimension.
                _logicalFont = value.Clone() as Font;
            }
        }

        /// <summary>
        /// Line we seek maximum and minimum offsets from (for alignment testing).
        /// </summary>
        public LineEquation2 Line
        {
            get
            {
                return _line;
            }
            set { _line = value; }
        }

        /// <summary>
        /// Indicates if dimension should have lines showing its angle.
        /// </summary>
        public bool ShowAngleLines
        {
            get
            {
                return _showAngleLines;
            }

            set
            {
                _showAngleLines = value;
            }
        }

        /// <summary>
        /// Indicates if dimension should display text accurately showing its angle or its pitch.
        /// </summary>
        public bool ShowAngleAccurately
        {
            get
            {
                return _showAngleAccurately;
            }
            set
            {
                _showAngleAccurately = value;
            }
        }

        /// <summary>
        /// Indicates if dimension should display text showing its angle or its pitch with high precision.
        /// </summary>
        public bool HighPrecisionPitchOutput
        {
            get
            {
                return _highPrecisionPitchOutput;
            }
            set
            {
                _highPrecisionPitchOutput = value;
            }
        }

        /// <summary>
        /// When true the text will be drawn with a white background.
        /// </summary>
        public bool IsOpaque
        {
            get
            {
                return _isOpaque;
            }
            set
            {
                _isOpaque = value;
            }
        }

        #endregion
    
        #region Constructors

        /// <summary>
        /// Basic Constructor.
        /// </summary>
        public AngleDim(FrameOutputContext outputContext, DimensionOptions dimensionInfo)
            : base(
            ArtefactType.AngleDimension,
            MovementConstraint.Movable,
            true,
            false)
        {
            // The interactive id starts as the source id alone. Setting MemberId later extends it.
            Source = dimensionInfo.Id;

            // A RefId of -1 marks an object with no referential id. Copies keep that mark.
            _refId = -1;
            
            _source                     = dimensionInfo;
            this.InteractiveId           = _source.Id.ToString();

            _outputContext              = outputContext;

            _textStyle                  = TextStyle.Base;

            _anglePosition              = new Vector2();
            _originalAnglePosition      = new Vector2();
            _angle                      = 0;
            _lineAngle                  = 0;
            _logicalFont                = new Font("Times New Roman", 8.0);
            _textColour                 = Colour.Black;
            _lineColour                 = Colour.Black;
            _boundingRectangle          = new Rectangle();
            _line                       = new LineEquation2();
            _mainPolygon                = new Vector2Collection();

            _isFontNameOverridden       = false;
            _isTextColourOverridden = false;
            _isLineColourOverridden = false;
            // Both the angle lines and accurate angle display are on by default. This means the
            // sloped guide line mode is used unless turned off.
            _showAngleLines = true;
            _showAngleAccurately = true;
            _highPrecisionPitchOutput = false;
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="dimension">Dimension to copy.</param>
        AngleDim(AngleDim dimension)
            : base(dimension)
        {
            _source                     = dimension._source;

            if (dimension._refId < 0)
            {
                RefId = -1;
            }
            else
            {
                // Copies get a derived id that differs from the original's. For example, RefId 3
                // gives 301, and a copy of that copy gives 30101.
                RefId = (dimension._refId * 100) + 1;
            }

            _outputContext              = dimension._outputContext;
            _textStyle                  = dimension._textStyle;
            _anglePosition              = dimension.AnglePosition;
            _originalAnglePosition      = dimension.OriginalAnglePosition;
            _angle                      = dimension.DimensionAngle;
            _lineAngle                  = dimension.LineAngle;
            // The logical font is cloned so that a font name change on the copy does not alter the
            // original.
            _logicalFont                = dimension.LogicalFont.Clone() as Font;
            _textColour                 = dimension._textColour;
            _lineColour                 = dimension._lineColour;
            _boundingRectangle          = dimension._boundingRectangle;
            _line                       = dimension.Line;
            _memberId                   = dimension.MemberId;
            // A new collection is built from the original's vertices, so that recalculating one
            // label does not clear the other's polygon.
            _mainPolygon                = new Vector2Collection(dimension._mainPolygon);

            _isFontNameOverridden       = dimension._isFontNameOverridden;
            _isTextColourOverridden = dimension._isTextColourOverridden;
            _isLineColourOverridden = dimension._isLineColourOverridden;
            _lineThicknessOverride      = dimension._lineThicknessOverride;
            _isOpaque                   = dimension._isOpaque;
            _showAngleLines = dimension.ShowAngleLines;
            _showAngleAccurately = dimension.ShowAngleAccurately;
            _highPrecisionPitchOutput = dimension.HighPrecisionPitchOutput;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Updates the logical font name. a name of <see langword="null"/> uses the default font name.
        /// </summary>
        /// <param name="fontName">Font name.</param>
        public void UpdateFontName(string fontName)
        {
            // Once the name is overridden, both measuring and drawing take the name from the
            // logical font instead of from the standard font.
            _isFontNameOverridden = true;
            _logicalFont.Name = fontName;
        }

        /// <summary>
        /// Updates the text colour.
        /// </summary>
        /// <param name="textColour">Text colour</param>
        public void UpdateTextColour(Colour textColour)
        {
            _isTextColourOverridden = true;
            _textColour = textColour;
        }

        /// <summary>
        /// Updates the dimension colour.
        /// </summary>
        /// <param name="lineColour">Line Colour</param>
        public void UpdateLineColour(Colour lineColour)
        {
            _isLineColourOverridden = true;
            _lineColour = lineColour;
        }

        /// <summary>
        /// Updates the dimension thickness in logical mm.
        /// </summary>
        /// <param name="lineThicknessOverride">Line Thickness</param>
        /// <remarks>
        /// A value of <c>null</c> will clear the custom line thickness.
        /// </remarks>
        public void UpdateLineThicknessOverride(double? lineThicknessOverride)
        {
            // Passing null removes the custom thickness. The pen then uses its default again
            // unless a line colour has been overridden.
            _lineThicknessOverride = lineThicknessOverride;
        }

        /// <summary>
        /// Given a line this will find the on the side of the line supplied.
        /// </summary>
        /// <param name="extremityType">Type of extremity</param>
        /// <returns>Point representing the extremity.</returns>
        public Vector2 FindExtremity(ExtremityType extremityType)
        {
            bool set = false;
            Vector2 extremity = new Vector2();

            // With no polygon yet, meaning RecalculateAngle has not run or the polygon was
            // cleared, a zero vector is returned instead of an extremity.
            if (_mainPolygon.Count == 0)
            {
                return extremity;
            }

            Vector2 testPoint;
            Vector2 textPoint = this.AnglePosition;

            // Every vertex is examined. RecalculateAngle always adds the start
            // point first, then the point offset by the text height, then the point offset by both
            // height and width. Those three already reach both the X and the Y limits of the
            // rectangle, but against a sloped line the fourth vertex can be the furthest.
            for (int i = 0; i < _mainPolygon.Count; i++)
            {
                testPoint = _mainPolygon[i];

                switch (extremityType)
                {
                // For the offset cases only X of the result is used, and it holds a signed
                // distance rather than a coordinate; Y stays 0. Vertices lying on the wrong side
                // of the text point are skipped. If every vertex is skipped, the result is (0, 0).
                case ExtremityType.OffsetAbove:
                    double d1 = MathHelper.Legacy.GetLineDistAbovePoint(_line, textPoint);
                    double d2 = MathHelper.Legacy.GetLineDistAbovePoint(_line, testPoint);

                    d1 -= d2;
                    if (!(d1 > 0))
                    {
                        continue;
                    }

                    if (set == false)
                    {
                        set = true;
                        extremity.X = d1;
                    }
                    else
                    {
                        if (d1 > extremity.X)
                        {
                            extremity.X = d1;
                        }
                    }

                    break;

                case ExtremityType.OffsetBelow:
                    double d3 = MathHelper.Legacy.GetLineDistAbovePoint(_line, textPoint);
                    double d4 = MathHelper.Legacy.GetLineDistAbovePoint(_line, testPoint);

                    d3 -= d4;
                    if (!(d3 < 0))
                    {
                        continue;
                    }

                    if (set == false)
                    {
                        set = true;
                        extremity.X = d3;
                    }
                    else
                    {
                        if (d3 < extremity.X)
                        {
                            extremity.X = d3;
                        }
                    }

                    break;

                case ExtremityType.Leftmost:
                    if (set == false)
                    {
                        set = true;
                        extremity = testPoint;
                    }
                    else
                    {
                        if (testPoint.X < extremity.X)
                        {
                            extremity = testPoint;
                        }
                    }

                    break;

                case ExtremityType.Rightmost:
                    if (set == false)
                    {
                        set = true;
                        extremity = testPoint;
                    }
                    else
                    {
                        if (testPoint.X > extremity.X)
                        {
                            extremity = testPoint;
                        }
                    }

                    break;

                case ExtremityType.Topmost:
                    if (set == false)
                    {
                        set = true;
                        extremity = testPoint;
                    }
                    else
                    {
                        // Topmost takes the smallest Y and the default branch, Bottommost, takes
                        // the largest, so Y is treated as growing downward here.
                        if (testPoint.Y < extremity.Y)
                        {
                            extremity = testPoint;
                        }
                    }

                    break;

                default:
                    if (set == false)
                    {
                        set = true;
                        extremity = testPoint;
                    }
                    else
                    {
                        if (testPoint.Y > extremity.Y)
                        {
                            extremity = testPoint;
                        }
                    }

                    break;
                }
            }

            return extremity;
        }

        public void RecalculateAngle(OutputContext output)
        {
            Vector2 newPoint = new Vector2();

            // Standard font.
            // Save old font
            Font oldFont;

            output.GetFont(out oldFont, FontList.Standard);

            if (_isFontNameOverridden)
            {
                oldFont.Name = _logicalFont.Name;
            }

            oldFont.Height = _logicalFont.Height;
            oldFont.Weight = _logicalFont.Weight;

            oldFont.IsUnderlined = _logicalFont.IsUnderlined;
            oldFont.IsItalic = _logicalFont.IsItalic;
            oldFont.IsStrikeThrough = _logicalFont.IsStrikeThrough;

            _font = oldFont.Clone() as Font;

            // Change DC to use our font
            Font tempFont = output.CurrentFont;
            output.CurrentFont = _font;

            // Calculate angle text
            string angleText = CalculateAngleText(Math.Abs(_angle));

            // Calculate angle text extent
            Size angleTextSize = output.CalculateTextExtent(angleText);

            Size space = output.CalculateTextExtent(" ");

            // Convert to world base units
            angleTextSize.Scale(1 / output.EffectiveWorldUnitsScale);
            space.Scale(1 / output.EffectiveWorldUnitsScale);

            // If no angle, then we don't need to offset text (outside of a single space)
            // because the angle text will be right aligned.
            double offsetFactorFromBaseUnitDistance = 0.0;
            // With no angle lines there is nothing to clear, so the trailing space is dropped as
            // well and the polygon is exactly the text width.
            if (_showAngleLines == false)
            {
                offsetFactorFromBaseUnitDistance = 0.0;
                space.Width = 0.0;
            }
            else if (_showAngleAccurately == false)
            {
                offsetFactorFromBaseUnitDistance = 0.0;

                // In legacy mode, we always place the dimension angle text on the same line
                // as its box.  So we want to make an alteration the x-offset because we want
                // it to be free of Text Out's default offset.
                // 20% is arbitrary but is what appears to be most pleasing.
                angleTextSize.Height = angleTextSize.Height * 1.2;
            }
            else if (_angle != 0)
            {
                // When the angle we automatically create clearance and alter 
                // the position of the angle text.
                double distance = output.CalculateTextExtent("00").Width;
                offsetFactorFromBaseUnitDistance = output.ConvertLogicalUnitsToEffectiveWorldUnits(distance);
            }

            // Clear the polygon since we're reaaranging it.
            _mainPolygon.Clear();

            // The label is a rectangle whose first vertex is always the current AnglePosition. The
            // vertical outside orientation grows it upward by the text height, and the others grow
            // it downward. Within each orientation the sign of the angle picks the side it extends
            // along X. The width is the line clearance, plus the text width, plus one space; for
            // example 4 + 20 + 2 gives 26 world units.
            if (_source.Orientation == DimensionOrientation.VerticalOutsideOfContext)
            {
                if (_angle < 0)
                {
                    // This becomes our start position.
                    _mainPolygon.Add(_anglePosition);
                    _mainPolygon.Add(new Vector2(_anglePosition.X, _anglePosition.Y + angleTextSize.Height));

                    newPoint = _anglePosition;
                    newPoint.X -= offsetFactorFromBaseUnitDistance;
                    newPoint.X -= angleTextSize.Width;
                    newPoint.X -= space.Width;

                    _mainPolygon.Add(new Vector2(newPoint.X, newPoint.Y + angleTextSize.Height));
                    _mainPolygon.Add(newPoint);
                }
                else
                {
                    // This becomes our start position.
                    _mainPolygon.Add(_anglePosition);
                    _mainPolygon.Add(new Vector2(_anglePosition.X, _anglePosition.Y + angleTextSize.Height));

                    newPoint = _anglePosition;
                    newPoint.X += offsetFactorFromBaseUnitDistance;
                    newPoint.X += angleTextSize.Width;
                    newPoint.X += space.Width;

                    _mainPolygon.Add(new Vector2(newPoint.X, newPoint.Y + angleTextSize.Height));
                    _mainPolygon.Add(newPoint);
                }
            }
            else
            {
                if (_angle < 0)
                {
                    // This becomes our start position.
                    _mainPolygon.Add(_anglePosition);
                    _mainPolygon.Add(new Vector2(_anglePosition.X, _anglePosition.Y - angleTextSize.Height));

                    newPoint = _anglePosition;
                    newPoint.X += offsetFactorFromBaseUnitDistance;
                    newPoint.X += angleTextSize.Width;
                    newPoint.X += space.Width;

                    _mainPolygon.Add(new Vector2(newPoint.X, newPoint.Y - angleTextSize.Height));
                    _mainPolygon.Add(newPoint);
                }
                else
                {
                    // This becomes our start position.
                    _mainPolygon.Add(_anglePosition);
                    _mainPolygon.Add(new Vector2(_anglePosition.X, _anglePosition.Y - angleTextSize.Height));

                    newPoint = _anglePosition;
                    newPoint.X -= offsetFactorFromBaseUnitDistance;
                    newPoint.X -= angleTextSize.Width;
                    newPoint.X -= space.Width;

                    _mainPolygon.Add(new Vector2(newPoint.X, newPoint.Y - angleTextSize.Height));
                    _mainPolygon.Add(newPoint);
                }
            }

            // Once we have set the point, we need to call world update.
            this.UpdateWorldBounds(_mainPolygon, true);

            // The caller's font is put back and the temporary font is released, so measuring
            // leaves the output context as it was found.
            output.CurrentFont = tempFont;
            _font = null;
        }

        public override void Draw(OutputContext output)
        {
            base.Draw(output);

            if (this.IsDeleted)
            {
                return;
            }

            // Change DC to use our pen
            output.SelectPen(PenList.Dimension, _textColour);

            // The interactive delta is added so the label is drawn where the user has dragged it,
            // without changing AnglePosition itself.
            Vector2 newPoint = _anglePosition + InteractivePositionDelta;

            // This branch reads polygon vertices 1 and 2. RecalculateAngle must therefore have run
            // first, or the indexing has nothing to read. It moves the text anchor across the full
            // width and height of the label.
            if (_source.Orientation == DimensionOrientation.VerticalOutsideOfContext)
            {
                // Note that based on the above operations the base point will be defined as top left.
                newPoint.X += _mainPolygon[2].X - _mainPolygon[0].X;
                newPoint.Y += _mainPolygon[1].Y - _mainPolygon[0].Y;
            }

            // Standard font.
            // Save old font
            Font oldFont;

            output.GetFont(out oldFont, FontList.Standard);

            if (_isFontNameOverridden)
            {
                oldFont.Name = _logicalFont.Name;
            }

            oldFont.Height = _logicalFont.Height;
            oldFont.Weight = _logicalFont.Weight;

            oldFont.IsUnderlined = _logicalFont.IsUnderlined;
            oldFont.IsItalic = _logicalFont.IsItalic;
            oldFont.IsStrikeThrough = _logicalFont.IsStrikeThrough;

            // Our font requires unique colour settings.
            _font = oldFont.Clone() as Font;

            // Setup test.
            output.TextColour = _textColour;

            // Change DC to use our font
            output.CurrentFont = _font;

            // Calculate angle text
            string angleText = CalculateAngleText(Math.Abs(_angle));

            // Calculate angle text extent
            Size angleTextSize = output.CalculateTextExtent(angleText);

            Size space = output.CalculateTextExtent(" ");

            // Calculate Angle not allowed on Horizontal member.
            double offsetFactorInWorld = 0.0;
            double distance = 0.0;

            // Offset will be a minimum of two '0's as we need some space between the angle line and the angle dim itself.
            if (_angle != 0)
            {
                // It's safe to do this conversion now as we wan't the offset prescribed at this base size.
                double radians = MathHelper.Angle.DegreesToRadians(_angle);

                distance = output.CalculateTextExtent("00").Width;
                offsetFactorInWorld = Math.Abs(distance / Math.Cos(radians) * Math.Sin(radians));
            }

            // Save the current position so we can add lines after our angle and space is output.
            Vector2 currentPosition = new Vector2(0.0, 0.0);
            Vector2 movePositionRelative;
            Vector2 linePositionRelative;

            // There are two drawing modes. Accurate mode draws a sloped guide line and a
            // horizontal run of one clearance width. The other mode draws a 1.2 text-height box
            // edge. In both modes currentPosition ends up as the text offset that is relative to
            // newPoint.
            if (_showAngleAccurately && _showAngleLines)
            {
                // The dimension pen was already selected with the text colour. A separate line pen
                // is selected only when a line colour or thickness has been set explicitly.
                if ((_isLineColourOverridden) || (_lineThicknessOverride.HasValue))
                {
                    output.SelectPen(PenList.Dimension, _lineColour, _lineThicknessOverride);
                }

                if (_angle < 0)
                {
                    // Imperial output draws a vertical rise over the clearance width. Metric
                    // output draws the actual slope, using the computed rise.
                    if (_outputContext.IsOutputUnitsImperial)
                    {
                        currentPosition = new Vector2(distance, angleTextSize.Height);
                        movePositionRelative = new Vector2(0.0, -angleTextSize.Height);
                    }
                    else
                    {
                        currentPosition = new Vector2(0.0, angleTextSize.Height);
                        movePositionRelative = new Vector2(distance, -1.0 * offsetFactorInWorld);
                    }

                    output.DrawWorldLineFromPoint(newPoint, currentPosition, movePositionRelative);

                    currentPosition = new Vector2(0.0, angleTextSize.Height);
                    linePositionRelative = new Vector2(distance, 0.0);
                    output.DrawWorldLineFromPoint(newPoint, currentPosition, linePositionRelative);

                    // The text starts after the clearance and one space, so it does not touch the
                    // guide lines.
                    currentPosition = new Vector2(distance + space.Width, 0.0);
                }
                else
                {
                    if (_outputContext.IsOutputUnitsImperial)
                    {
                        currentPosition = new Vector2(-1.0 * distance, angleTextSize.Height);
                        movePositionRelative = new Vector2(0.0, -angleTextSize.Height);
                    }
                    else
                    {
                        currentPosition = new Vector2(0.0, angleTextSize.Height);
                        movePositionRelative = new Vector2(-1.0 * distance, -1.0 * offsetFactorInWorld);
                    }

                    output.DrawWorldLineFromPoint(newPoint, currentPosition, movePositionRelative);

                    currentPosition = new Vector2(0.0, angleTextSize.Height);
                    linePositionRelative = new Vector2(-1.0 * distance, 0.0);
                    output.DrawWorldLineFromPoint(newPoint, currentPosition, linePositionRelative);

                    currentPosition = new Vector2(-1.0 * distance - space.Width, 0.0);
                }
            }
            else
            {
                if (_showAngleLines)
                {
                    output.SelectPen(PenList.Dimension, _lineColour, _lineThicknessOverride);

                    if (_angle < 0)
                    {
                        currentPosition = new Vector2(0.0, angleTextSize.Height * 1.2);
                        movePositionRelative = new Vector2(angleTextSize.Width + space.Width, 0.0);
                        output.DrawWorldLineFromPoint(newPoint, currentPosition, movePositionRelative);

                        currentPosition = new Vector2(angleTextSize.Width + space.Width, angleTextSize.Height * 1.2);
                        movePositionRelative = new Vector2(0.0, -1.2 * angleTextSize.Height);
                        output.DrawWorldLineFromPoint(newPoint, currentPosition, movePositionRelative);

                        currentPosition = new Vector2(0.0, 0.0);
                    }
                    else
                    {
                        currentPosition = new Vector2(0.0, angleTextSize.Height * 1.2);
                        movePositionRelative = new Vector2(-1.0 * (angleTextSize.Width + space.Width), 0.0);
                        output.DrawWorldLineFromPoint(newPoint, currentPosition, movePositionRelative);

                        currentPosition = new Vector2(-1.0 * (angleTextSize.Width + space.Width), angleTextSize.Height * 1.2);
                        movePositionRelative = new Vector2(0.0, -1.2 * angleTextSize.Height);
                        output.DrawWorldLineFromPoint(newPoint, currentPosition, movePositionRelative);

                        currentPosition = new Vector2(0.0, 0.0);
                    }
                }
            }

            // Actually output angle
            if (_angle < 0)
            {
                output.TextAlign = _textAlignBottomLeft;
            }
            else
            {
                output.TextAlign = _textAlignBottomRight;
            }

            output.IsOpaque = _isOpaque;
            output.DrawWorldText(newPoint.X, newPoint.Y, currentPosition, angleText);

            // Draw a box around the text.
            if (_source != null)
            {
                if ((_source.Points != null) &&
                    (_source.Points.Length > 0) &&
                    (_source.Points[0].ShowBox))
                {
                    Size boxSize = output.CalculateTextExtent(angleText);
                    boxSize.Width = output.ConvertLogicalUnitsToEffectiveWorldUnits(boxSize.Width);
                    boxSize.Height = output.ConvertLogicalUnitsToEffectiveWorldUnits(boxSize.Height);

                    // Right-aligned text lies to the left of the anchor, so the box is moved back
                    // by its own width to enclose it.
                    if (output.TextAlign == _textAlignBottomRight)
                    {
                        newPoint.X -= boxSize.Width;
                    }

                    // Half a logical unit of padding goes on each side. The left edge moves out by
                    // one padding and the width grows by two.
                    double paddingInEffectiveUnits = output.ConvertLogicalUnitsToEffectiveWorldUnits(_boxPaddingInLogicalUnits);
                    newPoint.X -= paddingInEffectiveUnits;
                    boxSize.Width += 2 * paddingInEffectiveUnits;

                    Vector2Collection box = new Vector2Collection(((int)5));
                    box.Add(new Vector2(newPoint.X, newPoint.Y));
                    box.Add(new Vector2(newPoint.X + boxSize.Width, newPoint.Y));
                    box.Add(new Vector2(newPoint.X + boxSize.Width, newPoint.Y - boxSize.Height));
                    box.Add(new Vector2(newPoint.X, newPoint.Y - boxSize.Height));
                    box.Add(new Vector2(newPoint.X, newPoint.Y));

                    // Go ahead and translate back to the 'core'.
                    Vector2 translatePosition = new Vector2(
                        output.ConvertLogicalUnitsToEffectiveWorldUnits(currentPosition.X),
                        output.ConvertLogicalUnitsToEffectiveWorldUnits(currentPosition.Y));

                    box.Translate(translatePosition);

                    output.SelectPen(PenList.Main, _source.Points[0].BoxColour);
                    output.DrawWorldPolygon(box);
                }
            }

            // Change DC back to it's origional font
            output.SelectStockObject(StockObject.SystemFont);
            _font = null;
            output.IsOpaque = false;
            output.SelectStockObject(StockObject.NullPen);

            return;
        }

        /// <summary>
        /// Calculate bounding polygon <see cref="Editable.CalculateBoundingPolygon"/> for more information.
        /// </summary>
        /// <returns><see cref="Vector2Collection"/> that represents the bounding polygon.</returns>
        public Vector2Collection CalculateBoundingPolygon()
        {
            // The four extremities make an axis-aligned rectangle around the label. It is closed
            // by repeating the first corner as the fifth point.
            double top = FindExtremity(ExtremityType.Topmost).Y;
            double bottom = FindExtremity(ExtremityType.Bottommost).Y;
            double left = FindExtremity(ExtremityType.Leftmost).X;
            double right = FindExtremity(ExtremityType.Rightmost).X;

            // The world bounds are set to this rectangle as a side effect of computing it.
            this.UpdateWorldBounds(new Rectangle(new Vector2(left, top), new Vector2(right, bottom)), true);

            Vector2Collection returnPoints = new Vector2Collection(((int)5));
            returnPoints.Add(new Vector2(left, top));
            returnPoints.Add(new Vector2(right, top));
            returnPoints.Add(new Vector2(right, bottom));
            returnPoints.Add(new Vector2(left, bottom));
            returnPoints.Add(new Vector2(left, top));

            return returnPoints;
        }

        /// <summary>
        /// Callers pass the absolute angle, so the sign of _angle only decides which side the text
        /// and lines go on, never what the text reads. The value is converted to the context's
        /// native angle units before it is formatted.
        /// </summary>
        private string CalculateAngleText(double angleInDegrees)
        {
            double nativeUnitAngle = Units.DegreesToNativeUnits(_outputContext, angleInDegrees);

            // Note that these are backwards, but it's a bug that has been around so long
            // and some customers depend on it.  With high precision output is mean high accuracy.
            string formatCode = _highPrecisionPitchOutput ? "p=-2" : string.Empty;

            return _outputContext.FormatMeasurementValue(nativeUnitAngle, MeasurementType.AngleDegrees, false, false, formatCode);
        }

        /// <summary>
        /// This method is compiled only into debug builds. It shows the polygon and the current
        /// position in magenta, and the original position in blue.
        /// </summary>
        [Conditional("DEBUG")]
        private void DisplayDebugOutput(OutputContext output)
        {
            // Save off old pen.
            Pen oldPen = output.CurrentPen;
            Brush oldBrush = output.CurrentBrush;

            output.SelectStockObject(StockObject.NullBrush);

            // Change DC to use our pen
            output.SelectPen(PenList.Dimension, new Colour("Magenta"));
            output.DrawWorldPolygon(_mainPolygon);

            output.DrawWorldCircle(_anglePosition, 5.0);

            output.SelectPen(PenList.Dimension, new Colour("Blue"));
            output.DrawWorldCircle(_originalAnglePosition, 5.0);

            // The previous pen and brush are restored so that this debug overlay does not change
            // any later drawing.
            output.CurrentPen = oldPen;
            output.CurrentBrush = oldBrush;
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Clones this class.
        /// </summary>
        /// <returns>New instance of this class</returns>
        public object Clone()
        {
            return new AngleDim(this);
        }

        #endregion

        #region ILoggable Members

        /// <summary>
        /// Textual identifier of this editable derived object.
        /// </summary>
        public string LogId
        {
            get
            {
                // Two digits at minimum, so RefId 5 is written as "#05" and 301 as "#301".
                return string.Format(CultureInfo.InvariantCulture, "#{0:D2}", _refId);
            }
        }

        /// <summary>
        /// Type of this object (or the derving class).
        /// </summary>
        public string ObjectType
        {
            get
            {
                return "Angle Dimension";
            }
        }

        /// <summary>
        /// Dumps the current state.
        /// </summary>
        /// <param name="output">Log.</param>
        public void DumpState(Log output)
        {
            bool IsVerbose = output.Options.IsVerbose;

            output.WriteAngleField("Angle", _angle);

            if (IsVerbose)
            {
                output.WriteAngleField("Line Angle", _lineAngle);
            }

            output.WriteVerticies("Main Polygon", _mainPolygon);
            output.WritePositionField("Position", _anglePosition);

            if (IsVerbose)
            {
                output.WritePositionField("Original Position", _originalAnglePosition);
            }

            output.WriteStringField("Member ID", _memberId);

            if (IsVerbose)
            {
                // The working font is set only while measuring or drawing is in progress and is
                // null afterwards, so this line usually writes a null font.
                output.WriteFontField("Font", _font);
                output.WriteFontField("Logical Font", _logicalFont);
                output.WriteBoolField("Is Font Name Overridden", _isFontNameOverridden);
                output.WriteEnumField("Text Style", _textStyle);
                output.WriteBoolField("Show Angle Lines", _showAngleLines);
                output.WriteBoolField("Show Accurate Angle", _showAngleAccurately);
                output.WriteBoolField("High Precision Pitch Output", _highPrecisionPitchOutput);
                output.WriteColourField("Text Colour", _textColour);
                output.WriteColourField("Line Colour", _lineColour);
                output.WriteLineEquation("Line", _line);
                output.WriteRectangleField("Bounding Rectangle", _boundingRectangle);
            }
        }

        #endregion
    }
}
