using System;
using System.Collections.Generic;
using System.Globalization;

using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using LormeNix.Reporting.Utilities.MathHelper;
using FrameData = LormeNix.Reporting.FrameImageHelper.FrameData;

namespace LormeNix.Reporting.FrameImageRenderer
{
    /// <summary>
    /// Represents an Annotation in the master Model
    /// </summary>
    internal class Annotation : Editable, ILoggable
    {
        /// <summary>
        /// The default font size in points.
        /// </summary>
        protected const double DefaultTextSize = 12.0;

        /// <summary>
        /// The default font family name.
        /// </summary>
        protected const string DefaultFontFamily = "Times New Roman";

        /// <summary>
        /// The kind of annotation it is
        /// </summary>
        protected FrameData.AnnotationType _annotationtype;

        #region Fields
        #region Identification

        private int _refId;

        #endregion

        #region Text

        /// <summary>
        /// The text rendering font, recalculated when text changes.
        /// </summary>
        private Font _font;

        /// <summary>
        /// A font object harvested from the data model to use as a
        /// template.
        /// </summary>
        private Font _referenceFont;

        /// <summary>
        /// The text data of this instance
        /// </summary>
        private AnnotationTextData _textData;

        /// <summary>
        /// The original (unmodified) text data of this instance
        /// </summary>
        private AnnotationTextData _originalTextData;

        /// <summary>
        /// The gap between lines in a multiline 
        /// piece of text as a percentage of the text size.
        /// </summary>
        private double _textGap;

        /// <summary>
        /// The local text alignment flags.
        /// </summary>
        private uint _textAlignmentFlags;

        #endregion

        #region Bounds

        /// <summary>
        /// World left
        /// </summary>
        private double _left;

        /// <summary>
        /// World right.
        /// </summary>
        private double _right;

        /// <summary>
        /// World top.
        /// </summary>
        private double _top;

        /// <summary>
        /// World bottom.
        /// </summary>
        private double _bottom;

        /// <summary>
        /// Centre in world units.
        /// </summary>
        private double _centrePoint;

        #endregion

        #region Dimension

        /// <summary>
        /// The dimension line's gap from the seat-line.
        /// </summary>
        private Vector2 _dimensionOffset;

        #endregion

        #region Wall material

        /// <summary>
        /// What type of cladding the annotated wall will have.
        /// </summary>
        private FrameData.WallMaterialType _wallMaterial;

        #endregion

        #region Script annotation

        /// <summary>
        /// The base folder for image annotations
        /// </summary>
        private string _imageBaseFolder;

        #endregion

        #region Tank annotation
        /// <summary>
        /// Used for shift right
        /// </summary>
        private bool _showTankExtra;

        #endregion

        /// <summary>
        /// Whether the box to be filled opaque behind the text
        /// </summary>
        private bool _isOpaque;

        /// <summary>
        /// Whether the box containing the text should be drawn
        /// </summary>
        private bool _showBox;

        /// <summary>
        /// Colour of the box around the text
        /// </summary>
        private Colour _boxColor;

        #endregion Fields

        #region Properties
        #region Identity


        /// <summary>
        /// Gets or sets the id of the model object that this annotation represents (if any).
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
                    // The interactive id is built from the ref id, so it must be refreshed
                    // whenever the ref id changes.
                    RecalculateId();
                }
            }
        }

        /// <summary>
        /// Gets the type of the annotation.
        /// </summary>
        /// <value>The type.</value>
        public FrameData.AnnotationType Type
        {
            get { return _annotationtype; }
        }

        #endregion

        /// <summary>
        /// Gets the text of the annotation.
        /// </summary>
        /// <value>The type.</value>
        public string Text
        {
            get { return _textData.Text; }
        }

        /// <summary>
        /// Get or set the base folder for image annotations.
        /// </summary>
        public string ImageBaseFolder
        {
            get
            {
                return _imageBaseFolder;
            }
            set
            {
                _imageBaseFolder = value;
            }
        }
        /// <summary>
        /// Used for shift right
        /// </summary>
        public bool ShowTankExtra
        {
            get { return _showTankExtra; }
            set { _showTankExtra = value; }
        }
        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Annotation"/> class.
        /// </summary>
        public Annotation()
            : this(MovementConstraint.Movable, true, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Annotation"/> class.
        /// </summary>
        /// <param name="movementConstraints">The movement constraints.</param>
        /// <param name="canDelete">if set to <c>true</c> [can delete].</param>
        /// <param name="canEditText">if set to <c>true</c> [can edit text].</param>
        protected Annotation(MovementConstraint movementConstraints,
                             bool canDelete,
                             bool canEditText)
            : base(ArtefactType.Annotation, movementConstraints, canDelete, canEditText)
        {
            // no type initially
            _annotationtype = FrameData.AnnotationType.None;

            // default some text details
            _textData = new AnnotationTextData(DefaultTextSize, string.Empty,
                        string.Empty, Colour.Black);
            // The default line gap is 20% of the text height, the same fallback that
            // InitialiseData uses.
            _textGap = 20;
            // default text alignment
            _textAlignmentFlags = 0;
            // store the original text data
            _originalTextData = _textData.Clone() as AnnotationTextData;

            // default some dimension line data
            _dimensionOffset = new Vector2();

            // no font cached
            _font = null;

            // legacy defaults
            _isOpaque = false;
            _showBox = false;
            _boxColor = Colour.Transparent;
        }
        #endregion Constructor / Destructor

        /// <summary>
        /// Initialises the annotation if it is a <seealso cref="FrameData.AnnotationType">dimension line type</seealso>.
        /// </summary>
        /// <param name="annotationType">Type of the annotation.</param>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <param name="top">The top.</param>
        /// <param name="bottom">The bottom.</param>
        /// <param name="text">The text.</param>
        /// <param name="colour">The colour.</param>
        /// <param name="textSize">Size of the text.</param>
        /// <param name="wallMaterial">The wall material.</param>
        /// <param name="textGap">The text gap.</param>
        public void InitialiseData(FrameData.AnnotationType annotationType,
                                   double left, double right,
                                   double top, double bottom,
                                   string text,
                                   Colour colour,
                                   double textSize,
                                   FrameData.WallMaterialType wallMaterial,
                                   double textGap)
        {
            _annotationtype = annotationType;

            // A zero or negative size falls back to DefaultTextSize, so the font is never built
            // with a zero height; the Math.Abs has no effect after that check.
            _textData = new AnnotationTextData(Math.Abs((textSize > 0) ? textSize : DefaultTextSize),
                                               DefaultFontFamily,
                                               text,
                                               colour);

            _referenceFont = new Font(_textData.FontName, _textData.TextSize);

            _left = left;
            _right = right;
            // World Y is inverted with respect to Windows' Y axis,
            // so make the value negative on assigning top and bottom.
            _top = -top;
            _bottom = -bottom;
            // The centre is taken from the initial left and right. Centre-aligned resizing in
            // RecalculateBounds later keeps the box centred on this value, so the box can be
            // resized but the centre stays put.
            _centrePoint = (_left + _right) / 2;
            _wallMaterial = wallMaterial;
            // A zero or negative gap falls back to 20, meaning each line gets 20% of the text
            // height as extra spacing.
            _textGap = ((textGap > 0) ? textGap : 20.0);

            // The clone is taken after the text data is rebuilt, so the original copy holds the
            // initialised values and not the constructor defaults.
            _originalTextData = _textData.Clone() as AnnotationTextData;

            // The id is rebuilt here because it includes the annotation type, which has just
            // changed.
            RecalculateId();
            UpdateWorldBounds(new Rectangle(new Vector2(_left, _top),
                                            new Vector2(_right, _bottom)), true);
        }

        /// <summary>
        /// Initialises the annotation if it is a <seealso cref="FrameData.AnnotationType">dimension line type</seealso>.
        /// </summary>
        /// <param name="annotationType">Type of the annotation.</param>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <param name="top">The top.</param>
        /// <param name="bottom">The bottom.</param>
        /// <param name="text">The text.</param>
        /// <param name="colour">The colour.</param>
        /// <param name="textSize">Size of the text.</param>
        /// <param name="textGap">The text gap.</param>
        public void InitialiseData(FrameData.AnnotationType annotationType,
                                   double left, double right,
                                   double top, double bottom,
                                   string text,
                                   Colour colour,
                                   double textSize,
                                   double textGap)
        {
            _annotationtype = annotationType;

            _textData = new AnnotationTextData(Math.Abs((textSize > 0) ? textSize : DefaultTextSize),
                                               DefaultFontFamily,
                                               text,
                                               colour);

            _referenceFont = new Font(_textData.FontName, _textData.TextSize);

            _left = left;
            _right = right;
            _top = top;
            _bottom = bottom;
            _centrePoint = (_left + _right) / 2;
            // This overload always uses C2Board, so a wall drawn from it gets the crossed-diagonal
            // hatch.
            _wallMaterial = FrameData.WallMaterialType.C2Board;
            _textGap = ((textGap > 0) ? textGap : 20.0);

            _originalTextData = _textData.Clone() as AnnotationTextData;

            RecalculateId();
            UpdateWorldBounds(new Rectangle(new Vector2(_left, _top),
                                            new Vector2(_right, _bottom)), true);
        }

        /// <summary>
        /// Draws the annotations with the specified included types.
        /// </summary>
        /// <param name="output">The output.</param>
        /// <param name="annotations">The annotations.</param>
        /// <param name="drawAnnotations">Draw notes etc.</param>
        /// <param name="drawWallAnnotations">Draw annotations that are identified as wall annotations.</param>
        /// <param name="drawTankAnnotation">Draw tank annotations.</param>
        /// <param name="showLeaderLineAnnotations">Draw leader line annotations.</param>
        public static void DrawAnnotationsByType(OutputContext output,
                                                 IEnumerable<Annotation> annotations,
                                                 bool drawAnnotations,
                                                 bool drawWallAnnotations,
                                                 bool drawTankAnnotation,
                                                 bool showLeaderLineAnnotations)
        {
            foreach (Annotation annotation in annotations)
            {
                bool drawIt;

                // A type not listed here, such as Lift, CentreOfGravity or an image annotation, is
                // drawn whatever the flags are. RectangleTextBuilding also falls to the default,
                // so the tank flag does not hide it.
                switch (annotation.Type)
                {
                    case FrameData.AnnotationType.None:
                        drawIt = false;
                        break;

                    case FrameData.AnnotationType.Wall:
                    case FrameData.AnnotationType.WallHeight:
                    case FrameData.AnnotationType.Concrete:
                        drawIt = drawWallAnnotations;
                        break;

                    case FrameData.AnnotationType.Note:
                    case FrameData.AnnotationType.Circle:
                        drawIt = drawAnnotations;
                        break;

                    case FrameData.AnnotationType.RectangleTextTank:
                    case FrameData.AnnotationType.Tank:
                        drawIt = drawTankAnnotation;
                        break;
                    case FrameData.AnnotationType.LeaderLine:
                         drawIt = showLeaderLineAnnotations;
                        break;
                    default:
                        drawIt = true;
                        break;
                }

                if (drawIt)
                {
                    annotation.Draw(output);
                }
            }
        }

        #region Core
        /// <summary>
        /// Draws the annotation in the supplied context.
        /// </summary>
        /// <param name="output">The output context.</param>
        public override void Draw(OutputContext output)
        {
            // An annotation that has not been initialised has type None and draws nothing, not
            // even the base artwork.
            if (_annotationtype == FrameData.AnnotationType.None)
            {
                return;
            }

            // The base draw runs first because it can mark the annotation deleted, and the check
            // below depends on that.
            base.Draw(output);
            if (IsDeleted)
            {
                return;
            }

            // Every shape and line below is drawn with the text colour, except where the summary
            // box colour replaces the pen.
            output.SelectPen(PenList.Main, _textData.TextColour);

            switch (_annotationtype)
            {
                case FrameData.AnnotationType.Wall:
                case FrameData.AnnotationType.WallHeight:
                    DrawSingleWall(output);
                    break;

                case FrameData.AnnotationType.Note:
                case FrameData.AnnotationType.Circle:
                    DrawRectangle(output, false);
                    break;

                case FrameData.AnnotationType.RectangleTextTank:
                case FrameData.AnnotationType.RectangleTextBuilding:
                    DrawRectangle(output, _showTankExtra);
                    break;

                case FrameData.AnnotationType.Concrete:
                    DrawConcreteFloor(output);
                    break;

                case FrameData.AnnotationType.Tank:
                case FrameData.AnnotationType.Machine:
                case FrameData.AnnotationType.Summary:
                case FrameData.AnnotationType.Soakwell:
                case FrameData.AnnotationType.BodyWeight:
                    DrawSummary(output);
                    break;

                case FrameData.AnnotationType.LeaderLine:
                    DrawLine(output);
                    break;

                case FrameData.AnnotationType.CentreOfGravity:
                    DrawCentreOfGravity(output);
                    break;

                case FrameData.AnnotationType.Lift:
                    DrawLiftPosition(output);
                    break;

                case FrameData.AnnotationType.FromBaseLine:
                    DrawFromBaseLineDimension(output);
                    break;

                case FrameData.AnnotationType.None:
                    break;

                // Any type without its own case is treated as an image file named by the
                // annotation text.
                default:
                    DrawWMF(output);
                    break;
            }

            // The null pen and brush are selected on every drawn path, so state picked here does
            // not carry over into the next annotation drawn on the same context.
            output.SelectStockObject(StockObject.NullPen);
            output.SelectStockObject(StockObject.NullBrush);
        }
        #endregion

        /// <summary>
        /// Finds an extremity
        /// </summary>
        /// <param name="extremityType"></param>
        /// <returns></returns>
        public Vector2 FindExtremity(ExtremityType extremityType)
        {
            Vector2 extremity;
            switch (extremityType)
            {
                case ExtremityType.Leftmost:
                    // Leftmost and Bottommost both return the left-bottom corner, and Topmost uses
                    // the left edge. CalculateBoundingPolygon reads only one coordinate of each,
                    // so it still gets the four edges.
                    extremity = new Vector2(this._left, this._bottom);
                    break;
                case ExtremityType.Rightmost:
                    extremity = new Vector2(this._right, this._bottom);
                    break;
                case ExtremityType.Topmost:
                    extremity = new Vector2(this._left, this._top);
                    break;
                case ExtremityType.Bottommost:
                default:
                    extremity = new Vector2(this._left, this._bottom);
                    break;
            }
            return extremity;
        }

        /// <summary>
        /// Initialises the bounding rectangle.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <param name="top">The top.</param>
        /// <param name="bottom">The bottom.</param>
        public void InitialiseBoundingRectangle(double left,
                                                double right,
                                                double top,
                                                double bottom)
        {
            _left = left;
            _right = right;
            _top = top;
            _bottom = bottom;

            UpdateWorldBounds(new Rectangle(new Vector2(_left, _top),
                                            new Vector2(_right, _bottom)), true);
        }

        /// <summary>
        /// Applies a transformation to the annotation.
        /// </summary>
        /// <param name="transform">The transformation matrix.</param>
        public virtual void Transform(Legacy.TransformationMatrix2 transform)
        {
            // The box goes through the matrix as a rectangle, and the edges are read back from its
            // origin plus its extent. After a flip, top and bottom can therefore swap meaning.
            Rectangle original = new Rectangle(new Vector2(_left, _top),
                                                    new Vector2(_right, _bottom));
            Rectangle transformed = transform.Transform(original);

            _left = transformed.X;
            _top = transformed.Y;
            _right = transformed.X + transformed.Width;
            _bottom = transformed.Y + transformed.Height;

            UpdateWorldBounds(new Rectangle(new Vector2(_left, _top),
                                            new Vector2(_right, _bottom)), true);
        }

        /// <summary>
        /// Moves the bounding box corner to a new point.
        /// </summary>
        /// <param name="cornerPoint">The corner point.</param>
        /// <param name="isTopLeft">if set to <c>true</c> [is top left].</param>
        public void UpdateCorner(Vector2 cornerPoint, bool isTopLeft)
        {
            Vector2 movement;

            if (isTopLeft)
                movement = new Vector2(cornerPoint.X - _left, cornerPoint.Y - _top);
            else
                movement = new Vector2(cornerPoint.X - _right, cornerPoint.Y - _bottom);

            // All four edges shift by the same amount, so the box keeps its size. The world bounds
            // are not updated here, so callers must recalculate them if they need the new
            // position.
            _left += movement.X;
            _top += movement.Y;
            _right += movement.X;
            _bottom += movement.Y;
        }

        /// <summary>
        /// Finds a bounding box corner.
        /// </summary>
        /// <param name="isTopLeft">if set to <c>true</c> the top left corner is found.</param>
        /// <returns>Coords of the corner.</returns>
        public Vector2 FindCorner(bool isTopLeft)
        {
            if (isTopLeft)
                return new Vector2(_left, _top);
            else
                return new Vector2(_right, _bottom);
        }

        /// <summary>
        /// Recalculates the bounds of multi-line annotations.
        /// </summary>
        /// <param name="output">The output context.</param>
        /// <param name="orientation">The dimension line orientation.</param>
        public void RecalculateBounds(OutputContext output, DimensionOrientation orientation)
        {
            if (!string.IsNullOrEmpty(_textData.Text))
            {
                // Only Soakwell and Machine are fitted here. Any other type skips straight to the
                // world-bounds update at the end.
                if (_annotationtype == FrameData.AnnotationType.Soakwell ||
                    _annotationtype == FrameData.AnnotationType.Machine)
                {
                    InitialiseFont(output);
                    output.TextAlign = _textAlignmentFlags;

                    // establish the starting point for the first line of text,
                    // along the axis of the dimension - this fixes the vertex of
                    // the bounding box.
                    if (orientation == DimensionOrientation.Bottom)
                    {
                        _bottom = _top;
                    }
                    else
                    {
                        _top = _bottom;
                    }

                    string textValue = _textData.Text;

                    // support replacing ';' with "<nl>" for new line, only for this type
                    if (_annotationtype == FrameData.AnnotationType.Machine)
                    {
                        textValue = textValue.Replace(";", "<nl>");
                    }

                    // convert any CR/NL line ends into the '<nl>' tag also (for ease)
                    textValue = textValue.Replace("\r\n", "<nl>");
                    textValue = textValue.Replace("\n", "<nl>");
                    textValue = textValue.Replace("\r", "<nl>");

                    // reset the line offset - number of lines to accommodate for the text scale gap
                    int currentLine = 0;

                    // now break out each line of text and test its extent
                    while (!string.IsNullOrEmpty(textValue))
                    {
                        // The "<nl>" marker is four characters long, so the text that follows
                        // starts at index + 4. A trailing marker leaves empty text, and the loop
                        // ends.
                        int index = textValue.IndexOf("<nl>");

                        string line;
                        if (index != -1)
                        {
                            line = textValue.Substring(0, index);
                            if (index + 4 < textValue.Length)
                            {
                                textValue = textValue.Substring(index + 4);
                            }
                            else
                            {
                                textValue = string.Empty;
                            }
                        }
                        else
                        {
                            line = textValue;
                            textValue = string.Empty;
                        }

                        // Empty lines, such as those between two adjacent markers, are skipped and
                        // do not add any height.
                        if (!string.IsNullOrEmpty(line))
                        {
                            Size textExtent = output.CalculateTextExtent(line);

                            // this gives size in device pixels, so we need to convert to world pixels
                            // (which is actually done in the next line ...)
                            textExtent.Scale(1.0 / output.EffectiveWorldUnitsScale);

                            // artificially inflate the calculated height to take into account 
                            // the gap between lines as a percentage extra of the font height
                            textExtent.Height *= (1.0 + _textGap / 100.0);

                            //
                            // As we now have world dimensions of text height and width, we may
                            // fit the text into the bounding box using the orientation supplied.
                            //
                            if (orientation == DimensionOrientation.Bottom)
                            {
                                // The extra 1.15 factor applies on top of the gap. A 12-unit
                                // inflated line moves the edge by 13.8.
                                _bottom -= 1.15 * textExtent.Height;
                            }
                            else
                            {
                                _top += 1.15 * textExtent.Height;
                            }

                            if (_annotationtype == FrameData.AnnotationType.Soakwell)
                            {
                                // store the centre point to maintain alignment during resizing
                                if ((_textAlignmentFlags & 6u) == 6u &&
                                    (_textAlignmentFlags & 4u) == 4u)
                                {
                                    double halfWidth = textExtent.Width / 2;
                                    _left = _centrePoint - halfWidth;
                                    _right = _centrePoint + halfWidth;
                                }
                                else if ((_textAlignmentFlags & 2u) == 2u)
                                {
                                    _left = _right - textExtent.Width;
                                }
                                else
                                {
                                    _right = _left + textExtent.Width;
                                }
                            }
                            else
                            {
                                // For Machine the box only ever widens, to fit the widest line so
                                // far. It never shrinks.
                                if (_right - _left < textExtent.Width)
                                {
                                    if (orientation == DimensionOrientation.Bottom ||
                                        orientation == DimensionOrientation.Left)
                                    {
                                        _right = _left + textExtent.Width;
                                    }
                                    else
                                    {
                                        _left = _right - textExtent.Width;
                                    }
                                }
                            }

                            ++currentLine;
                        }
                    }

                    // The font selected for measuring is released and the cache is cleared, so the
                    // next measurement rebuilds it from the current text data.
                    output.SelectStockObject(StockObject.SystemFont);
                    _font = null;
                }
            }

            // need to make sure these are recalculated last
            RecalculateWorldBounds();
        }

        /// <summary>
        /// Recalculates the bounds of multi-line annotations.
        /// </summary>
        /// <param name="output">The output context.</param>
        public void RecalculateBounds(OutputContext output)
        {
            if (!string.IsNullOrEmpty(_textData.Text))
            {
                //
                // this special case calls into help out during 
                // resize of text areas which would otherwise work
                // to fit their contents. it differs from the above, 
                // in that the bounding box is sizeable by the user 
                // (therefore is always above the seat-line)
                if (_annotationtype == FrameData.AnnotationType.Summary ||
                    _annotationtype == FrameData.AnnotationType.Soakwell ||
                    _annotationtype == FrameData.AnnotationType.BodyWeight ||
                    _annotationtype == FrameData.AnnotationType.FromBaseLine)
                {
                    InitialiseFont(output);
                    output.TextAlign = _textAlignmentFlags;

                    double maxWidth = 0;
                    double totalHeight = 0;
                    
                    List<string> lines = SplitLines();
                    if (lines.Count > 0)
                    {
                        // A single space sets the height of each line. Every line therefore counts
                        // as the same height, whatever glyphs it holds.
                        Size sizeOfSpace = output.CalculateTextExtent(" ");
                        sizeOfSpace.Scale(1.0 / output.EffectiveWorldUnitsScale);

                        // When the box is shown, one space width is added to each line width to
                        // leave room for the border.
                        double widthWithBox = _showBox ? sizeOfSpace.Width : 0;
                        // we calculate the gap between lines from generic text height.
                        double lineWidth = sizeOfSpace.Height * (_textGap / 100);

                        // take each line of text and determines its largest width and the height
                        // for all the dimension text in world pixels ...
                        totalHeight = (sizeOfSpace.Height * lines.Count) + (lineWidth * (lines.Count - 1));
                        foreach (string line in lines)
                        {
                            Size textExtent = output.CalculateTextExtent(line);

                            // this gives size in device pixels, so we need to convert to world pixels
                            textExtent.Scale(1.0 / output.EffectiveWorldUnitsScale);

                            // selects the largest for later use
                            maxWidth = Math.Max(maxWidth, textExtent.Width + widthWithBox);
                        }
                    }

                    // calculate the height through, that is, in the direction of vertical text expansion
                    if ((_textAlignmentFlags & 24u) == 24u ||
                        (_textAlignmentFlags & 8u) == 8u)
                    {
                        _bottom = _top - totalHeight;
                    }
                    else
                    {
                        _bottom = _top + totalHeight;
                    }

                    // calculate the width gain across horizontally around the central line
                    if ((_textAlignmentFlags & 6u) == 6u && (_textAlignmentFlags & 4u) == 4u)
                    {
                        double halfWidth = maxWidth / 2;
                        _left = _centrePoint - halfWidth;
                        _right = _centrePoint + halfWidth;
                    }
                    else if ((_textAlignmentFlags & 2u) == 2u)
                    {
                        _left = _right - maxWidth;
                    }
                    else
                    {
                        _right = _left + maxWidth;
                    }

                    output.SelectStockObject(StockObject.SystemFont);
                    _font = null;
                }
            }

            RecalculateWorldBounds();
        }

        /// <summary>
        /// Updates the name of the font.
        /// </summary>
        /// <param name="fontName">Name of the font.</param>
        public void UpdateFontName(string fontName)
        {
            _textData.FontName = fontName;
        }


        /// <summary>
        /// Updates the text alignment.
        /// </summary>
        /// <param name="flags">The text alignment flags.</param>
        public void UpdateTextAlign(uint flags)
        {
            _textAlignmentFlags = flags;
        }

        /// <summary>
        /// Applies a style override to this symbol.
        /// </summary>
        /// <param name="styleOverride">the override to query.</param>
        /// <param name="colours">Set of named colours for parsing.</param>
        public void ApplyStyleOverride(DimensionStyleOverride styleOverride,
            ColourParser colours)
        {
            bool boolValue;

            if (styleOverride.TryGetBoolProperty("IsOpaque", out boolValue))
            {
                _isOpaque = boolValue;
            }

            if (styleOverride.TryGetBoolProperty("ShowBox", out boolValue))
            {
                _showBox = boolValue;
            }

            Colour colourValue = new Colour();
            if (styleOverride.TryGetColourProperty("BoxColour", colours, ref colourValue))
            {
                _boxColor = colourValue;
            }

            if (styleOverride.TryGetColourProperty("TextColour", colours, ref colourValue))
            {
                _textData.TextColour = colourValue;
            }

            ApplyFontStyleOverride(styleOverride);
        }

        /// <summary>
        /// Redetermines the interactive id.
        /// </summary>
        protected void RecalculateId()
        {
            if (_refId >= 0)
            {
                InteractiveId = String.Format(CultureInfo.InvariantCulture,
                              "{0}-{1}", _annotationtype, _refId);
            }
            else
            {
                InteractiveId = _annotationtype.ToString();
            }
        }

        /// <summary>
        /// Recalculates the world bounds for this item.
        /// </summary>
        protected void RecalculateWorldBounds()
        {
            UpdateWorldBounds(new Rectangle(new Vector2(_left, _top),
                                            new Vector2(_right, _bottom)), true);
        }

        #region Drawing
        /// <summary>
        /// Draws a single wall annotation.
        /// </summary>
        /// <param name="output">The output context.</param>
        private void DrawSingleWall(OutputContext output)
        {
            var polygon = new Vector2Collection
                 {
                     new Vector2(_right, _top), 
                     new Vector2(_left, _top), 
                     new Vector2(_left, _bottom), 
                     new Vector2(_left + (_right - _left) / 3, _bottom), 
                     new Vector2(_left + (_right - _left) / 2, _bottom + (_right - _left) / 6), 
                     new Vector2(_left + (_right - _left) / 2, _bottom - (_right - _left) / 6), 
                     new Vector2(_left + (_right - _left) * 2 / 3, _bottom), 
                     new Vector2(_right, _bottom)
                 };
            output.DrawWorldPolygon(polygon);

            switch (_wallMaterial)
            {
                case FrameData.WallMaterialType.C2Board:
                    output.MoveToWorldPosition(polygon[0]); // right top
                    output.DrawWorldLineTo(polygon[2]); // left bottom
                    output.MoveToWorldPosition(polygon[1]); // left top
                    output.DrawWorldLineTo(polygon[7]); // right bottom
                    break;

                case FrameData.WallMaterialType.ConcreteMasonry:
                    bool toggle = true;
                    Vector2 start = new Vector2(0, _top + 20);
                    // The number of brick rows is the box height divided by 20, minus one. Odd and
                    // even rows alternate between starting 20 and 30 units in, which staggers the
                    // marks.
                    for (int h = (int)((_bottom - _top) / 20) - 1; h > 0; --h)
                    {
                        start.X = _left + (toggle ? 20 : 30);
                        for (int w = (int)((_right - _left - (toggle ? 20 : 30)) / 20); w > 0; --w)
                        {
                            output.MoveToWorldPosition(start.X - 1, start.Y);
                            output.DrawWorldLineTo(start.X + 1, start.Y);
                            start.X += 20;
                        }
                        start.Y += 20;
                        toggle = !toggle;
                    }
                    break;

                case FrameData.WallMaterialType.Timber:
                    // no lines required
                    break;

                default:
                    // This is true for any material value other than zero. When it is true, the
                    // gap-alternating 25 step below is never used, so all lines are spaced 75
                    // apart.
                    bool clampValue = _wallMaterial != 0;

                    // Draw some lines using the diagonal space-filling strategy
                    Vector2 linePosition = new Vector2(_left, _top);

                    // leftmost vertical line
                    LineEquation2 leftVertLine = new LineEquation2();
                    Legacy.CalcLineVert(ref leftVertLine, _left);

                    // rightmost vertical line
                    LineEquation2 rightVertLine = new LineEquation2();
                    Legacy.CalcLineVert(ref rightVertLine, _right);

                    // topmost horizontal line
                    LineEquation2 topHorzLine = new LineEquation2();
                    Legacy.CalcLineHorz(ref topHorzLine, _top);

                    // bottommost horizontal line
                    LineEquation2 bottomHorzLine = new LineEquation2();
                    Legacy.CalcLineHorz(ref bottomHorzLine, _bottom);

                    // given top left corner point, line and vertical - create diagonal line
                    LineEquation2 diagonalLine = new LineEquation2();
                    // The hatch lines run parallel to a diagonal through the top-left corner. Each
                    // pass offsets that diagonal further until a line clears the bottom-right
                    // corner.
                    Legacy.CalcLinePointAngle(ref diagonalLine, linePosition, -0.96, 0.0);

                    // vertical distance between lines is 75 units, with each one having a 
                    // 25 gap at the moment, alternating lines cause the above width, or ...
                    // ... the distance between lines stays at 75.
                    double lineDistance = 75.0;

                    // even numbered iteration?
                    bool oddIteration = true;
                    LineEquation2 lineAbove = new LineEquation2();
                    Vector2 leftIntersection = new Vector2();
                    Vector2 otherIntersection = new Vector2();
                    for (; ; )
                    {
                        Legacy.CalcLineAbove(ref lineAbove, diagonalLine, lineDistance);

                        // we now have the line currently above the diagonal - this can now be 
                        // intersected with the extremities of the box, the left and bottom walls,
                        Legacy.IntersectLines(ref leftIntersection, leftVertLine, lineAbove);

                        // is the intersection beyond the bottom? then start from the bottom wall
                        if (leftIntersection.Y > _bottom)
                        {
                            Legacy.IntersectLines(ref leftIntersection, bottomHorzLine, lineAbove);
                            // The loop ends only when the offset line meets the bottom edge at or
                            // past the right edge. The offset keeps growing, so a finite box
                            // always reaches this point.
                            if (leftIntersection.X >= _right)
                            {
                                break;
                            }
                        }

                        // use the right vertical unless the intersection
                        // lies beyond the top, then use the top horizontal
                        Legacy.IntersectLines(ref otherIntersection, rightVertLine, lineAbove);
                        if (otherIntersection.Y < _top)
                        {
                            Legacy.IntersectLines(ref otherIntersection, topHorzLine, lineAbove);
                        }

                        // we have a line segment, draw it in world coords
                        output.MoveToWorldPosition(leftIntersection);
                        output.DrawWorldLineTo(otherIntersection);

                        // repeat the action but with a funny width
                        if (oddIteration && !clampValue)
                        {
                            lineDistance += 25.0;
                        }
                        else
                        {
                            lineDistance += 75.0;
                        }

                        oddIteration = !oddIteration;
                    }
                    break;
            }
        }

        /// <summary>
        /// Draws a rectangle annotation.
        /// </summary>
        /// <param name="output">The output context.</param>
        /// <param name="includeExtra">Whether extra artwork should be included (varies with annotation type)</param>
        private void DrawRectangle(OutputContext output, bool includeExtra)
        {
            double top = _top;
            double bottom = _bottom;
            double left = _left;
            double right = _right;

            if (_annotationtype == FrameData.AnnotationType.Circle)
            {
                output.DrawWorldEllipse(left, top, right, bottom);
            }
            else if (_annotationtype == FrameData.AnnotationType.Note ||
                    _annotationtype == FrameData.AnnotationType.RectangleTextTank)
            {
                output.DrawWorldRectangle(left, top, right, bottom);

                if (_annotationtype == FrameData.AnnotationType.RectangleTextTank && includeExtra)
                {
                    // draw extended artwork, top to bottom
                    double desiredHeight = bottom - top;
                    double desiredWidth = right - left;
                    // The zigzag step height is 1% of the box height, and each step moves five
                    // times that across. For example, a box 1000 high steps by 10 vertically and
                    // 50 horizontally.
                    double ySeparation = desiredHeight * 10 / 1000;
                    double xSeparation = ySeparation * 5;
                    double y0 = top + desiredHeight / 2;
                    double x0 = left + desiredWidth / 2;

                    bool drawingDown = true;

                    // zigzag section
                    double y = top + desiredHeight / 10;
                    bool lastSegment = false;
                    output.MoveToWorldPosition(left, y);
                    while (!lastSegment)
                    {
                        left += xSeparation;
                        if (drawingDown) y -= ySeparation;
                        else y += ySeparation;

                        // The last step is clamped to the right edge so the zigzag stops exactly
                        // at the box border. A zero-width box ends after one step.
                        if (left >= right)
                        {
                            left = right;
                            lastSegment = true;
                        }
                        drawingDown = !drawingDown;
                        output.DrawWorldLineTo(left, y);
                    }

                    // arrow section
                    double y1 = y0 + desiredHeight / 4;
                    // Despite its name, y2 is a horizontal length: a quarter of the box width. The
                    // arrow is drawn leftward from the centre using this value.
                    double y2 = desiredWidth / 4;
                    double y3 = desiredHeight / 4;

                    // shaft
                    output.MoveToWorldPosition(x0, y1);
                    output.DrawWorldLineTo(x0 - y2 / 2, y1 - y3 / 2);
                    output.DrawWorldLineTo(x0 - y2, y1);
                    output.DrawWorldLineTo(x0 - y2 - (y2 / 3), y1 - (y3 / 3));
                    output.DrawWorldLineTo(x0 - y2 - (y2 / 3), y1 + (y3 / 3));
                    output.DrawWorldLineTo(x0 - y2, y1);
                    output.DrawWorldLineTo(x0 - y2 / 2, y1 + y3 / 2);
                    output.DrawWorldLineTo(x0, y1);

                    // dots
                    double lineWeight = (y2 / 60);
                    if (lineWeight >= 1)
                    {
                        Vector2 dot1, dot2, dot3;
                        dot1 = new Vector2(x0 + y2 / 4, y1);
                        dot2 = new Vector2(dot1.X, y1 - y3 / 3);
                        dot3 = new Vector2(dot1.X, y1 - y3 / 3 * 2);
                        output.DrawWorldCircle(dot1, lineWeight);
                        output.DrawWorldCircle(dot2, lineWeight);
                        output.DrawWorldCircle(dot3, lineWeight);
                    }
                }
            }

            if (!string.IsNullOrEmpty(_textData.Text))
            {
                InitialiseFont(output);
                // The clone is used only to read the height, so the cached font itself is not
                // disturbed.
                Font font = _font.Clone() as Font;
                double fontHeight = output.ConvertPointsToWorldUnits(font.Height);

                output.TextColour = _textData.TextColour;
                if (_annotationtype == FrameData.AnnotationType.RectangleTextTank ||
                    _annotationtype == FrameData.AnnotationType.Tank)
                {
                    output.TextAlign = _textAlignmentFlags;

                    string textValue = _textData.Text;

                    // convert any CR/NL line ends into the '<nl>' tag also (for ease)
                    textValue = textValue.Replace("\r\n", "<nl>");
                    textValue = textValue.Replace("\n", "<nl>");
                    textValue = textValue.Replace("\r", "<nl>");

                    // reset the line offset - number of lines to accommodate for the text scale gap
                    double currentLine = 0;

                    // now break out each line of text and test its extent
                    while (!string.IsNullOrEmpty(textValue))
                    {
                        int index = textValue.IndexOf("<nl>");

                        string line;
                        if (index != -1)
                        {
                            line = textValue.Substring(0, index);
                            if (index + 4 < textValue.Length)
                            {
                                textValue = textValue.Substring(index + 4);
                            }
                            else
                            {
                                textValue = string.Empty;
                            }
                        }
                        else
                        {
                            line = textValue;
                            textValue = string.Empty;
                        }

                        if (!string.IsNullOrEmpty(line))
                        {
                            // Each line moves down by the font height times (1 + gap/100). For
                            // example, with a gap of 20 the lines sit 0, 1.2 and 2.4 font heights
                            // below the top.
                            output.DrawWorldText(_left, _top - (fontHeight * currentLine), line);

                            // artificially inflate the calculated height to take into account 
                            // the gap between lines as a percentage extra of the font height
                            currentLine += 1.0 + _textGap / 100.0;
                        }
                    }
                }
                else if (_annotationtype == FrameData.AnnotationType.RectangleTextBuilding)
                {
                    // The combined alignment value 30 is used for both of the centred single-text
                    // cases.
                    output.TextAlign = 30u;

                    // RectangleTextBuilding places its text with world coordinates. It uses the
                    // same centre calculation as the plain rectangle.
                    output.DrawWorldText(
                        (right - left) / 2 + left,
                        (top - bottom) / 2 + bottom - fontHeight / 2,
                        _textData.Text);
                }
                else
                {
                    // simple text rectangle
                    output.TextAlign = 30u;

                    output.DrawWorldText(
                             (right - left) / 2 + left,
                             (top - bottom) / 2 + bottom - fontHeight / 2,
                             _textData.Text);
                }

                output.SelectStockObject(StockObject.SystemFont);
                output.TextColour = Colour.Black;
                _font = null;
            }
        }

        /// <summary>
        /// Draws the annotation about its WFM.
        /// </summary>
        /// <param name="output">The output object.</param>
        private void DrawWMF(OutputContext output)
        {
            // The file path is built as the base folder, then a backslash, then the text, then
            // .wmf. The annotation text is therefore a file name with no extension.
            string WMFfile = _imageBaseFolder + "\\" + _textData.Text + ".wmf";
            double top = _top;
            double bottom = _bottom;
            double left = _left;
            double right = _right;

            Rectangle rect = new Rectangle(new Vector2(left, top), new Vector2(right, bottom));
            output.PlayMeta(rect, WMFfile);
        }

        /// <summary>
        /// Draws the concrete floor.
        /// </summary>
        /// <param name="output">The output object.</param>
        private void DrawConcreteFloor(OutputContext output)
        {
            var concretePolygon = new Vector2Collection
                 {
                     new Vector2(_right, _top),
                     new Vector2(_left, _top),
                     new Vector2(_left, _bottom),
                     new Vector2(_right, _bottom)
                 };

            output.DrawWorldPolygon(concretePolygon);

            // Draw some lines using the diagonal space-filling strategy
            Vector2 linePosition = new Vector2(_left, _top);

            // leftmost vertical line
            LineEquation2 leftVertLine = new LineEquation2();
            Legacy.CalcLineVert(ref leftVertLine, _left);

            // rightmost vertical line
            LineEquation2 rightVertLine = new LineEquation2();
            Legacy.CalcLineVert(ref rightVertLine, _right);

            // topmost horizontal line
            LineEquation2 topHorzLine = new LineEquation2();
            Legacy.CalcLineHorz(ref topHorzLine, _top);

            // bottommost horizontal line
            LineEquation2 bottomHorzLine = new LineEquation2();
            Legacy.CalcLineHorz(ref bottomHorzLine, _bottom);

            // given top left corner point, line and vertical - create diagonal line
            LineEquation2 diagonalLine = new LineEquation2();
            Legacy.CalcLinePointAngle(ref diagonalLine, linePosition, -0.96, 0.0);

            // vertical distance between lines is 75 units, with each one having a 
            // 25 gap at the moment, alternating lines cause the above width, or ...
            // ... the distance between lines stays at 75.
            double lineDistance = 75.0;

            // even numbered iteration?
            bool oddIteration = true;
            LineEquation2 lineAbove = new LineEquation2();
            Vector2 leftIntersection = new Vector2();
            Vector2 otherIntersection = new Vector2();
            for (; ; )
            {
                Legacy.CalcLineAbove(ref lineAbove, diagonalLine, lineDistance);

                // we now have the line currently above the diagonal - this can now be 
                // intersected with the extremities of the box, the left and bottom walls,
                Legacy.IntersectLines(ref leftIntersection, leftVertLine, lineAbove);

                // is the intersection beyond the bottom? then start from the bottom wall
                if (leftIntersection.Y > _bottom)
                {
                    Legacy.IntersectLines(ref leftIntersection, bottomHorzLine, lineAbove);
                    if (leftIntersection.X >= _right)
                    {
                        break;
                    }
                }

                // use the right vertical unless the intersection
                // lies beyond the top, then use the top horizontal
                Legacy.IntersectLines(ref otherIntersection, rightVertLine, lineAbove);
                if (otherIntersection.Y < _top)
                {
                    Legacy.IntersectLines(ref otherIntersection, topHorzLine, lineAbove);
                }

                // we have a line segment, draw it in world coords
                output.MoveToWorldPosition(leftIntersection);
                output.DrawWorldLineTo(otherIntersection);

                // repeat the action but with a funny width
                if (oddIteration)
                {
                    lineDistance += 25.0;
                }
                else
                {
                    lineDistance += 75.0;
                }

                oddIteration = !oddIteration;
            }
        }

        /// <summary>
        /// Draws a line annotation.
        /// </summary>
        /// <param name="output">The output context.</param>
        private void DrawLine(OutputContext output)
        {
            output.MoveToWorldPosition(_left, _top);
            output.DrawWorldLineTo(_right, _bottom);
        }

        /// <summary>
        /// Draws a summary annotation.
        /// </summary>
        /// <param name="output">The output context.</param>
        private void DrawSummary(OutputContext output)
        {
            if (!string.IsNullOrEmpty(_textData.Text))
            {
                InitialiseFont(output);
                output.TextAlign = _textAlignmentFlags;
                output.TextColour = _textData.TextColour;

                List<string> lines = SplitLines();

                // when drawing the text in reverse order, to draw the text from the top
                // of the bounding box.
                if ((_textAlignmentFlags & 24u) == 24u ||
                    (_textAlignmentFlags & 8u) == 8u)
                {
                    // When the text grows below the top, the lines are reversed. Together with the
                    // negative step below, this puts them in reverse order moving down from the
                    // top.
                    lines.Reverse();
                }

                Size spaceSize = output.CalculateTextExtent(" ");
                spaceSize.Scale(1.0 / output.EffectiveWorldUnitsScale);

                // get the width of the dimension text in world pixels
                double lineHeight = spaceSize.Height;

                // allow room for box
                double widthWithBox = _showBox ? spaceSize.Width / 2 : 0;

                // decide the mid point of the width of the summary annotation for popping the
                // text into those boundaries, subject to restrictions by the (centred) horizontal
                // text alignment.
                double xposStart;
                if ((_textAlignmentFlags & 6u) == 6u &&
                    (_textAlignmentFlags & 4u) == 4u)
                {
                    xposStart = (_right + _left) / 2;
                }
                else if ((_textAlignmentFlags & 2u) == 2u)
                {
                    xposStart = _right - widthWithBox;
                }
                else
                {
                    xposStart = _left + widthWithBox;
                }

                double ypos;
                double yinc;

                // set up the initial conditions for y position of the first line and the
                // gap to the subsequent lines of text depending on whether the text is
                // present above or below the box - here we consider the seat-line 
                if ((_textAlignmentFlags & 24u) == 24u ||
                    (_textAlignmentFlags & 8u) == 8u)
                {
                    ypos = _top;
                    yinc = -(lineHeight * (1 + (_textGap / 100.0)));
                }
                else
                {
                    ypos = _top;
                    yinc = lineHeight * (1 + (_textGap / 100.0));
                }

                // With an opaque fill, a white brush is set while the context stays transparent.
                // If there is no box, the context's opacity is then set from the flag instead.
                if (_isOpaque)
                {
                    output.IsOpaque = false;
                    output.CurrentBrush = new SolidBrush(Colour.White);
                }

                if (_showBox)
                {
                    // A fully transparent box colour keeps the text-colour pen for the border.
                    if (_boxColor.Alpha != 0)
                    {
                        output.SelectPen(PenList.Main, _boxColor);
                    }
                    output.DrawWorldRectangle(_left, _top, _right, _bottom);
                }
                else
                {
                    output.IsOpaque = _isOpaque;
                }
                
                foreach (string line in lines)
                {
                    // SplitLines turns empty lines into " ", so a blank line still takes up a step
                    // here.
                    if (!string.IsNullOrEmpty(line))
                    {
                        output.DrawWorldText(xposStart, ypos, line);
                        ypos += yinc;
                    }
                }

                output.SelectStockObject(StockObject.SystemFont);
                output.TextColour = Colour.Black;
                _font = null;
            }
        }

        /// <summary>
        /// Splits the lines of text in the annotation text data
        /// </summary>
        /// <returns>list of lines of text</returns>
        private List<string> SplitLines()
        {
            string textValue = _textData.Text;

            // support replacing ';' with "<nl>" for new line, only for this type
            if (_annotationtype == FrameData.AnnotationType.Machine)
            {
                textValue = textValue.Replace(";", "<nl>");
            }

            // convert any CR/NL line ends into the '<nl>' tag also (for ease)
            textValue = textValue.Replace("\r\n", "<nl>");
            textValue = textValue.Replace("\n", "<nl>");
            textValue = textValue.Replace("\r", "<nl>");

            // break out each line of text
            var lines = new List<string>();
            while (!string.IsNullOrEmpty(textValue))
            {
                int index = textValue.IndexOf("<nl>");

                string line;
                if (index != -1)
                {
                    line = textValue.Substring(0, index);
                    // This test is always true because index was found within the text. A trailing
                    // marker therefore leaves an empty substring, and the loop then ends.
                    if (index < textValue.Length)
                    {
                        textValue = textValue.Substring(index + 4);
                    }
                    else
                    {
                        textValue = string.Empty;
                    }
                }
                else
                {
                    line = textValue;
                    textValue = string.Empty;
                }

                if (!string.IsNullOrEmpty(line))
                {
                    lines.Add(line);
                }
                else
                {
                    // An empty line is kept as a single space, so blank lines still take up height
                    // when the lines are counted and drawn.
                    lines.Add(" ");
                }
            }

            return lines;
        }

        /// <summary>
        /// Draws the centre of gravity.
        /// </summary>
        /// <param name="output">The output context.</param>
        private void DrawCentreOfGravity(OutputContext output)
        {
            output.DrawWorldEllipse(_left, _top, _right, _bottom);
            output.MoveToWorldPosition(_left, _top);
            output.DrawWorldLineTo(_right, _bottom);
            output.MoveToWorldPosition(_right, _top);
            output.DrawWorldLineTo(_left, _bottom);

            if (!string.IsNullOrEmpty(_textData.Text))
            {
                InitialiseFont(output);
                output.TextAlign = 6u;
                output.DrawWorldText((_right - _left) / 2 + _left, _top, _textData.Text);

                output.SelectStockObject(StockObject.SystemFont);
                _font = null;
            }
        }

        /// <summary>
        /// Draws the lift position.
        /// </summary>
        /// <param name="output">The output context.</param>
        private void DrawLiftPosition(OutputContext output)
        {
            double desiredWidth = _right - _left;
            // The height is top minus bottom, so the symbol points from the bottom edge toward the
            // top. If top is the smaller world Y, it is drawn upside down.
            double desiredHeight = _top - _bottom;
            Vector2 centralPivot;

            centralPivot = new Vector2(_left + (desiredWidth / 2), _bottom);
            
            output.MoveToWorldPosition(centralPivot.X - (desiredWidth / 4), centralPivot.Y);
            output.DrawWorldLineTo(centralPivot.X - (desiredWidth / 4), centralPivot.Y + (2 * desiredHeight / 3));
            output.DrawWorldLineTo(centralPivot.X - (desiredWidth / 2), centralPivot.Y + (2 * desiredHeight / 3));
            output.DrawWorldLineTo(centralPivot.X, centralPivot.Y + desiredHeight);
            output.DrawWorldLineTo(centralPivot.X + (desiredWidth / 2), centralPivot.Y + (2 * desiredHeight / 3));
            output.DrawWorldLineTo(centralPivot.X + (desiredWidth / 4), centralPivot.Y + (2 * desiredHeight / 3));
            output.DrawWorldLineTo(centralPivot.X + (desiredWidth / 4), centralPivot.Y);
            output.DrawWorldLineTo(centralPivot.X - (desiredWidth / 4), centralPivot.Y);

            if (!string.IsNullOrEmpty(_textData.Text))
            {
                InitialiseFont(output);
                output.TextAlign = 14u;

                output.DrawWorldText(centralPivot.X, centralPivot.Y + desiredHeight, _textData.Text);
                output.SelectStockObject(StockObject.SystemFont);
                _font = null;
            }
        }

        /// <summary>
        /// Draws the from base line dimension annotation.
        /// </summary>
        /// <param name="output">The output context.</param>
        private void DrawFromBaseLineDimension(OutputContext output)
        {
            // draw an arrow head now - a bit complicated - need to find height range of
            // the font in world pixels, descent plus ascent plus maybe a bit plus other
            // than the outgoing line ...
            InitialiseFont(output);
            Font font = _font;
            // The arrow size is 75% of the font height in world units. The absolute value covers a
            // negative height from the conversion.
            double fontHeight = Math.Abs(0.75 * output.ConvertPointsToWorldUnits(font.Height));

            Vector2 arrowPoint = new Vector2(_left, _top);
            
            // Arrow head itself

            output.MoveToWorldPosition(arrowPoint);
            output.DrawWorldLineTo(arrowPoint.X - fontHeight, arrowPoint.Y - fontHeight);
            output.DrawWorldLineTo(arrowPoint.X + fontHeight, arrowPoint.Y - fontHeight);
            output.DrawWorldLineTo(arrowPoint.X, arrowPoint.Y);

            // ... And a line across the top finishes it off
            output.MoveToWorldPosition(arrowPoint.X - fontHeight, arrowPoint.Y);
            output.DrawWorldLineTo(arrowPoint.X + fontHeight, arrowPoint.Y);

            // then draw out (world) an annotation label ... justify left, above the
            // arrow - set the same offset from the arrow as the arrow is large.
            output.TextAlign = 0u;
            
            Vector2 textOrigin = arrowPoint;
            // The label is offset from the arrow tip by 1.5 arrow sizes across and one arrow size
            // up. This value is also stored for the state dump.
            _dimensionOffset = new Vector2(3 * fontHeight / 2, fontHeight);
            textOrigin.X += _dimensionOffset.X;
            textOrigin.Y -= _dimensionOffset.Y;

            // write out the text ...
            output.DrawWorldText(textOrigin.X, textOrigin.Y, _textData.Text);

            // make more lines outside their bounding boxes
            Vector2Collection boundingPolygonPoints;
            CalculateBoundingPolygon(out boundingPolygonPoints);

            // find the nearest corner of the polygon
            int closest = 0;
            double dist1 = Legacy.GetDistPointPoint(arrowPoint, boundingPolygonPoints[0]);

            // Only the first four points are checked, because the fifth repeats the first to close
            // the polygon.
            for (int i = 1; i < 4; ++i)
            {
                double dist2 =
                    Legacy.GetDistPointPoint(arrowPoint, boundingPolygonPoints[i]);
                if (dist2 < dist1)
                {
                    dist1 = dist2;
                    closest = i;
                }
            }

            // only draw dimension line if it won't fall too close ...
            if (dist1 > 2 * fontHeight)
            {
                output.MoveToWorldPosition(arrowPoint);
                output.DrawWorldLineTo(boundingPolygonPoints[closest]);
            }

            output.SelectStockObject(StockObject.SystemFont);
            _font = null;
        }
        #endregion

        private void CalculateBoundingPolygon(out Vector2Collection boundingPolygonPoints)
        {
            double top = FindExtremity(ExtremityType.Topmost).Y;
            double bottom = FindExtremity(ExtremityType.Bottommost).Y;
            double left = FindExtremity(ExtremityType.Leftmost).X;
            double right = FindExtremity(ExtremityType.Rightmost).X;

            boundingPolygonPoints = new Vector2Collection(5)
            {
                new Vector2(left, top),
                new Vector2(right, top),
                new Vector2(right, bottom),
                new Vector2(left, bottom)
            };

            // The first corner is repeated so the polygon is closed.
            boundingPolygonPoints.Add(boundingPolygonPoints[0]);
        }

        /// <summary>
        /// Initialises the font.
        /// </summary>
        /// <param name="output">Output context.</param>
        private void InitialiseFont(OutputContext output)
        {
            Font font;
            // The standard font is used as a template. Size, name and style come from the text
            // data and reference font, so a style override applies on the next draw.
            output.GetFont(out font, FontList.Standard);

            // Copy some details from the master font to provide a template
            // to render a glyph in a font almost the same as that rendered
            // in the window in WindowsCE.
            font.Height = _textData.TextSize;
            font.Name = _textData.FontName;
            font.Weight = _referenceFont.Weight;
            font.IsItalic = _referenceFont.IsItalic;
            font.IsUnderlined = _referenceFont.IsUnderlined;
            font.IsStrikeThrough = _referenceFont.IsStrikeThrough;

            // A copy is cached, so later changes to the template font do not reach the font in
            // use.
            _font = font.Clone() as Font;

            output.CurrentFont = _font;
        }

        /// <summary>
        /// Applies a style override defining the font if specified.
        /// </summary>
        /// <param name="styleOverride">the override to apply.</param>
        private void ApplyFontStyleOverride(DimensionStyleOverride styleOverride)
        {
            if (styleOverride != null)
            {
                string stringValue;
                double doubleValue;

                if (styleOverride.TryGetStringProperty("FontName", out stringValue))
                {
                    // The reference font is created in InitialiseData. An override applied before
                    // that point has no font to update.
                    _referenceFont.Name = stringValue;
                    _textData.FontName = stringValue;
                }

                if (styleOverride.TryGetSizeProperty("FontSize", out doubleValue))
                {
                    // The size is given in metres and converted to points, at 72 points per inch
                    // and 0.0254 metres per inch. For example, 0.005 m gives about 14.2 pt.
                    _referenceFont.Height = doubleValue * 72.0 / 0.0254; // font size is in metres
                    _textData.TextSize = _referenceFont.Height;
                }

                if (styleOverride.TryGetDoubleProperty("FontWeight", out doubleValue))
                {
                    _referenceFont.Weight = doubleValue;
                }

                TextStyle value = TextStyle.Normal;
                if (styleOverride.TryGetEnumProperty("TextStyle", ref value))
                {
                    switch (value)
                    {
                        case TextStyle.Normal:
                            _referenceFont.IsItalic = false;
                            _referenceFont.IsUnderlined = false;
                            _referenceFont.IsStrikeThrough = false;
                            break;

                        case TextStyle.Bold:
                            _referenceFont.IsItalic = false;
                            _referenceFont.IsUnderlined = false;
                            _referenceFont.IsStrikeThrough = false;
                            // Bold only raises the weight to 700. A heavier weight set earlier is
                            // kept.
                            if (_referenceFont.Weight < 700.0)
                            {
                                _referenceFont.Weight = 700.0;
                            }

                            break;

                        case TextStyle.Italics:
                            _referenceFont.IsItalic = true;
                            _referenceFont.IsUnderlined = false;
                            _referenceFont.IsStrikeThrough = false;
                            break;

                        case TextStyle.Underlined:
                            _referenceFont.IsItalic = false;
                            _referenceFont.IsUnderlined = true;
                            _referenceFont.IsStrikeThrough = false;
                            break;
                    }
                }
            }
        }

        #region ILoggable Members

        /// <summary>
        /// Gets the ID of the loggable object.
        /// </summary>
        public virtual string LogId
        {
            // The id is padded to at least two digits, so ref id 3 logs as "Note #03".
            get { return string.Format("{0} #{1:D2}", _annotationtype, _refId); }
        }

        /// <summary>
        /// Gets a string identifying the type of this object.
        /// </summary>
        public virtual string ObjectType
        {
            get { return "Annotation"; }

        }
        /// <summary>
        /// Dumps the state of this instance to a Log.
        /// </summary>
        /// <param name="output">The output log.</param>
        public virtual void DumpState(Log output)
        {
            Rectangle region = new Rectangle(new Vector2(_left, _top), new Vector2(_right, _bottom));
            output.WriteRectangleField("Position", region);

            if (output.Options.IsVerbose)
            {
                output.WriteDistanceField("Centre", _centrePoint);
                output.WriteVectorField("Dimension Offset", _dimensionOffset);
                output.WriteEnumField("Wall Material", _wallMaterial);
                output.WriteFontField("Font", _font);
                output.WriteStringField("Text Data", _textData.ToString());
                output.WritePaperSizeField("Text Gap", _textGap);
                output.WriteFlagsField("Flags", _textAlignmentFlags);
            }
        }

        #endregion
    }
}
