/*
 * Holds the geometry, symbol choice and colours of one bearing, and draws it as a frame image
 * artefact. UpdateBearingInfo copies an IPhysicalBearing into the fields and scales its lengths to
 * internal units. Setting the bounding rectangle rebuilds the corner polygon and the interactive
 * world bounds. Transform moves that geometry, and ApplyStyleOverride swaps colours and line
 * thickness. Draw then picks either a big-bearing inner style or a small symbol, and can add a row
 * of mini symbols; FindPoint, FindExtraPoint and GetExtents report anchor positions. The corner
 * points only exist once a bounding rectangle has been set, so that must happen before Draw,
 * Transform or DumpState.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.FrameImageHelper.StyleOverrides;
using LormeNix.Reporting.Utilities.CommonUtils;
using LormeNix.Reporting.Utilities.CommonUtils.SupportingClasses;
using LormeNix.Reporting.Utilities.CommonUtils.SupportingClasses.Logging;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using LormeNix.Reporting.Utilities.MathHelper;
using static LormeNix.Reporting.Utilities.MathHelper.Legacy;
using LormeNix.Reporting.Utilities.SupportingClasses.Logging;

namespace LormeNix.Reporting.FrameImageRenderer
{
    /// <summary>
    /// Drawing information about a bearing.
    /// </summary>
    internal class Bearing : PassiveInteractive, ILoggable
    {
        /// <summary>
        /// Reference number of the bearing; -1 until assigned. It also feeds InteractiveId,
        /// ToString and LogId.
        /// </summary>
        private int _refId;
        /// <summary>
        /// Four corners of the bounding rectangle, in the order built by the BoundingRectangle
        /// setter. They serve as the outline polygon, the clip polygon for hatching and the source
        /// of the world bounds.
        /// </summary>
        private Vector2Collection _boundingPoints;
        private Rectangle _boundingRectangle;
        private Vector2 _centrePoint;

        private double _width;
        private double _height;
        private double _angle;

        /// <summary>
        /// Ledger width used by ConcealedSupportWithLedger, capped there by _size. Scaled by the X
        /// factor in UpdateBearingInfo.
        /// </summary>
        private double _symbolOffset;
        private double _ledgBaseWidth;
        /// <summary>
        /// Vertical reach of the base plate and ledger shapes below the bounding rectangle. It is
        /// the only symbol length scaled by the Y factor rather than the X factor.
        /// </summary>
        private double _sizeY;
        private double _size;
        /// <summary>
        /// Passed to DrawXRect for the concealed-support symbols.
        /// </summary>
        private int _numberFits;
        private bool _isBig;
        private bool _showExtraBearingDiagram;
        private bool _isInBlowUp;
        private BigBearingInnerStyle _bigBearingInnerStyle;
        /// <summary>
        /// Upper limit on the width of each mini symbol in the extra diagram; a wider bearing gets
        /// more, narrower mini symbols.
        /// </summary>
        private double _maxDiameter;
        private BearingSide _memberSide;
        private BearingSymbol _bearingSymbol;
        private BearingType _bearingType;
        /// <summary>
        /// Selects which external colour Draw uses for the pen: highlight, drag or the normal line
        /// colour.
        /// </summary>
        private BearingDrawStatus _drawStatus;

        private Colour _internalColour;
        private Colour _externalColour;
        /// <summary>
        /// Highlight and drag colours start as black and change only through the LineColour style
        /// override, which sets them to the same colour as the normal line.
        /// </summary>
        private Colour _externalHiLiteColour;
        private Colour _externalDragColour;

        private int _jointId;
        private int _masterJointId;
        private BearingSupportType _supportType;
        /// <summary>
        /// Null unless a LineThickness style override is applied. Draw passes it to every SelectPen
        /// call it makes for the bearing outline.
        /// </summary>
        private double? _lineThicknessOverride;

        #region Properties

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public int RefId
        {
            get { return _refId; }
            set
            {
                // Keeps InteractiveId in step with the reference number as an invariant-culture
                // string, so 42 becomes "42" whatever the current culture.
                _refId = value;
                InteractiveId = _refId.ToString(CultureInfo.InvariantCulture);
            }
        }

        public Vector2 CentreCoordinate
        {
            get { return _centrePoint; }
        }

        public BearingSymbol BearingSymbol
        {
            get { return _bearingSymbol; }
        }

        /// <summary>
        /// Gets or sets the colour of the internal.
        /// </summary>
        /// <value>
        /// The colour of the internal.
        /// </value>
        public Colour InternalColour
        {
            get { return _internalColour; }
            set { _internalColour = value; }
        }

        /// <summary>
        /// Gets or sets the colour of the external.
        /// </summary>
        /// <value>
        /// The colour of the external.
        /// </value>
        public Colour ExternalColour
        {
            get { return _externalColour; }
            set { _externalColour = value; }
        }

        /// <summary>
        /// Gets or sets the bounding rectangle.
        /// </summary>
        /// <value>
        /// The bounding rectangle.
        /// </value>
        public Rectangle BoundingRectangle
        {
            get { return _boundingRectangle; }
            set
            {
                // The corner order is Extreme, then (X + Width, Y), then Origin, then (X, Y +
                // Height). Drawing them in this order walks once round the rectangle as a closed
                // polygon.
                _boundingRectangle = value;
                _boundingPoints = new Vector2Collection(4)
                                      {
                                          value.Extreme,
                                          new Vector2(value.X + value.Width, value.Y),
                                          value.Origin,
                                          new Vector2(value.X, value.Y + value.Height)
                                      };

                // The interactive bounds are refreshed here, so hit-testing follows any new
                // rectangle, including the one set by UpdateBearingInfo.
                UpdateWorldBounds(_boundingPoints, true);
            }
        }

        public int JointId
        {
            get { return _jointId; }
        }

        public int MasterJointId
        {
            get { return _masterJointId; }
        }

        public BearingSupportType SupportType
        {
            get { return _supportType; }
        }

        #region Construction

        public bool IsBig
        {
            get { return _isBig; }
        }

        public bool IsInBlowUp
        {
            get { return _isInBlowUp; }
            set { _isInBlowUp = value; }
        }

        public BigBearingInnerStyle BigBearingInnerStyle
        {
            get { return _bigBearingInnerStyle; }
            set { _bigBearingInnerStyle = value; }
        }

        #endregion
        #endregion

        /// <summary>
        /// Defaults describe a small, normal, arrow-symbol bearing with white fill and black lines.
        /// The reference number and master joint start at -1. No corner points exist yet.
        /// </summary>
        public Bearing()
            : base(ArtefactType.Bearing)
        {
            _refId = -1;

            _centrePoint = Vector2.Zero;
            _width = 20.0;
            _height = 20.0;
            _angle = 0.0;

            _internalColour = Colour.White;
            _externalColour = Colour.Black;

            _symbolOffset = 3.5;
            _ledgBaseWidth = 1.5;
            _sizeY = 150.0;
            _size = 100.0;
            _numberFits = 2;
            _isBig = false;
            _isInBlowUp = false;
            _bigBearingInnerStyle = BigBearingInnerStyle.Default;
            _showExtraBearingDiagram = false;
            // Default cap on mini-symbol width; UpdateBearingInfo replaces it with the scaled
            // value from the data.
            _maxDiameter = 66.6667;

            _memberSide = default(BearingSide);
            _bearingSymbol = BearingSymbol.Arrow;
            _bearingType = BearingType.Normal;
            _drawStatus = BearingDrawStatus.Normal;

            _externalHiLiteColour = Colour.Black;
            _externalDragColour = Colour.Black;

            _masterJointId = -1;

            _supportType = BearingSupportType.Normal;
        }

        /// <summary>
        /// Updates the bearing info.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="scaleToInternalUnits">The scale to internal units.</param>
        /// <param name="calculatedIsBig">if set to <c>true</c> [calculated is big].</param>
        public void UpdateBearingInfo(IPhysicalBearing data, Vector2 scaleToInternalUnits, bool calculatedIsBig)
        {
            // Keeps the physical bearing as the interactive source before any field is
            // overwritten.
            Source = data;

            _bearingType = data.Type;
            _bearingSymbol = data.Symbol;
            _drawStatus = data.DrawStatus;
            _memberSide = data.MemberSide;
            // Whether the bearing counts as big is decided by the caller, not derived from the
            // data's size. Draw uses it to choose between the big-bearing styles and the small
            // symbols.
            _isBig = calculatedIsBig;
            // Horizontal lengths use the X scale and _sizeY uses the Y scale. For example, with
            // Size 50 and an X factor of 2, _size becomes 100.
            _size = data.Size * scaleToInternalUnits.X;
            _sizeY = data.SizeY * scaleToInternalUnits.Y;
            _symbolOffset = data.SymbolOffset * scaleToInternalUnits.X;
            _ledgBaseWidth = data.LedgeBaseW * scaleToInternalUnits.X;
            _numberFits = data.NumberFits;
            _showExtraBearingDiagram = data.ExtraBearingDiagram;
            _maxDiameter = data.MaxDiameter * scaleToInternalUnits.X;

            Rectangle sBoundingRectangle = data.Bounds;
            // The bounds are scaled by X and by the negated Y factor before being stored.
            // Assigning through the property then rebuilds the corners and world bounds.
            sBoundingRectangle.Scale(scaleToInternalUnits.X, -scaleToInternalUnits.Y);
            BoundingRectangle = sBoundingRectangle;
            _jointId = data.JointId;
            _masterJointId = data.MasterJointId;
            // Support type is only read when the data also implements IPhysicalBearingSupport;
            // otherwise the previous value, Normal from the constructor, stays.
            IPhysicalBearingSupport supportData = data as IPhysicalBearingSupport;
            if (supportData != null)
            {
                _supportType = supportData.SupportType;
            }
        }

        public override void Draw(OutputContext output)
        {
            // The Z order is updated before any drawing so the bearing is layered correctly in
            // this output.
            UpdateZOrder(output);
            var sSolidBrush = new SolidBrush(_internalColour);
            const double sDrawingScaleXY = 1.0; // This is hardwired at present
            const double sDrawingScaleZ = 1.0;  // This is hardwired at present

            // Working copies of the rectangle and corner polygon are scaled by the fixed 1.0
            // factors. The rest of Draw uses these, except the Resist and Block branches of the
            // extra diagram, which read _boundingRectangle directly.
            Rectangle sScaledBoundingRectangle = _boundingRectangle;
            Vector2Collection sScaledBoundingPolygon = new Vector2Collection(_boundingPoints);
            sScaledBoundingRectangle.Scale(sDrawingScaleZ, sDrawingScaleXY);
            sScaledBoundingPolygon.Scale(new Vector2(sDrawingScaleZ, sDrawingScaleXY));

            // The pen colour depends on draw status: Hilite and Drag use their own colours, and
            // every other status uses the normal external colour. The optional thickness override
            // applies in each case.
            switch (_drawStatus)
            {
                case BearingDrawStatus.Hilite:
                    output.SelectPen(PenList.Bearing, _externalHiLiteColour, _lineThicknessOverride);
                    break;
                case BearingDrawStatus.Drag:
                    output.SelectPen(PenList.Bearing, _externalDragColour, _lineThicknessOverride);
                    break;
                default:
                    output.SelectPen(PenList.Bearing, _externalColour, _lineThicknessOverride);
                    break;
            }

            // The pen is saved here so the Ledger branch can restore it after switching to the
            // stock black pen.
            Pen sSavedPen = output.CurrentPen;
            output.CurrentBrush = sSolidBrush;
            var sHatchBrush = new HatchBrush(HatchStyle.BackwardDiagonal, new Colour(255, 0, 0));
            // A big bearing being dragged is filled with the stock gray brush instead of the
            // internal colour.
            if (_isBig && _drawStatus == BearingDrawStatus.Drag)
                output.SelectStockObject(StockObject.GrayBrush);
            if (_isBig)
            {
                BigBearingInnerStyle innerStyle = _bigBearingInnerStyle;
                // Default has no drawing of its own. It becomes Solid inside a blow-up and Chevron
                // elsewhere, so DrawBigBearing never receives Default from this call.
                if (innerStyle == BigBearingInnerStyle.Default)
                {
                    innerStyle = _isInBlowUp
                                     ? BigBearingInnerStyle.Solid
                                     : BigBearingInnerStyle.Chevron;
                }

                DrawBigBearing(output,
                               sScaledBoundingRectangle,
                               sScaledBoundingPolygon,
                               innerStyle);
            }
            else
            {
                switch (_bearingSymbol)
                {
                    case BearingSymbol.Arrow:
                        {
                            // Arrow: the rectangle outline is drawn first. The lines that follow
                            // join the corners to the midpoints of the two side edges at half
                            // height, forming the arrow strokes.
                            output.DrawWorldPolygon(sScaledBoundingPolygon);

                            var sHalfForwards = new Vector2(0.0, sScaledBoundingRectangle.Height / 2.0);
                            Vector2 sLeftHalfPoint = sScaledBoundingRectangle.Origin + sHalfForwards;
                            var sPointOffset = new Vector2(sScaledBoundingRectangle.ExtremeX, sLeftHalfPoint.Y);

                            // The first stroke runs from the origin to the side-edge midpoint at
                            // ExtremeX.
                            output.MoveToWorldPosition(sScaledBoundingRectangle.Origin);
                            output.DrawWorldLineTo(sPointOffset);

                            // A zigzag runs from (ExtremeX, Y) to the opposite midpoint, back to
                            // the ExtremeX midpoint and on to (X, ExtremeY).
                            output.MoveToWorldPosition(sScaledBoundingRectangle.ExtremeX, sScaledBoundingRectangle.Y);
                            output.DrawWorldLineTo(sLeftHalfPoint);
                            output.DrawWorldLineTo(sPointOffset);
                            output.DrawWorldLineTo(sScaledBoundingRectangle.X, sScaledBoundingRectangle.ExtremeY);

                            // The last stroke joins the midpoint at X to the Extreme corner.
                            output.MoveToWorldPosition(sLeftHalfPoint);
                            output.DrawWorldLineTo(sScaledBoundingRectangle.Extreme);

                            break;
                        }

                    case BearingSymbol.Wall:
                        {
                            // Concrete
                            DrawConcreteWallBearing(output);
                            break;
                        }

                    case BearingSymbol.BasePlate:
                        {
                            // Base plate: a closed six-point outline hangs _sizeY below the
                            // rectangle's Y edge and is filled with the red hatch brush. For
                            // example, with _size 100 the step is 25 units wide, and with _sizeY
                            // 150 it drops 150 units, rising back to 75 below Y before closing.
                            var sPolyPoints = new Vector2Collection(6);

                            output.CurrentBrush = sHatchBrush;
                            // On the near side the shape starts at the origin and steps in from X.
                            // On the far side it mirrors about the rectangle, starting at ExtremeX
                            // and stepping in from there.
                            if (_memberSide == BearingSide.Near)
                            {
                                sPolyPoints.Add(sScaledBoundingRectangle.Origin);
                                sPolyPoints.Add(new Vector2(sScaledBoundingRectangle.X, sScaledBoundingRectangle.Y - _sizeY * sDrawingScaleXY));
                                sPolyPoints.Add(new Vector2(sScaledBoundingRectangle.X + _size / 4.0 * sDrawingScaleZ, sPolyPoints[1].Y));
                                sPolyPoints.Add(new Vector2(sPolyPoints[2].X, sScaledBoundingRectangle.Y - _sizeY / 2.0 * sDrawingScaleXY));
                                sPolyPoints.Add(new Vector2(sScaledBoundingRectangle.ExtremeX, sScaledBoundingRectangle.Y));
                                // The first point is repeated so the polygon is explicitly closed.
                                sPolyPoints.Add(sPolyPoints[0]);
                            }
                            else
                            {
                                sPolyPoints.Add(new Vector2(sScaledBoundingRectangle.ExtremeX, sScaledBoundingRectangle.Y));
                                sPolyPoints.Add(new Vector2(sPolyPoints[0].X, sScaledBoundingRectangle.Y - _sizeY * sDrawingScaleXY));
                                sPolyPoints.Add(new Vector2(sScaledBoundingRectangle.ExtremeX - _size / 4.0 * sDrawingScaleZ, sPolyPoints[1].Y));
                                sPolyPoints.Add(new Vector2(sPolyPoints[2].X, sScaledBoundingRectangle.Y - _sizeY /  2.0 * sDrawingScaleXY));
                                sPolyPoints.Add(new Vector2(sScaledBoundingRectangle.X, sScaledBoundingRectangle.Y));
                                sPolyPoints.Add(sPolyPoints[0]);
                            }
                            

                            output.DrawWorldPolygon(sPolyPoints);
                            // The fill is reset to the solid internal-colour brush so later shapes
                            // are not hatched.
                            output.CurrentBrush = sSolidBrush;
                            break;
                        }

                    case BearingSymbol.Ledger:
                        {
                            Rectangle sLedgeRectangle;

                            // Ledger: a hatched strip _ledgBaseWidth wide sits outside the
                            // rectangle on the member side. On the near side it ends at X, on the
                            // far side it starts at ExtremeX. It then gets a black edge along its
                            // inner side and one end.
                            if (_memberSide == BearingSide.Near)
                            {
                                sLedgeRectangle = new Rectangle(new Vector2(sScaledBoundingRectangle.X - _ledgBaseWidth * sDrawingScaleZ, sScaledBoundingRectangle.Y - _sizeY * sDrawingScaleXY), 
                                                                new Vector2(sScaledBoundingRectangle.X, sScaledBoundingRectangle.ExtremeY));
                                output.DrawWorldFilledRectangle(sLedgeRectangle, sHatchBrush);
                                // The brush is cleared to the null stock brush and the pen set to
                                // stock black before the two edge lines are drawn.
                                output.SelectStockObject(StockObject.BlackBrush);
                                output.SelectStockObject(StockObject.NullBrush);
                                output.SelectStockObject(StockObject.BlackPen);
                                output.MoveToWorldPosition(sLedgeRectangle.X + sLedgeRectangle.Width,
                                                           sLedgeRectangle.Y);
                                output.DrawWorldLineTo(sLedgeRectangle.X + sLedgeRectangle.Width,
                                                       sLedgeRectangle.Y + sLedgeRectangle.Height);
                                output.DrawWorldLineTo(sLedgeRectangle.X,
                                                       sLedgeRectangle.Y + sLedgeRectangle.Height);

                            }
                            else
                            {
                                sLedgeRectangle = new Rectangle(new Vector2(sScaledBoundingRectangle.ExtremeX, sScaledBoundingRectangle.ExtremeY - _sizeY * sDrawingScaleXY), 
                                                                new Vector2(sScaledBoundingRectangle.ExtremeX + _ledgBaseWidth * sDrawingScaleZ, sScaledBoundingRectangle.ExtremeY));
                                output.DrawWorldFilledRectangle(sLedgeRectangle, sHatchBrush);
                                output.SelectStockObject(StockObject.NullBrush);
                                output.SelectStockObject(StockObject.BlackPen);
                                output.MoveToWorldPosition(sLedgeRectangle.X,
                                                           sLedgeRectangle.Y);
                                output.DrawWorldLineTo(sLedgeRectangle.X,
                                                       sLedgeRectangle.ExtremeY);
                                output.DrawWorldLineTo(sLedgeRectangle.ExtremeX,
                                                       sLedgeRectangle.ExtremeY);
                            }

                            // The saved status pen and the solid brush come back before the
                            // rectangle's X mark is drawn on top of the ledger.
                            output.CurrentPen = sSavedPen;
                            output.CurrentBrush = sSolidBrush;
                            output.DrawXRect(sScaledBoundingRectangle);
                            break;
                        }

                    case BearingSymbol.ConcealedSupport:
                        {
                            // Concealed support is drawn only as the X-marked rectangle, with the
                            // fit count passed through.
                            output.DrawXRect(sScaledBoundingRectangle, _numberFits);
                            break;
                        }

                    case BearingSymbol.ConcealedSupportWithLedger:
                        {
                            Rectangle sLedgerRectangle;

                            if (_memberSide == BearingSide.Near)
                            {
                                // The ledger width is the smaller of _size and _symbolOffset; with
                                // the defaults 100 and 3.5 it is 3.5. Its strip runs from _sizeY
                                // below Y up to Y, on the near or far side.
                                sLedgerRectangle = new Rectangle(
                                    new Vector2(sScaledBoundingRectangle.X - Math.Min(_size, _symbolOffset) * sDrawingScaleZ, sScaledBoundingRectangle.Y - _sizeY * sDrawingScaleXY), sScaledBoundingRectangle.Origin);
                            }
                            else
                            {
                                sLedgerRectangle = new Rectangle(
                                    new Vector2(sScaledBoundingRectangle.ExtremeX, sScaledBoundingRectangle.Y - _sizeY * sDrawingScaleXY), new Vector2(sScaledBoundingRectangle.ExtremeX + Math.Min(_size, _symbolOffset) * sDrawingScaleZ,
                                                                                                                                                       sScaledBoundingRectangle.Y));
                            }
                            // Two X-marked rectangles are drawn: the bearing itself and the ledger
                            // strip, the second with the fit count.
                            output.DrawXRect(sScaledBoundingRectangle);
                            output.DrawXRect(sLedgerRectangle, _numberFits);
                            break;
                        }

                    case BearingSymbol.InternalSupportTop:
                    case BearingSymbol.InternalSupportBottom:
                        // s1 and s2 mark the X and ExtremeX edges. Their shared Y is where the
                        // external-colour shapes begin.
                        Vector2 s1 = new Vector2(sScaledBoundingRectangle.X, 0.0);
                        Vector2 s2 = new Vector2(sScaledBoundingRectangle.ExtremeX, 0.0);


                        // For the top variant, the first third of the height is filled and crossed
                        // with both diagonals, and the shapes below start at that third's far
                        // edge. For the bottom variant they start at Y.
                        if (_bearingSymbol == BearingSymbol.InternalSupportTop)
                        {
                            Rectangle sInternalRectangle = new Rectangle(sScaledBoundingRectangle.Origin,
                                new Vector2(sScaledBoundingRectangle.ExtremeX, sScaledBoundingRectangle.Y + sScaledBoundingRectangle.Height/3.0));
                            output.DrawWorldFilledRectangle(sInternalRectangle, sSolidBrush);
                            output.MoveToWorldPosition(sInternalRectangle.X, sInternalRectangle.Y);
                            output.DrawWorldLineTo(sInternalRectangle.ExtremeX, sInternalRectangle.ExtremeY);
                            output.MoveToWorldPosition(sInternalRectangle.ExtremeX, sInternalRectangle.Y);
                            output.DrawWorldLineTo(sInternalRectangle.X, sInternalRectangle.ExtremeY);
                            s1.Y = s2.Y = sInternalRectangle.ExtremeY;
                        }
                        else
                        {
                            s1.Y = s2.Y = sScaledBoundingRectangle.Y;
                        }

                        // An I-shaped figure in the external colour: a band 10 units deep at s1.Y,
                        // a band 10 units deep ending at ExtremeY, and an 8-unit-wide stem centred
                        // between them. For example, with centre X 50 the stem spans X 46 to 54.
                        Brush sBrush = new SolidBrush(_externalColour);
                        output.CurrentBrush = sBrush;
                            
                        Rectangle sRectangle = new Rectangle(s1, new Vector2(s2.X, s1.Y + 10.0));

                        output.DrawWorldFilledRectangle(sRectangle, sBrush);

                        sRectangle = new Rectangle(new Vector2(s1.X, sScaledBoundingRectangle.ExtremeY - 10.0),
                            new Vector2(s2.X, sScaledBoundingRectangle.ExtremeY));

                        output.DrawWorldFilledRectangle(sRectangle, sBrush);

                        sRectangle = new Rectangle(new Vector2(sScaledBoundingRectangle.Centre.X - 4.0, s1.Y),
                            new Vector2(sScaledBoundingRectangle.Centre.X + 4.0, sScaledBoundingRectangle.ExtremeY));

                        output.DrawWorldFilledRectangle(sRectangle, sBrush);

                        // The solid internal-colour brush is restored after the external-colour
                        // fill.
                        output.CurrentBrush = sSolidBrush;

                        break;
                }
            }

            // The extra diagram adds a row of mini symbols, chosen by bearing type, next to the
            // main symbol. It is drawn after either the big or the small symbol.
            if (_showExtraBearingDiagram)
            {
                // Apparently swung and and resist aren't the only two types of bearing symbol we show like this.

                // As well as this we can show a mini section of the symbol below the bearing.
                // We split the bearing in to sections and make a sequential line based on the previous picture.

                Rectangle sBoundsToDrawIn = new Rectangle(Vector2.Zero, Vector2.Zero);

                // Three mini symbols are drawn by default. If each would be wider than
                // _maxDiameter, the count becomes the whole number that fits instead. For example,
                // width 300 and maximum 66.6667 give 100 > 66.6667, so the count becomes (int)4.49
                // = 4 and each is 75 wide. The new count is always at least 3, so the division
                // never sees zero.
                int sNumberToDraw = 3;
                double sEachBearingBoundingRectangleWidth = _boundingRectangle.Width / sNumberToDraw;

                if (sEachBearingBoundingRectangleWidth > _maxDiameter)
                {
                    sNumberToDraw = (int)(_boundingRectangle.Width/_maxDiameter);
                    sEachBearingBoundingRectangleWidth = _boundingRectangle.Width / sNumberToDraw;
                }


                #region Build the base of the symbol to copy

                sBoundsToDrawIn.X = sScaledBoundingRectangle.X;
                sBoundsToDrawIn.Width = sScaledBoundingRectangle.Width;

                // The row starts at ExtremeY for most symbols. For a base plate it starts at Y.
                // Its height equals one mini symbol's width.
                if (_bearingSymbol != BearingSymbol.BasePlate)
                {
                    sBoundsToDrawIn.Y = sScaledBoundingRectangle.ExtremeY;
                    sBoundsToDrawIn.Height = sEachBearingBoundingRectangleWidth * sDrawingScaleXY;
                }
                else
                {
                    sBoundsToDrawIn.Y = sScaledBoundingRectangle.Y;
                    sBoundsToDrawIn.Height = sEachBearingBoundingRectangleWidth * sDrawingScaleXY;

                }
                #endregion

                switch (_bearingType)
                {
                    case BearingType.Normal:
                        //Circle
                        output.MoveToWorldPosition(sBoundsToDrawIn.X, sBoundsToDrawIn.Y);
                        
                        // Normal: ellipses as wide and high as one mini symbol are placed side by
                        // side, each shifted by that width.
                        Rectangle sEllipseBounds = new Rectangle(sBoundsToDrawIn.Origin, new Size(sEachBearingBoundingRectangleWidth * sDrawingScaleZ, sBoundsToDrawIn.Height));
                        
                        for(int sIdx = 1; sIdx <= sNumberToDraw; sIdx ++)
                        {
                            output.DrawWorldEllipse(sEllipseBounds);
                            sEllipseBounds.X += sEachBearingBoundingRectangleWidth * sDrawingScaleZ;
                        }

                        break;
                    case BearingType.Swung:
                        //Two vertical lines through rectangle
                        output.MoveToWorldPosition(sBoundsToDrawIn.X, sBoundsToDrawIn.ExtremeY);

                    for (int sIdx = 1; sIdx <= sNumberToDraw; sIdx++)
                        {
                            output.DrawWorldLineTo(sBoundsToDrawIn.X + (sIdx * sEachBearingBoundingRectangleWidth),
                                                   sBoundsToDrawIn.Y);
                            output.MoveToWorldPosition(sBoundsToDrawIn.X + (sIdx * sEachBearingBoundingRectangleWidth),
                                                       sBoundsToDrawIn.ExtremeY);
                        }
                        break;
                    case BearingType.Resist:
                        //Block (for the Moment)
                        sBoundsToDrawIn = new Rectangle(_boundingRectangle.Origin,
                            new Vector2(_boundingRectangle.ExtremeX,
                            _boundingRectangle.Y - _boundingRectangle.Width / 2.0 * sDrawingScaleXY));
                        output.DrawWorldFilledRectangle(sBoundsToDrawIn, output.CurrentBrush);
                        break;
                    case BearingType.Block:

                        #region Reposition the bounds

                        // Block moves the bounds to start at ExtremeX, one row of mini symbols
                        // past ExtremeY. The ellipses are then stacked one per step, each moved
                        // back along Y by one mini-symbol width.
                        if (_bearingSymbol != BearingSymbol.BasePlate)
                        {
                            sBoundsToDrawIn = new Rectangle(new Vector2(_boundingRectangle.ExtremeX, _boundingRectangle.ExtremeY + sNumberToDraw * sEachBearingBoundingRectangleWidth * sDrawingScaleXY)
                                , new Size(_boundingRectangle.Width + sEachBearingBoundingRectangleWidth * sDrawingScaleZ, _boundingRectangle.Height));
                        }
                        else
                        {
                            sBoundsToDrawIn = new Rectangle(new Vector2(_boundingRectangle.ExtremeX, _boundingRectangle.ExtremeY + sNumberToDraw * sEachBearingBoundingRectangleWidth * sDrawingScaleXY),
                                new Vector2(_boundingRectangle.ExtremeX + sEachBearingBoundingRectangleWidth * sDrawingScaleZ, _boundingRectangle.ExtremeY));
                        }
                
                        #endregion

                        #region Output string cloud graphical for now


                        output.MoveToWorldPosition(sBoundsToDrawIn.Origin);

                        Rectangle sEllipseToDraw = new Rectangle(sBoundsToDrawIn.Origin,
                                                                 new Vector2(
                                                                     sBoundsToDrawIn.X + sEachBearingBoundingRectangleWidth * sDrawingScaleZ,
                                                                     sBoundsToDrawIn.Y - sEachBearingBoundingRectangleWidth * sDrawingScaleXY));

                        for (int sIdx = 1; sIdx <= sNumberToDraw; sIdx++)
                        {
                            output.DrawWorldEllipse(sEllipseToDraw);
                            sEllipseToDraw.Y -= sEachBearingBoundingRectangleWidth * sDrawingScaleXY;
                        }
                        #endregion
                        break;
                }
            }
            
            // The null stock pen and brush are selected at the end so this bearing's pen and fill
            // do not carry over to the next drawing on the same output.
            output.SelectStockObject(StockObject.NullPen);
            output.SelectStockObject(StockObject.NullBrush);
        }

        /// <summary>
        /// Gets the extents.
        /// </summary>
        /// <returns></returns>
        public Rectangle GetExtents()
        {
            // The extents start as a zero-size rectangle at the extra diagram's bottom point. They
            // then grow to include the four edge midpoints, so the result covers both the
            // rectangle and the space the extra diagram may use.
            Vector2 sExtraDrawingAdjustment = FindExtraPoint(ObjectPoint.Bottom);
            Rectangle sRect = new Rectangle(sExtraDrawingAdjustment, sExtraDrawingAdjustment);
            sRect = sRect.Union(FindPoint(ObjectPoint.Left));
            sRect = sRect.Union(FindPoint(ObjectPoint.Top));
            sRect = sRect.Union(FindPoint(ObjectPoint.Right));
            sRect = sRect.Union(FindPoint(ObjectPoint.Bottom));
            return sRect;
        }

        /// <summary>
        /// Finds the extra point.
        /// </summary>
        /// <param name="pointType">Type of the point.</param>
        /// <returns></returns>
        public Vector2 FindExtraPoint(ObjectPoint pointType)
        {
            Vector2 sPos;

            #region Copy from Draw
            
            // The mini-symbol count and width are worked out the same way as in Draw, whether or
            // not the extra diagram is shown.
            int sNumberToDraw = 3;
            double sEachBearingBoundingRectangleWidth = _boundingRectangle.Width / sNumberToDraw;
            double sYPos = 0.0;
            
            switch (pointType)
            {
                case ObjectPoint.Top:
                case ObjectPoint.Left:
                case ObjectPoint.Right:
                case ObjectPoint.DefinitivePoint:
                    // Positions on the rectangle itself are delegated unchanged to FindPoint.
                    sPos = FindPoint(pointType);
                    break;

                case ObjectPoint.Bottom:
                case ObjectPoint.BottomExtents:

                    if (sEachBearingBoundingRectangleWidth > _maxDiameter)
                    {
                        sNumberToDraw = (int)(_boundingRectangle.Width / _maxDiameter);
                        sEachBearingBoundingRectangleWidth = _boundingRectangle.Width / sNumberToDraw;
                    }

                    // Below the rectangle by one mini-symbol width, except for base plates, where
                    // sYPos stays 0.0. For example, width 300, maximum 66.6667 and ExtremeY 40
                    // give 40 + 75 = 115.
                    if (_bearingSymbol != BearingSymbol.BasePlate)
                    {
                        sYPos = _boundingRectangle.ExtremeY + sEachBearingBoundingRectangleWidth;
                    }

                    sPos = new Vector2(_boundingRectangle.X + _boundingRectangle.Width / 2.0, sYPos);

                    if (pointType == ObjectPoint.Bottom)
                    {
                        sPos.Y = sYPos;
                    }
                    else if (pointType == ObjectPoint.BottomExtents)
                    {
                        // BottomExtents takes the Y halfway between the rectangle's Y and the
                        // extra bottom. In the example above, with Y 0, that is 115 / 2 = 57.5.
                        sPos.Y = _boundingRectangle.Y + ((sYPos - _boundingRectangle.Y) / 2.0);
                    }
                    else
                    {
                        sPos.Y = 0.0;
                    }
                    break;

                default:
                    // Point types not listed give the zero vector.
                    sPos = Vector2.Zero;
                    break;
            }
            #endregion

            return sPos;
        }

        /// <summary>
        /// Finds the point.
        /// </summary>
        /// <param name="pointType">Type of the point.</param>
        /// <returns></returns>
        public Vector2 FindPoint(ObjectPoint pointType)
        {
            // Positions come straight from the stored bounding rectangle: the midpoints of its
            // edges or its centre. BottomExtents also gives the centre, unlike FindExtraPoint.
            Vector2 sPos;
            switch (pointType)
            {
                case ObjectPoint.Left:
                    sPos = new Vector2(_boundingRectangle.X, _boundingRectangle.Centre.Y);
                    break;

                case ObjectPoint.Right:
                    sPos = new Vector2(_boundingRectangle.ExtremeX, _boundingRectangle.Centre.Y);
                    break;

                case ObjectPoint.DefinitivePoint:
                    sPos = _boundingRectangle.Centre;
                    break;

                case ObjectPoint.Top:
                    sPos = new Vector2(_boundingRectangle.Centre.X, _boundingRectangle.Y);
                    break;

                case ObjectPoint.Bottom:
                    sPos = new Vector2(_boundingRectangle.Centre.X, _boundingRectangle.ExtremeY);
                    break;

                case ObjectPoint.BottomExtents:
                    sPos = _boundingRectangle.Centre;
                    break;

                default:
                    sPos = Vector2.Zero;
                    break;
            }

            return sPos;
        }

        public void Transform(TransformationMatrix2 transform)
        {
            // The rectangle, centre and corner points are each transformed, rather than the
            // corners being rebuilt through the BoundingRectangle setter. The world bounds are
            // then refreshed from the transformed corners.
            _boundingRectangle = transform.Transform(_boundingRectangle);
            _centrePoint = transform.Transform(_centrePoint);
            _boundingPoints = transform.Transform(_boundingPoints);
            UpdateWorldBounds(_boundingPoints, true);
        }

        public void ApplyStyleOverride(DimensionStyleOverride styleOverride, ColourParser colours)
        {
            Colour newInternalColour;
            // BoxColour replaces the fill colour only when the override defines it; otherwise the
            // current colour stays.
            if (styleOverride.TryGetColourProperty("BoxColour", colours, out newInternalColour))
            {
                _internalColour = newInternalColour;
            }

            Colour newExternalColour;
            // LineColour sets the normal, drag and highlight line colours together, so the bearing
            // draws in the override colour whatever its draw status.
            if (styleOverride.TryGetColourProperty("LineColour", colours, out newExternalColour))
            {
                _externalColour = newExternalColour;
                _externalDragColour = newExternalColour;
                _externalHiLiteColour = newExternalColour;
            }

            double lineThickness;
            // The thickness is multiplied by a fixed factor and kept as the override Draw passes
            // to SelectPen. Without this property the override stays as it was, null by default.
            if (styleOverride.TryGetSizeProperty("LineThickness", out lineThickness))
            {
                _lineThicknessOverride = lineThickness * 2834.645669291339;
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // The reference number is formatted with the current culture, unlike LogId.
            return string.Format("Bearing[{0}]", _refId);
        }

        #region Private functions

        /// <summary>
        /// Draws the concrete wall bearing.
        /// </summary>
        private void DrawConcreteWallBearing(OutputContext output)
        {
            // The same fixed 1.0 scales as Draw are used, so the scaled outline here matches the
            // stored corners.
            double sDrawingScaleXY = 1.0; // This is hardwired at present
            double sDrawingScaleZ = 1.0;  // This is hardwired at present

            Rectangle sScaledBoundingRectangle = _boundingRectangle;
            sScaledBoundingRectangle.Scale(sDrawingScaleZ, sDrawingScaleXY);
            Vector2Collection sScaledBoundingPolygon = _boundingPoints.ScaleTo(new Vector2(sDrawingScaleZ, sDrawingScaleXY));
            output.DrawWorldPolygon(sScaledBoundingPolygon);

            double sWidth = sScaledBoundingRectangle.Width;
            double sHeight = sScaledBoundingRectangle.Height;

            // The four triangle positions are offsets from the (X, ExtremeY) corner, given as
            // fractions of width and height. For example, width 100 and height 200 put the first
            // at (59, -106) from that corner.
            var sSegmentBaseLine = new Vector2(_boundingRectangle.X, _boundingRectangle.ExtremeY);
            var sTriangleInfo = new List<Vector2>(4);
            sTriangleInfo.Add(sSegmentBaseLine.Add(new Vector2(0.59 * sWidth, -0.53 * sHeight)));
            sTriangleInfo.Add(sSegmentBaseLine.Add(new Vector2(0.18 * sWidth, -0.73 * sHeight)));
            sTriangleInfo.Add(sSegmentBaseLine.Add(new Vector2(0.06 * sWidth, -0.20 * sHeight)));
            sTriangleInfo.Add(sSegmentBaseLine.Add(new Vector2(0.69 * sWidth, -0.12 * sHeight)));

            // Both triangle dimensions and both circle radii come from the height only. Height 200
            // gives triangles 22 by 32 and radii 6.4 and 5.
            double sTriangleHeight = 0.11 * sHeight;
            double sTriangleWidth = 0.16 * sHeight;

            double sCircleRadius = 0.032 * sHeight;
            double sSmallCircleRadius = 0.025 * sHeight;

            // The circle offsets derive from the triangle size. With height 200 the larger circle
            // sits (26.62, -27.2) and the smaller (17.6, -38.4) from each triangle's point.
            Vector2 sCircleOffset = new Vector2(1.21 * sTriangleHeight, -0.85 * sTriangleWidth);
            Vector2 sSmallCircleOffset = new Vector2(1.6 * sTriangleHeight * 0.5, -1.2 * sTriangleWidth);

            // Each of the four points gets one triangle and two circles.
            foreach (Vector2 sSegment in sTriangleInfo)
            {
                Vector2 circleCentre = sSegment.Add(sCircleOffset);
                Vector2 smallCircleCentre = sSegment.Add(sSmallCircleOffset);

                output.DrawIsosTriangle(sSegment, sTriangleHeight, sTriangleWidth);

                output.DrawWorldCircle(circleCentre, sCircleRadius);
                output.DrawWorldCircle(smallCircleCentre, sSmallCircleRadius);
            }
        }

        /// <summary>
        /// Draws the big bearing.
        /// </summary>
        /// <param name="output">The output.</param>
        /// <param name="boundingRectangle">The bounding rectangle.</param>
        /// <param name="boundingPoints">The bounding points.</param>
        /// <param name="innerStyle">The inner style.</param>
        private void DrawBigBearing(OutputContext output, Rectangle boundingRectangle, Vector2Collection boundingPoints, BigBearingInnerStyle innerStyle)
        {
            // Solid fills the rectangle and returns early, so it gets no polygon outline. Every
            // other style draws the outline first. A style with no case below, such as Default,
            // gets only that outline.
            if (innerStyle == BigBearingInnerStyle.Solid)
            {
                DrawSolidInner(output, boundingRectangle);
                return;
            }

            output.DrawWorldPolygon(boundingPoints);

            switch (innerStyle)
            {
                case BigBearingInnerStyle.X:
                    DrawCrossedInner(output, boundingRectangle, boundingPoints);
                    break;

                case BigBearingInnerStyle.Hatched:
                    DrawHatchedInner(output, boundingRectangle, boundingPoints, true);
                    break;

                case BigBearingInnerStyle.RevHatched:
                    DrawHatchedInner(output, boundingRectangle, boundingPoints, false);
                    break;

                case BigBearingInnerStyle.Chevron:
                    DrawChevronInner(output, boundingRectangle);
                    break;
            }
        }


        /// <summary>
        /// Draws the solid inner.
        /// </summary>
        /// <param name="output">The output.</param>
        /// <param name="boundingRectangle">The bounding rectangle.</param>
        private void DrawSolidInner(OutputContext output, Rectangle boundingRectangle)
        {
            // The stock gray brush is selected first; both the frame and the fill then use it as
            // the current brush.
            output.SelectStockObject(StockObject.GrayBrush);
            output.FrameRectangle(boundingRectangle, output.CurrentBrush);
            output.DrawWorldFilledRectangle(boundingRectangle, output.CurrentBrush);
        }

        /// <summary>
        /// Draws the crossed inner.
        /// </summary>
        /// <param name="output">The output.</param>
        /// <param name="boundingRectangle">The bounding rectangle.</param>
        /// <param name="boundingPoints">The bounding points.</param>
        private void DrawCrossedInner(OutputContext output, Rectangle boundingRectangle, Vector2Collection boundingPoints)
        {
            // X crosses two hatch passes, one in each diagonal direction, within the same outline.
            DrawHatching(output, boundingRectangle, boundingPoints, true);
            DrawHatching(output, boundingRectangle, boundingPoints, false);
        }

        /// <summary>
        /// Draws the hatched inner.
        /// </summary>
        /// <param name="output">The output.</param>
        /// <param name="boundingRectangle">The bounding rectangle.</param>
        /// <param name="boundingPoints">The bounding points.</param>
        /// <param name="leftToRight">if set to <c>true</c> [left to right].</param>
        private void DrawHatchedInner(OutputContext output, Rectangle boundingRectangle, Vector2Collection boundingPoints, bool leftToRight)
        {
            DrawHatching(output, boundingRectangle, boundingPoints, leftToRight);
        }

        /// <summary>
        /// Draws the chevron inner.
        /// </summary>
        /// <param name="output">The output.</param>
        /// <param name="boundingRectangle">The bounding rectangle.</param>
        private void DrawChevronInner(OutputContext output, Rectangle boundingRectangle)
        {
            // Three boundary lines built from the rectangle's named corner properties. The chevron
            // strokes are clipped against them.
            LineEquation2 leftLine = new LineEquation2(boundingRectangle.Origin, boundingRectangle.YExtremeX);
            LineEquation2 topLine = new LineEquation2(boundingRectangle.Origin, boundingRectangle.XExtremeY);
            LineEquation2 rightLine = new LineEquation2(boundingRectangle.Extreme, boundingRectangle.YExtremeX);

            // Chevron spacing is 2.36 times the height, but never below 236. Height 50 gives 236
            // and height 200 gives 472. The lines are set at 45 degrees, so each step shifts them
            // by spacing × sin 45°, about 166.9 for 236.
            double sSize = (Math.Max(236.0, boundingRectangle.Height * 2.36));
            double sAngle = LormeNix.Reporting.Utilities.MathHelper.Angle.DegreesToRadians(45.0);
            double sStepX = sSize * Math.Sin(sAngle);

            Vector2 startPosition = boundingRectangle.XExtremeY;
            LineEquation2 sLeft;
            // Two lines start from the XExtremeY corner at -45 and +45 degrees. Each pass draws
            // from the current start position to where these lines meet the boundary lines.
            LineEquation2.CalcLinePointAngle(out sLeft, startPosition, -sAngle, 0);
            LineEquation2 sRight;
            LineEquation2.CalcLinePointAngle(out sRight, startPosition, sAngle, 0);

            bool isFirstStep = true;
            Vector2 sIntersection;
            // The loop runs while the start position is still before ExtremeX, and moves it on by
            // one spacing per pass.
            while (startPosition.X < boundingRectangle.ExtremeX)
            {
                if (LineEquation2.IntersectLines(out sIntersection, sLeft, leftLine))
                {
                    // The -45° stroke ends on leftLine if that crossing lies within ExtremeX,
                    // otherwise on rightLine. If the lines do not intersect, no stroke is drawn.
                    if (sIntersection.X <= boundingRectangle.ExtremeX)
                    {
                        output.MoveToWorldPosition(startPosition);
                        output.DrawWorldLineTo(sIntersection);
                    }
                    else
                    {
                        if (LineEquation2.IntersectLines(out sIntersection,
                                                         sLeft, rightLine))
                        {
                            output.MoveToWorldPosition(startPosition);
                            output.DrawWorldLineTo(sIntersection);
                        }
                    }
                }

                // The +45° stroke is skipped on the first pass only, so the first start position
                // gets a single stroke.
                if (isFirstStep)
                {
                    isFirstStep = false;
                }
                else
                {
                    if (LineEquation2.IntersectLines(out sIntersection, sRight, leftLine))
                    {
                        // The +45° stroke ends on leftLine if that crossing lies beyond X,
                        // otherwise on topLine.
                        if (sIntersection.X > boundingRectangle.X)
                        {
                            output.MoveToWorldPosition(startPosition);
                            output.DrawWorldLineTo(sIntersection);
                        }
                        else
                        {
                            if (LineEquation2.IntersectLines(out sIntersection,
                                                             sRight, topLine))
                            {
                                output.MoveToWorldPosition(startPosition);
                                output.DrawWorldLineTo(sIntersection);
                            }
                        }
                    }
                }

                // The two lines' distances move by sStepX in opposite directions as the start
                // moves by sSize, so the next pair of strokes begins one spacing further along.
                sLeft.Distance += sStepX;
                sRight.Distance -= sStepX;
                startPosition.X += sSize;
            }
        }

        /// <summary>
        /// Draws the hatching.
        /// </summary>
        /// <param name="output">The output.</param>
        /// <param name="boundingRectangle">The bounding rectangle.</param>
        /// <param name="boundingPoints">The bounding points.</param>
        /// <param name="leftToRight">if set to <c>true</c> [left to right].</param>
        private void DrawHatching(OutputContext output, Rectangle boundingRectangle, Vector2Collection boundingPoints, bool leftToRight)
        {
            // Line spacing is 12 points in world units, divided by sin 45° so the gap measured
            // across the 45° lines stays at that size. A 12-unit gap gives about 16.97 along X.
            double sSize = output.ConvertPointsToWorldUnits(12.0);
            output.SelectPen(PenList.Timber, _externalColour, PenType.Null);

            Vector2 startingPoint;
            Vector2 finishingPoint;
            double sAngle;
            // Left-to-right starts at (ExtremeX, Y) and runs toward (X, ExtremeY). The spacing is
            // made negative, so the start moves toward smaller X. The other direction starts at
            // the origin, moves toward larger X and uses the opposite angle.
            if (leftToRight)
            {
                startingPoint = new Vector2(boundingRectangle.ExtremeX, boundingRectangle.Y);
                finishingPoint = new Vector2(boundingRectangle.X, boundingRectangle.ExtremeY);
                sAngle = LormeNix.Reporting.Utilities.MathHelper.Angle.DegreesToRadians(45.0);
                sSize /= (Math.Sin(LormeNix.Reporting.Utilities.MathHelper.Angle.DegreesToRadians(45.0)) * -1.0);
            }
            else
            {
                startingPoint = new Vector2(boundingRectangle.X, boundingRectangle.Y);
                finishingPoint = new Vector2(boundingRectangle.ExtremeX, boundingRectangle.ExtremeY);
                sAngle = -LormeNix.Reporting.Utilities.MathHelper.Angle.DegreesToRadians(45.0);
                sSize /= Math.Sin(LormeNix.Reporting.Utilities.MathHelper.Angle.DegreesToRadians(45.0));
            }

            bool sKeepDrawing = true;

            var sLineSegments = new List<LineSegment2>();

            LineEquation2 sLine;

            while (sKeepDrawing)
            {
                // The start is moved before the first line is built, so no line passes through the
                // starting corner itself.
                startingPoint.X += sSize;
                LineEquation2.CalcLinePointAngle(out sLine, startingPoint, sAngle, 0.0);

                Vector2Collection sIntersections;
                // Intersections with the corner polygon are paired from the end of the list
                // backwards, each pair becoming one segment. With three hits, [2] and [1] pair up
                // and [0] is left unpaired.
                for (int max = LineEquation2.IntersectLineWithPolygon(out sIntersections, sLine, boundingPoints, boundingPoints.Count, 1.0); max > 1; max -= 2)
                {
                    sLineSegments.Add(new LineSegment2(sIntersections[max - 1], sIntersections[max - 2]));
                }

                // Drawing continues while the finishing corner lies below the current line, that
                // is, while the distance is negative. So the last line built is the first one that
                // reaches or passes that corner.
                sKeepDrawing = (LineEquation2.GetLineDistAbovePoint(sLine, finishingPoint) < 0.0);
            }

            // All segments are collected first and drawn in one pass after the loop, each with its
            // own move and line.
            foreach (LineSegment2 sLineSegment in sLineSegments)
            {
                output.MoveToWorldPosition(sLineSegment.Start);
                output.DrawWorldLineTo(sLineSegment.End);
            }
        }

        #endregion


        public string LogId
        {
            // Invariant two-digit log identifier: 5 becomes "#05" and the unset -1 becomes "#-01".
            get { return String.Format(CultureInfo.InvariantCulture, "#{0:D2}", _refId); }
        }

        public string ObjectType
        {
            get { return "Bearing"; }
        }

        public void DumpState(Log output)
        {
            // Geometry is always written. The remaining settings and colours are only written when
            // the log is verbose.
            output.WriteVerticies("Bounding Points", _boundingPoints);
            output.WriteRectangleField("Bounding Rect", _boundingRectangle);
            output.WritePositionField("Centre", _centrePoint);

            output.WriteDistanceField("Width", _width);
            output.WriteDistanceField("Height", _height);
            output.WriteAngleField("Angle", _angle);

            if (output.Options.IsVerbose)
            {
                output.WriteDistanceField("Symbol Offset", _symbolOffset);
                output.WriteDistanceField("Ledge Base Width", _ledgBaseWidth);
                output.WriteDistanceField("Size Y", _sizeY);
                output.WriteDistanceField("Size", _size);
                output.WriteIntField("Number of Fits", _numberFits);
                output.WriteBoolField("Is Big", _isBig);
                output.WriteBoolField("Show Extra", _showExtraBearingDiagram);
                output.WriteDistanceField("Maximum Diameter", _maxDiameter);
                output.WriteEnumField("Side", _memberSide);
                output.WriteEnumField("Symbol", _bearingSymbol);
                output.WriteEnumField("Type", _bearingType);
                output.WriteEnumField("Draw Status", _drawStatus);
                output.WriteColourField("Internal Colour", _internalColour);
                output.WriteColourField("External Colour", _externalColour);
                output.WriteColourField("External Highlight Colour", _externalHiLiteColour);
                output.WriteColourField("External Drag Colour", _externalDragColour);
                output.WriteIntField("Joint ID", _jointId);
                output.WriteIntField("Master Joint ID", _masterJointId);
                output.WriteEnumField("SupportType", _supportType);
            }
        }
    }
}
