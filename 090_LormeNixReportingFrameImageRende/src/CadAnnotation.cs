/*
 * Models a CAD text annotation: a rectangular text box, rotatable about its insertion point, with
 * margins, a chosen set of border sides and leader lines that end in markers, which is measured
 * against and drawn into an OutputContext and can be moved interactively. InitialiseData converts
 * incoming sizes to internal units, decides validity and builds the first border. AddLeaderEnd
 * appends each marker's outline to the polygon used for extremities, using the border as it stands
 * at that call. RecalculatePosition measures the text with the output context to build the font
 * and place the text, and for auto-fit it resizes the border. It must run before Draw, which needs
 * the font and text point it sets.
 */
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.FrameImageHelper.Logging;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using LormeNix.Reporting.Utilities.MathHelper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

namespace LormeNix.Reporting.FrameImageRenderer
{
    /// <summary>
    /// Corners live in _borderPoints at fixed indices, and the first four entries of _polygonPoints
    /// mirror them; any marker outlines follow those four entries.
    /// </summary>
    class CadAnnotation : Editable, ILoggable
    {
        /// <summary>
        /// Changing the id also sets the interactive id to its invariant-culture text, so 7 becomes
        /// "7"; setting the same value again does nothing.
        /// </summary>
        public int RefId
        {
            get
            {
                return _refId;
            }

            set
            {
                if (_refId != value)
                {
                    _refId = value;
                    InteractiveId = _refId.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Set by InitialiseData; an auto-fit annotation is always valid because its box is resized
        /// to the text.
        /// </summary>
        public bool IsValid => _isValid;

        /// <summary>
        /// Default annotations can be moved and deleted, but their text cannot be edited.
        /// </summary>
        public CadAnnotation() : this(MovementConstraint.Movable, true, canEditText: false)
        {
        }

        protected CadAnnotation(MovementConstraint movementConstraints, bool canDelete, bool canEditText) : base(ArtefactType.CadAnnotation, movementConstraints, canDelete, canEditText)
        {
            // -1 marks an annotation whose reference id has not been assigned yet.
            _refId = -1;
            _style = new CadStyle();
            _textColour = Colour.Black;

            // Both collections start from the four-origin-point template because
            // UpdateBorderPoints writes corners by index 0 to 3 and needs those slots to exist.
            _borderPoints = new Vector2Collection(_emptyBorder);
            _polygonPoints = new Vector2Collection(_emptyBorder);
        }

        /// <summary>
        /// The insertion point is scaled per component, but every length, including height, margins
        /// and text height, is scaled by the X factor only; with scaleToInternal (2,2), a length of
        /// 10 becomes 20.
        /// </summary>
        internal void InitialiseData(Vector2 insertionPoint, double length, double height, double angle, bool autoFit, bool wrapText, CadTextAlignment alignment, CadTextJustification justification,
                                                double leftMargin, double rightMargin, double topMargin, double bottomMargin, bool leftBorder, bool rightBorder, bool topBorder, bool bottomBorder, string text,
                                                double textHeight, string fontName, bool isBold, bool isItalic, bool isUnderline, bool isStrikeout, Vector2 scaleToInternal, CadStyle style)
        {
            _insertionPoint = insertionPoint * scaleToInternal;
            _xSize = length * scaleToInternal.X;
            _ySize = height * scaleToInternal.X;
            _angle = angle;
            _autoFit = autoFit;
            _wrapText = wrapText;
            _alignment = alignment;
            _justification = justification;
            _leftMargin = leftMargin * scaleToInternal.X;
            _rightMargin = rightMargin * scaleToInternal.X;
            _topMargin = topMargin * scaleToInternal.X;
            _bottomMargin = bottomMargin * scaleToInternal.X;
            _leftBorder = leftBorder;
            _rightBorder = rightBorder;
            _topBorder = topBorder;
            _bottomBorder = bottomBorder;
            _text = text;
            _textHeight = textHeight * scaleToInternal.X;
            _fontName = fontName;
            _isBold = isBold;
            _isItalic = isItalic;
            _isUnderline = isUnderline;
            _isStrikeout = isStrikeout;
            _style = style;

            if (_wrapText)
            {
                // Wrapping width is the box width inside the margins: xSize 100 with margins 5 and
                // 5 gives 90. A value of zero elsewhere means no width limit.
                _maximumTextWidth = _xSize - (_leftMargin + _rightMargin);
                _outputMaximumTextWidth = _maximumTextWidth;
            }
            else
            {
                _maximumTextWidth = 0.0;
                _outputMaximumTextWidth = 0.0;
            }

            if (_autoFit)
            {
                _isValid = true;
            }
            else
            {
                // A fixed-size box is valid only if, inside its margins, it is more than one text
                // height wide and tall; xSize 20 with margins 5 and 5 and text height 12 gives 20
                // > 22, which is false.
                _isValid = (_xSize > _leftMargin + _rightMargin + _textHeight) && (_ySize > _topMargin + _bottomMargin + _textHeight);
            }

            // Maps the CAD alignment and justification to the output's text anchors once, so each
            // draw can reuse them.
            InitialiseAlignmentAndJustification();

            // The starting border spans xSize by ySize from the insertion point and is rotated
            // about that point when an angle is set.
            UpdateBorderPoints(_insertionPoint.X, _insertionPoint.Y, _insertionPoint.X + _xSize, _insertionPoint.Y + _ySize);
        }

        internal void InitialiseTextColour(string textColour, ColourParser colourParser)
        {
            Colour colour;
            // An empty or unparseable colour string leaves the current colour, black from
            // construction, unchanged.
            if (!string.IsNullOrEmpty(textColour) && colourParser.TryParseColour(textColour, out colour))
            {
                _textColour = colour;
            }
        }

        internal void AddLeaderEnd(Vector2 markerPoint, CadLineMarkerStyle markerStyle, double markerSize, Vector2 scaleToInternal)
        {
            // The leader list is created on first use, so an annotation without leaders keeps it
            // null.
            if (_leaderEnds == null)
            {
                _leaderEnds = new List<CadLineEnd>();
            }

            // Convert from percent of text height to model space, or if size < 0 then size = -size * ScaleToInternal
            if (markerSize > 0.0)
            {
                // A positive size is a percentage of text height: text height 4 with size 50 gives
                // 2. A negative size of -3 with scale 2 gives 6. A zero size gives one text
                // height.
                markerSize = _textHeight * markerSize / 100.0;
            }
            else if (markerSize < 0.0)
            {
                markerSize = -markerSize * scaleToInternal.X;
            }
            else
            {
                markerSize = _textHeight;
            }

            // Each end receives its position in the list, so ends are numbered 0, 1, 2 in the
            // order added.
            CadLineEnd newEnd = new CadLineEnd(markerPoint * scaleToInternal, markerStyle, markerSize, _leaderEnds.Count);

            {
                // The marker outline is based on the border corner nearest the marker at this
                // moment and is appended after the four corners, so FindExtremity and DumpState
                // bounds include the markers.
                Vector2 lineStartPoint = FindLeaderLineStartPoint(_borderPoints, newEnd);
                Vector2Collection markerPolygon = newEnd.CalculateBoundingPolygon(lineStartPoint);
                _polygonPoints.AddRange(markerPolygon);
            }

            _leaderEnds.Add(newEnd);
        }

        /// <summary>
        /// Saves the caller's font, measures with this annotation's font, and restores the caller's
        /// font at the end, so the output context is left as it was found.
        /// </summary>
        internal void RecalculatePosition(OutputContext output)
        {
            // We now have an exception to the rule that output context should be consistent i.e.
            // a measuring context should look like the context it is measuring.  We're going to have
            // to track the wrapping based on whether or not the length is set or auto fit
            Font prevFont = output.CurrentFont;

            InitialiseFont(output);

            output.CurrentFont = _font;
            if (_maximumTextWidth > 0.0)
            {
                // The width limit is set only around the measurement, so the measured extent
                // reflects wrapping and no limit leaks into later output.
                output.SetWorldMaxTextWidth(_maximumTextWidth);
            }

            Size rawTextSize = output.CalculateTextExtent(_text);

            output.ClearWorldMaxTextWidth();


            // Converts the measured extent from output units back to world units so it can be
            // combined with margins and sizes.
            rawTextSize.Scale(1.0 / output.EffectiveWorldUnitsScale);

            // This is the top-left of the text area inside the margins, before any rotation.
            Vector2 topLeftPoint = new Vector2(_insertionPoint.X + _leftMargin,
                                               _insertionPoint.Y + _topMargin);

            if (_wrapText)
            {
                double top;
                double bottom;
                double right;

                if (_autoFit)
                {
                    // In wrapped auto-fit mode, the height comes from the measured text. With
                    // Middle alignment, ySize 40, margins 5 and 5, text height 10 and insertion Y
                    // 0, the text Y is 5 + 15 = 20, the top is 20 - (5 + 5) = 10, and the bottom
                    // is 20 + (5 + 5) = 30.
                    switch (_alignment)
                    {
                        case CadTextAlignment.Top:
                        default:
                            _textInsertionPoint = topLeftPoint;
                            top = _textInsertionPoint.Y - _topMargin;
                            bottom = _textInsertionPoint.Y + (rawTextSize.Height + _bottomMargin);
                            break;
                        case CadTextAlignment.Middle:
                        case CadTextAlignment.MirroredFromMiddle:
                            _textInsertionPoint = new Vector2(topLeftPoint.X, topLeftPoint.Y + ((_ySize - (_topMargin + _bottomMargin)) / 2.0));
                            double annotationRadius = rawTextSize.Height / 2.0;
                            top = _textInsertionPoint.Y - (annotationRadius + _topMargin);
                            bottom = _textInsertionPoint.Y + (annotationRadius + _bottomMargin);
                            break;
                        case CadTextAlignment.Bottom:
                            _textInsertionPoint = new Vector2(topLeftPoint.X, topLeftPoint.Y + (_ySize - (_topMargin + _bottomMargin)));
                            top = _textInsertionPoint.Y - (rawTextSize.Height + _topMargin);
                            bottom = _textInsertionPoint.Y + _bottomMargin;
                            break;
                    }

                    // MirroredFromLeft keeps the full box width. Other justifications shrink the
                    // width to the measured text, and DrawText then wraps at that narrower width.
                    if (_justification == CadTextJustification.MirroredFromLeft)
                    {
                        right = _xSize;
                    }
                    else
                    {
                        _outputMaximumTextWidth = rawTextSize.Width;
                        right = _leftMargin + _outputMaximumTextWidth + _rightMargin;
                    }

                    // right is an offset from the insertion X, while top and bottom are already
                    // absolute Y values.
                    UpdateBorderPoints(_insertionPoint.X, top, _insertionPoint.X + right, bottom);
                }
                else
                {
                    // A fixed-size wrapped box keeps the border from InitialiseData; only the text
                    // anchor is placed within the inner height.
                    double boundingHeight = _ySize - (_topMargin + _bottomMargin);

                    switch (_alignment)
                    {
                        case CadTextAlignment.Top:
                            _textInsertionPoint = topLeftPoint;
                            break;
                        case CadTextAlignment.Middle:
                        case CadTextAlignment.MirroredFromMiddle:
                            _textInsertionPoint = new Vector2(topLeftPoint.X, topLeftPoint.Y + (boundingHeight / 2.0));
                            break;
                        case CadTextAlignment.Bottom:
                            _textInsertionPoint = new Vector2(topLeftPoint.X, topLeftPoint.Y + boundingHeight);
                            break;
                    }
                }
            }
            else
            {
                double actualTextWidth;
                double boundingHeight;

                if (_autoFit)
                {
                    actualTextWidth = rawTextSize.Width;
                    boundingHeight = rawTextSize.Height;
                    // Without wrapping, auto-fit grows the box from the insertion point to the
                    // single-line text extent plus margins.
                    UpdateBorderPoints(_insertionPoint.X, _insertionPoint.Y, _insertionPoint.X + (_leftMargin + rawTextSize.Width + _rightMargin), _insertionPoint.Y + (_topMargin + rawTextSize.Height + _bottomMargin));
                }
                else
                {
                    actualTextWidth = _xSize - (_leftMargin + _rightMargin);
                    boundingHeight = _ySize - (_topMargin + _bottomMargin);
                }

                switch (_alignment)
                {
                    case CadTextAlignment.Top:
                        _textInsertionPoint = topLeftPoint;
                        break;
                    case CadTextAlignment.Middle:
                    case CadTextAlignment.MirroredFromMiddle:
                        _textInsertionPoint = new Vector2(topLeftPoint.X, topLeftPoint.Y + (boundingHeight / 2.0));
                        break;
                    case CadTextAlignment.Bottom:
                        _textInsertionPoint = new Vector2(topLeftPoint.X, topLeftPoint.Y + boundingHeight);
                        break;
                }

                if (!_wrapText)
                {
                    // The anchor moves across the text width to match the Center or Right
                    // anchoring chosen in InitialiseAlignmentAndJustification; Right with a width
                    // of 90 moves it 90 to the right. Left and MirroredFromLeft keep the left
                    // edge.
                    if (_justification == CadTextJustification.Middle)
                    {
                        _textInsertionPoint.X += (actualTextWidth / 2.0);
                    }
                    else if (_justification == CadTextJustification.Right)
                    {
                        _textInsertionPoint.X += actualTextWidth;
                    }
                }
            }

            if (_angle != 0.0)
            {
                // Rotates the text anchor about the insertion point by -angle, the same direction
                // used for the border. At 90 degrees, cos is 0 and sin is -1, so an offset of
                // (10,0) becomes (0,-10).
                double angleInRadians = Angle.DegreesToRadians(-_angle);
                double angleCos = Math.Cos(angleInRadians);
                double angleSin = Math.Sin(angleInRadians);
                double x = _insertionPoint.X + (angleCos * (_textInsertionPoint.X - _insertionPoint.X) - angleSin * (_textInsertionPoint.Y - _insertionPoint.Y));
                double y = _insertionPoint.Y + (angleSin * (_textInsertionPoint.X - _insertionPoint.X) + angleCos * (_textInsertionPoint.Y - _insertionPoint.Y));
                _textInsertionPoint = new Vector2(x, y);
            }

            // Restores the caller's font after the measurement.
            output.CurrentFont = prevFont;
        }

        public override void Draw(OutputContext output)
        {
            // Base drawing runs even for deleted annotations; only this class's own drawing is
            // skipped.
            base.Draw(output);

            if (IsDeleted)
            {
                return;
            }

            _style.ConfigureOutput(output);

            Vector2 textInsertionPoint;
            Vector2Collection borderPoints;
            // During a drag, a new corner collection and text point are offset by the delta for
            // this draw; the stored corners are not translated.
            if (InteractivePositionDelta != Vector2.Origin)
            {
                borderPoints = new Vector2Collection(_borderPoints);
                borderPoints.Translate(InteractivePositionDelta);
                textInsertionPoint = _textInsertionPoint + InteractivePositionDelta;
            }
            else
            {
                borderPoints = _borderPoints;
                textInsertionPoint = _textInsertionPoint;
            }

            DrawBorder(output, borderPoints);

            DrawText(output, textInsertionPoint);

            // Each leader connects to the border corner nearest its marker in the dragged
            // position, so leaders follow the box while it is moved.
            if ((_leaderEnds?.Count ?? 0) > 0)
            {
                foreach (CadLineEnd end in _leaderEnds)
                {
                    DrawLeaderLine(output, borderPoints, end);
                }
            }

            // Resets pen, brush and text anchors to neutral values so the next item drawn does not
            // inherit this annotation's settings.
            output.SelectStockObject(StockObject.NullPen);
            output.SelectStockObject(StockObject.NullBrush);
            output.VerticalTextAlignment = VerticalTextAlignment.Baseline;
            output.HorizontalTextAlignment = HorizontalTextAlignment.Default;
        }

        public Vector2 FindExtremity(ExtremityType extremityType)
        {
            // Works over the corners plus any marker outlines, so leader markers count toward the
            // annotation's extent.
            return CadStyle.FindExtremity(extremityType, _polygonPoints);
        }

        public void ApplyStyleOverride(DimensionStyleOverride styleOverride, ColourParser colours)
        {
            _style.ApplyStyleOverride(styleOverride, colours);
        }

        private void InitialiseAlignmentAndJustification()
        {
            // An alignment outside these four cases leaves the previous vertical anchor unchanged.
            switch (_alignment)
            {
                case CadTextAlignment.Top:
                    _verticalTextAlignment = VerticalTextAlignment.Ascent;
                    break;
                case CadTextAlignment.Middle:
                    _verticalTextAlignment = VerticalTextAlignment.Midline;
                    break;
                case CadTextAlignment.MirroredFromMiddle:
                    _verticalTextAlignment = VerticalTextAlignment.MirroredMidline;
                    break;
                case CadTextAlignment.Bottom:
                    _verticalTextAlignment = VerticalTextAlignment.Descent;
                    break;
            }

            switch (_justification)
            {
                case CadTextJustification.Left:
                    _horizontalTextAlignment = HorizontalTextAlignment.Left;
                    break;
                case CadTextJustification.Middle:
                    _horizontalTextAlignment = HorizontalTextAlignment.Center;
                    break;
                case CadTextJustification.Right:
                    _horizontalTextAlignment = HorizontalTextAlignment.Right;
                    break;
                case CadTextJustification.MirroredFromLeft:
                    _horizontalTextAlignment = HorizontalTextAlignment.MirroredRight;
                    break;
                // Unknown justifications likewise keep the previous horizontal anchor.
                default:
                    break;
            }
        }

        /// <summary>
        /// Takes unrotated edge coordinates. The corners are written as top-left, top-right,
        /// bottom-right, bottom-left, so side drawing can address them by index after rotation.
        /// </summary>
        private void UpdateBorderPoints(double left, double top, double right, double bottom)
        {
            _borderPoints[topLeftPointIndex] = new Vector2(left, top);
            _borderPoints[topRightPointIndex] = new Vector2(right, top);
            _borderPoints[bottomRightPointIndex] = new Vector2(right, bottom);
            _borderPoints[bottomLeftPointIndex] = new Vector2(left, bottom);

            if (_angle != 0.0)
            {
                double angleInRadians = Angle.DegreesToRadians(-_angle);

                var rotatedPolygon = new Polygon(_borderPoints);
                // Rotates by -angle about the insertion point with a 0.0001 tolerance. The rotated
                // points are translated by the insertion point before being copied back.
                rotatedPolygon.Rotate(angleInRadians, _insertionPoint, 0.0001);
                rotatedPolygon.Points.Translate(_insertionPoint);

                for (int i = 0; i < _borderPoints.Count; ++i)
                {
                    _borderPoints[i] = rotatedPolygon.Points[i];
                }
            }

            // Refreshes only the first four polygon entries; marker outlines appended after them
            // keep their earlier values.
            for (int i = 0; i < _borderPoints.Count; ++i)
            {
                _polygonPoints[i] = new Vector2(_borderPoints[i].X, _borderPoints[i].Y);
            }

            // Keeps the world bounds in step with the current corners.
            UpdateWorldBounds(_borderPoints, true);
        }

        private void InitialiseFont(OutputContext output)
        {
            Font annotationFont;
            output.GetFont(out annotationFont, FontList.Standard);
            annotationFont.Name = _fontName;
            // The font angle is negated in the same way as the geometry, so the text runs parallel
            // to the rotated box.
            annotationFont.Angle = -_angle;
            annotationFont.Weight = _isBold ? 900.0 : 400.0;
            annotationFont.IsItalic = _isItalic;
            annotationFont.IsUnderlined = _isUnderline;
            annotationFont.IsStrikeThrough = _isStrikeout;
            // Text height is converted from world units to points. When text metrics give a scale
            // factor, the height is divided by it so the rendered glyphs match the requested world
            // height.
            annotationFont.Height = output.ConvertWorldUnitsToPoints(_textHeight);
            double scaleFactor;
            if (OutputContext.TryGetTextMetrics(annotationFont, out scaleFactor))
            {
                annotationFont.Height /= scaleFactor;
            }

            // The configured font is stored as _font, which RecalculatePosition and DrawText use.
            _font = annotationFont.Clone() as Font;
        }

        private void DrawBorder(OutputContext output, Vector2Collection borderPoints)
        {
            // With all four sides enabled, the polygon is drawn with the style's pen and brush in
            // a single call.
            if (_leftBorder && _rightBorder && _topBorder && _bottomBorder)
            {
                output.DrawWorldPolygon(borderPoints);
            }
            else
            {
                Pen borderPen = output.CurrentPen;
                // For partial borders, the box is first drawn with a null pen so only the brush
                // shows, then the chosen sides are stroked with the restored pen.
                output.SelectStockObject(StockObject.NullPen);
                output.DrawWorldPolygon(borderPoints);
                output.CurrentPen = borderPen;
                if (_topBorder)
                {
                    output.MoveToWorldPosition(borderPoints[topLeftPointIndex]);
                    output.DrawWorldLineTo(borderPoints[topRightPointIndex]);
                }

                if (_leftBorder)
                {
                    output.MoveToWorldPosition(borderPoints[topLeftPointIndex]);
                    output.DrawWorldLineTo(borderPoints[bottomLeftPointIndex]);
                }

                if (_rightBorder)
                {
                    output.MoveToWorldPosition(borderPoints[topRightPointIndex]);
                    output.DrawWorldLineTo(borderPoints[bottomRightPointIndex]);
                }

                if (_bottomBorder)
                {
                    output.MoveToWorldPosition(borderPoints[bottomLeftPointIndex]);
                    output.DrawWorldLineTo(borderPoints[bottomRightPointIndex]);
                }
            }
        }

        private void DrawText(OutputContext output, Vector2 textInsertionPoint)
        {
            output.CurrentFont = _font;
            output.VerticalTextAlignment = _verticalTextAlignment;
            output.HorizontalTextAlignment = _horizontalTextAlignment;

            // The limit is applied only in wrap mode, but it uses the output width, which auto-fit
            // may have narrowed to the measured text.
            if (_maximumTextWidth > 0.0)
            {
                output.SetWorldMaxTextWidth(_outputMaximumTextWidth);
            }

            output.TextColour = _textColour;
            output.DrawWorldText(textInsertionPoint.X, textInsertionPoint.Y, _text);
            // Clears the width limit so later text on the same context is not wrapped.
            output.ClearWorldMaxTextWidth();
        }

        /// <summary>
        /// Calls to this method are compiled only when DEBUG_DRAWING is defined. It outlines the
        /// unrotated measured text area in red and marks the text anchor with a circle of radius
        /// 10.
        /// </summary>
        [Conditional("DEBUG_DRAWING")]
        private void DrawTextDebugData(OutputContext output, Vector2 textInsertionPoint)
        {
            if (_maximumTextWidth > 0.0)
            {
                output.SetWorldMaxTextWidth(_maximumTextWidth);
            }

            Size rawTextSize = output.CalculateTextExtent(_text);
            rawTextSize.Scale(1.0 / output.EffectiveWorldUnitsScale);

            output.ClearWorldMaxTextWidth();

            Pen prevPen = output.CurrentPen;
            output.CurrentPen = new Pen(0.25, new Colour("Red"));

            Vector2 topLeftPoint = new Vector2(_insertionPoint.X + _leftMargin,
                                        _insertionPoint.Y + _topMargin);
            Vector2 bottomRightPoint = new Vector2(topLeftPoint.X + rawTextSize.Width,
                                                   topLeftPoint.Y + rawTextSize.Height);

            output.DrawWorldCircle(textInsertionPoint, 10.0);
            output.DrawWorldRectangle(topLeftPoint.X, topLeftPoint.Y, bottomRightPoint.X, bottomRightPoint.Y);

            output.CurrentPen = prevPen;
        }

        private void DrawLeaderLine(OutputContext output, Vector2Collection borderPoints, CadLineEnd leaderEnd)
        {
            // Draws the marker before the line, then runs the line from the marker point to the
            // nearest border corner.
            Vector2 lineStartPoint = FindLeaderLineStartPoint(borderPoints, leaderEnd);

            leaderEnd.DrawMarker(output, lineStartPoint, _style);

            output.MoveToWorldPosition(leaderEnd.MarkerPoint.X, leaderEnd.MarkerPoint.Y);
            output.DrawWorldLineTo(lineStartPoint.X, lineStartPoint.Y);
        }

        /// <summary>
        /// Picks the corner closest to the marker. With an empty collection, the default vector is
        /// returned.
        /// </summary>
        private static Vector2 FindLeaderLineStartPoint(Vector2Collection borderPoints, CadLineEnd leaderEnd)
        {
            double shortestDistance = double.MaxValue;
            Vector2 lineStartPoint = new Vector2();
            for (int i = 0; i < borderPoints.Count; ++i)
            {
                double distance = Legacy.GetDistPointPoint2(borderPoints[i], leaderEnd.MarkerPoint);

                // When two distances are within 0.1 of each other, the tie is broken by position,
                // and shortestDistance is left unchanged. With corners (0,0) and (100,0) and the
                // marker at (50,-10), X=0 is chosen.
                if (Tolerance.IsNearEqual(distance, shortestDistance, 0.1))
                {
                    // When the X values match within 0.1, the corner with the smaller Y is kept.
                    if (Tolerance.IsNearEqual(lineStartPoint.X, borderPoints[i].X, 0.1))
                    {
                        // The horizontal positions are the same - we'll choose the one with the lesser vertical component
                        if (lineStartPoint.Y > borderPoints[i].Y)
                        {
                            lineStartPoint = borderPoints[i];
                        }
                    }
                    else
                    {
                        // Otherwise we'll choose the one with the lesser horizontal component
                        if (lineStartPoint.X > borderPoints[i].X)
                        {
                            lineStartPoint = borderPoints[i];
                        }
                    }
                }
                else if (distance < shortestDistance)
                {
                    lineStartPoint = borderPoints[i];
                    shortestDistance = distance;
                }
            }

            return lineStartPoint;
        }


        #region ILoggable

        /// <summary>
        /// Content (ID) for logging.
        /// </summary>
        public string LogId
        {
            // D2 pads to at least two digits, so id 7 logs as "#07" and the unassigned -1 logs as
            // "#-01".
            get { return string.Format(CultureInfo.InvariantCulture, "#{0:D2}", _refId); }
        }

        /// <summary>
        /// Content (type) for logging.
        /// </summary>
        public string ObjectType
        {
            get { return "CadAnnotation"; }
        }

        /// <summary>
        /// Write state of object to log file.
        /// </summary>
        public void DumpState(Log output)
        {
            // The bounds come from the polygon's extremities, so they include leader markers as
            // well as the box.
            Rectangle bounds = new Rectangle(new Vector2(FindExtremity(ExtremityType.Leftmost).X, FindExtremity(ExtremityType.Topmost).Y), new Vector2(FindExtremity(ExtremityType.Rightmost).X, FindExtremity(ExtremityType.Bottommost).Y));
            output.WriteRectangleField("Bounds", bounds);

            output.WriteVectorField("Origin", _insertionPoint);
            output.WriteDistanceField("Size X", _xSize);
            output.WriteDistanceField("Size Y", _ySize);
            output.WriteRealField("Angle", _angle);
            output.WriteBoolField("Auto Fit", _autoFit);
            output.WriteBoolField("Wrap Text", _wrapText);
            output.WriteEnumField("Alignment", _alignment);
            output.WriteEnumField("Justification", _justification);
            output.WriteDistanceField("Left Margin", _leftMargin);
            output.WriteDistanceField("Right Margin", _rightMargin);
            output.WriteDistanceField("Top Margin", _topMargin);
            output.WriteDistanceField("Bottom Margin", _bottomMargin);
            output.WriteBoolField("Left Border", _leftBorder);
            output.WriteBoolField("Right Border", _rightBorder);
            output.WriteBoolField("Top Border", _topBorder);
            output.WriteBoolField("Bottom Border", _bottomBorder);
            output.WriteStringField("Text", _text);
            output.WriteDistanceField("Text Height", _textHeight);
            output.WriteColourField("Text Colour", _textColour);
            output.WriteStringField("Font", _fontName);
            output.WriteBoolField("Is Bold", _isBold);
            output.WriteBoolField("Is Italic", _isItalic);
            output.WriteBoolField("Is Underline", _isUnderline);
            output.WriteBoolField("Is Strikeout", _isStrikeout);

            output.LogState(_style);
            output.LogState("Leader Lines", _leaderEnds);
        }

        #endregion


        private int _refId;

        private Vector2 _insertionPoint;
        private CadStyle _style;
        private double _xSize;
        private double _ySize;
        private double _angle;
        private bool _autoFit;
        private bool _wrapText;
        private CadTextAlignment _alignment;
        private CadTextJustification _justification;
        private double _leftMargin;
        private double _rightMargin;
        private double _topMargin;
        private double _bottomMargin;
        private bool _leftBorder;
        private bool _rightBorder;
        private bool _topBorder;
        private bool _bottomBorder;
        private string _text;
        private double _textHeight;
        private Colour _textColour;
        private string _fontName;
        private bool _isBold;
        private bool _isItalic;
        private bool _isUnderline;
        private bool _isStrikeout;

        private List<CadLineEnd> _leaderEnds;

        /// <summary>
        /// Four corners in index order: top-left, top-right, bottom-right, bottom-left, rotated
        /// when an angle is set.
        /// </summary>
        private readonly Vector2Collection _borderPoints;
        /// <summary>
        /// Starts with the four corners, followed by the outline of each leader marker in the order
        /// added.
        /// </summary>
        private readonly Vector2Collection _polygonPoints;

        private const int topLeftPointIndex = 0;
        private const int topRightPointIndex = 1;
        private const int bottomRightPointIndex = 2;
        private const int bottomLeftPointIndex = 3;

        /// <summary>
        /// Template of four origin points used to size the border and polygon collections in each
        /// new instance.
        /// </summary>
        static Vector2Collection _emptyBorder;
        static CadAnnotation()
        {
            _emptyBorder = new Vector2Collection(4);
            _emptyBorder.Add(Vector2.Origin);
            _emptyBorder.Add(Vector2.Origin);
            _emptyBorder.Add(Vector2.Origin);
            _emptyBorder.Add(Vector2.Origin);
        }

        /// <summary>
        /// Set by RecalculatePosition; DrawText relies on it being set.
        /// </summary>
        Font _font;
        Vector2 _textInsertionPoint;
        /// <summary>
        /// Zero means no wrapping. The output width equals it at initialisation, and wrapped
        /// auto-fit can narrow it to the measured text width.
        /// </summary>
        double _maximumTextWidth;
        double _outputMaximumTextWidth;
        VerticalTextAlignment _verticalTextAlignment;
        HorizontalTextAlignment _horizontalTextAlignment;
        bool _isValid;
    }
}
