/*
 * Models one connector plate or splice board of a frame diagram as an interactive artefact,
 * keeping its outline in internal drawing units and rendering it onto an OutputContext.
 * InitialisePlateInfo loads the outline, reference point, offset dimension pairs, highest CSI line
 * and optional tooth and QC data, scaling each by the output units with Y negated. The Update
 * methods, InitialiseItemColours, InitialiseBlowupNodeStyle and ApplyStyleOverrides then set
 * display flags and colours, and style overrides set lock flags so later option colours cannot
 * replace them. Draw renders the plate, DrawQCDetail adds the QC overlay, and the Find and Try
 * helpers answer geometric and per-member queries from the same stored points.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
	/// <summary>
	/// Flags, colours and geometry set through the Initialise and Update calls take effect only
	/// when Draw or DrawQCDetail next reads them.
	/// </summary>
	internal class Plate : PassiveInteractive, ILoggable
	{
		#region Fields

		// reused constants
		private static readonly double _qcToleranceCircleDiameter = 6.35; // = 0.25 inch in millimeters
		/// <summary>
		/// Smaller QC circle used for the main diagram legend style: 6.35 × 0.75 = 4.7625 mm.
		/// </summary>
		private static readonly double _qcToleranceCircleDiameterReduced = _qcToleranceCircleDiameter * 0.75;
		private static readonly double _qcRotationToleranceLineLength = 76.19999999999999; // = 3.00 inch in millimeters
		private static readonly double _defaultPlateGridSpacing = 25.4; // = 1.0 inch in millimetres

		// constants based on settings from diagram options
		private LormeNix.Reporting.Utilities.MathHelper.Vector2Collection _polygonPoints;
		/// <summary>
		/// Stored as consecutive start/end pairs; TryFindOffsetDimensions reads pair n from indices
		/// 2n−2 and 2n−1.
		/// </summary>
		private LormeNix.Reporting.Utilities.MathHelper.Vector2Collection _offsetDimensions;
		private bool _showTeeth;
		private string _name;
		private string _plateType;
		private string _description;
		private bool _showHighestCSILine;
		/// <summary>
		/// Also consecutive pairs, each drawn as a separate segment when ShowHighestCSILine is set.
		/// </summary>
		private LormeNix.Reporting.Utilities.MathHelper.Vector2Collection _highestCSILinePoints;
		private bool _showGrid;
		/// <summary>
		/// Distance between grid lines; UpdateShowGrid replaces values within 1.0 of zero with the
		/// one-inch default.
		/// </summary>
		private double _gridSpacing;

		// fields
		private FrameOutputContext _outputContext;
		private int _jointId;
		private bool _isFlatJoint;
		private bool _isInverted;
		private bool _isBoard;
		private BoardInfo _boardInfo;
		private Vector2 _referencePoint;
		/// <summary>
		/// Starts at -1; the PlateJointId setter mirrors changes into InteractiveId.
		/// </summary>
		private int _plateJointId;
		private bool _showOffsetOrigin;
		private bool _isJointerPlate;
		/// <summary>
		/// Blowup node size, kept by later InitialiseBlowupNodeStyle calls once a locator style
		/// override has set it.
		/// </summary>
		private double _blowupNodeSize;
		private PlateReferenceSymbol _blowupNodeSymbol;
		private Colour _blowupNodeLineColour;
		private bool _isStructural;
		private Colour _internalColour;
		private Colour _externalColour;
		private bool _isHighlighted;
		private Colour _highlightExternalColour;
		private Colour _highlightInternalColour;
		private Colour _highestCSIShearLineColour;

		// QC fields
		private IEnumerable<ITeethData> _memberToothData;
		/// <summary>
		/// Set only when the data passed to InitialisePlateInfo implements IPlateQCData.
		/// </summary>
		private bool _hasQCData;
		private double _maximumRotationAngle;
		private double _minimumRotationAngle;
		private List<MemberDefect> _memberDefects;
		private LormeNix.Reporting.Utilities.MathHelper.Vector2Collection _misplacementPolygon0;
		private LormeNix.Reporting.Utilities.MathHelper.Vector2Collection _misplacementPolygon20;
		private double _jointStressIndex;
		private double _fabricationTolerance;
		private int _messageCode;

		// colour override fields
		private bool _areExternalColoursOverridden;
		/// <summary>
		/// Each override flag is set by ApplyStyleOverrides and makes the matching Update call
		/// leave that colour unchanged.
		/// </summary>
		private bool _areInternalColoursOverridden;
		/// <summary>
		/// Null unless a style override supplies a thickness; the value is passed straight to
		/// SelectPen for outline or inner lines.
		/// </summary>
		private double? _externalThicknessOverride;
		private double? _internalThicknessOverride;
		private bool _isBlowupNodeLineColourOverridden;
		private bool _isBlowupNodeSizeOverridden;
		/// <summary>
		/// Per-item colours chosen by InitialiseItemColours; where they hold a colour it takes
		/// precedence over the option colours in GetExternalLineColour and GetInternalLineColour.
		/// </summary>
		private ItemColours _normalItemColours;
		private ItemColours _highlightItemColours;

		#endregion Fields

		#region Properties

		// basic properties
		public LormeNix.Reporting.Utilities.MathHelper.Vector2Collection PolygonPoints
		{
			get { return _polygonPoints; }
		}

		public string Name
		{
			get { return _name; }
		}

		public string Type
		{
			get { return _plateType; }
		}

		public string Description
		{
			get { return _description; }
		}

		public bool ShowHighestCSILine
		{
			get
			{
				return _showHighestCSILine;
			}
			set
			{
				_showHighestCSILine = value;
			}
		}

		public bool IsStructural
		{
			get { return _isStructural; }
		}

		public bool IsInverted
		{
			get
			{
				return _isInverted;
			}
			set
			{
				_isInverted = value;
			}
		}

		public int JointId
		{
			get
			{
				return _jointId;
			}
			set
			{
				_jointId = value;
			}
		}

		public int PlateJointId
		{
			get
			{
				return _plateJointId;
			}

			set
			{
				// Only a change updates InteractiveId, so assigning the initial -1 again leaves
				// InteractiveId as it was; the id is written with invariant culture, e.g. 7
				// becomes "7".
				if (_plateJointId != value)
				{
					_plateJointId = value;
					InteractiveId = _plateJointId.ToString(CultureInfo.InvariantCulture);
				}
			}
		}

		public bool IsBoard
		{
			get
			{
				return _isBoard;
			}
			set
			{
				_isBoard = value;
			}
		}

		public LormeNix.Reporting.Utilities.MathHelper.Vector2 ReferencePoint
		{
			get { return _referencePoint; }
			set { _referencePoint = value; }
		}

		// QC info
		public bool HasToothCountData
		{
			// A null or empty tooth list both report false; Any() walks the sequence on each call.
			get { return _memberToothData != null && _memberToothData.Any(); }
		}

		public bool HasQCData
		{
			get { return _hasQCData; }
		}

		public double JointStressIndex
		{
			get { return _jointStressIndex; }
		}

		public double FabricationTolerance
		{
			get { return _fabricationTolerance; }
		}

		public double QCToleranceCircleDiameter
		{
			get { return _qcToleranceCircleDiameter; }
		}

		public double QCMessageCode
		{
			get { return _messageCode; }
		}

		public double QCMinimumRotationAngle
		{
			get { return _minimumRotationAngle; }
		}

		public double QCMaximumRotationAngle
		{
			get { return _maximumRotationAngle; }
		}

		public bool IsHighlighted
		{
			get
			{
				return _isHighlighted;
			}
			set
			{
				_isHighlighted = value;
			}
		}

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Creates empty collections so Draw, TryFindOffsetDimensions and DumpState work before
		/// initialisation, and sets defaults that the option calls later replace.
		/// </summary>
		public Plate(FrameOutputContext outputContext)
			: base(ArtefactType.kPlateArtefact)
		{
			_outputContext = outputContext;
			_polygonPoints = new LormeNix.Reporting.Utilities.MathHelper.Vector2Collection();
			_offsetDimensions = new LormeNix.Reporting.Utilities.MathHelper.Vector2Collection();
			_highestCSILinePoints = new LormeNix.Reporting.Utilities.MathHelper.Vector2Collection();

			// these will be overridden by the options (and need a value here for testing)
			_showTeeth = false;
			_showGrid = false;
			_gridSpacing = _defaultPlateGridSpacing;

			_isInverted = false;
			_isBoard = false;

			_plateJointId = -1;
			_showOffsetOrigin = false;

			// these will be overridden by the options (and need a value here for testing)
			_blowupNodeSize = 3;
			_blowupNodeSymbol = PlateReferenceSymbol.kBlowupNode;
			_blowupNodeLineColour = Colour.Black;

			_isHighlighted = false;
			_isJointerPlate = false;
			_isStructural = true;

			// these will be overridden by the options (and need a value here for testing)
			_showHighestCSILine = false;
			_internalColour = Colour.Black;
			_externalColour = Colour.Black;

			// Far-off default kept until InitialisePlateInfo or the ReferencePoint setter supplies
			// the real point.
			_referencePoint = new Vector2(99999.99, 99999.99);

			// these will be overridden by the options (need a dummy value here for testing) 
			_highlightExternalColour = Colour.Black;
			_highlightInternalColour = Colour.Black;
		}

		#endregion Constructors

		#region QC Members

		/// <summary>
		/// Immutable label and defect circle radius for one member, the radius already scaled into
		/// internal units by InitialisePlateInfo; TryGetMemberDefectRadius looks it up by label.
		/// </summary>
		internal class MemberDefect
		{
			private string _memberLabel;
			private double _defectCircleRadius;


			public string MemberLabel
			{
				get { return _memberLabel; }
			}

			public double DefectCircleRadius
			{
				get { return _defectCircleRadius; }
			}

			public MemberDefect(string memberLabel, double defectCircleRadius)
			{
				_memberLabel = memberLabel;
				_defectCircleRadius = defectCircleRadius;
			}
		}

		#endregion QC Members

		#region Draw

		/// <summary>
		/// Draws in a fixed layering order: outline (or board with nails, or flat joint edges),
		/// reference symbol, teeth marks, grid, then the CSI line on top. With no polygon points
		/// only the stock font and the null pen are selected. The board, teeth and grid code read
		/// points 0, 1 and 3, so they expect at least four points.
		/// </summary>
		public override void Draw(OutputContext output)
		{
			UpdateZOrder(output);

			Colour externalLineColour = GetExternalLineColour();
			Colour internalLineColour = GetInternalLineColour();

			output.SelectStockObject(StockObject.SystemFont);

			if (_polygonPoints.Count > 0)
			{
				if (_isBoard)
				{
					// Treats the board as a rectangle: corner2 to corner1 is its length, corner2
					// to corner3 its height, and the first edge's angle orients the nail pattern.
					Vector2 corner1 = _polygonPoints[1];
					Vector2 corner2 = _polygonPoints[0];
					Vector2 corner3 = _polygonPoints[3];

					double plateLength = Legacy.GetDistPointPoint(corner1, corner2);
					double plateHeight = Legacy.GetDistPointPoint(corner2, corner3);
					double plateAngle = Legacy.GetLsegAngle(corner1, corner2);

					double spliceAngle = _boardInfo.SpliceAngle;
					// The nail column shift for the splice cut is used only when plateAngle is at
					// most 1.5 and spliceAngle at least 0.2; otherwise the columns are not
					// shifted.
					double offsetOfNailColumn = (plateAngle > 1.5 || spliceAngle < 0.2) ? 0 : (plateHeight / 2 - _boardInfo.DistanceY) / Math.Tan(spliceAngle);
					double middleDistance = plateLength / 2 - 4 * _boardInfo.DistanceX - offsetOfNailColumn;
					// Keeps the two inner columns at least two X spacings apart.
					middleDistance = Math.Max(middleDistance, 2 * _boardInfo.DistanceX);

					int numberOfNails = 4 * _boardInfo.NumberOfColumns;

					// Only the first four entries are computed, measured inwards from the left
					// end. Example: EndDistance 20, DistanceX 10, length 200 and no shift give
					// middleDistance = 100 − 40 = 60, so columns sit at 15, 25, 75 and 85.
					double[] nailColumns = new double[] { _boardInfo.EndDistance - _boardInfo.DistanceX / 2, 0, 0, 0, 0, 0, 0, 0 };
					nailColumns[1] = nailColumns[0] + _boardInfo.DistanceX;
					nailColumns[2] = nailColumns[1] + middleDistance - _boardInfo.DistanceX;
					nailColumns[3] = nailColumns[2] + _boardInfo.DistanceX;

					// Rows sit one Y spacing apart with a margin; height 100 with DistanceY 30
					// gives (int)(70 / 30) = 2 rows.
					int nailRows = (int)((plateHeight - _boardInfo.DistanceY) / _boardInfo.DistanceY);

					double nailSize = plateLength / 250.0;

					output.SelectPen(PenList.Plate, externalLineColour, _externalThicknessOverride);
					output.DrawWorldPolygon(_polygonPoints);
					output.SelectPen(PenList.Plate, internalLineColour, _internalThicknessOverride);

					// Midpoint of the diagonal from corner1 to corner3, which is the centre of a
					// rectangular board.
					Vector2 origin = (corner1 + corner3) / 2;
					for (int i = 0; i < numberOfNails; i++)
					{
						// Indices 0–3 are measured from the left end and indices 4–7 mirror
						// columns 3–0 from the right end; with the example above the offsets from
						// centre are −85, −75, −25, −15, 15, 25, 75 and 85.
						double distanceFromCentre = (i < 4 ? -plateLength / 2 + nailColumns[i] : plateLength / 2 - nailColumns[7 - i]);
						for (int j = 1; j <= nailRows; j++)
						{
							// Row offset across the board from its centreline; rows 1 and 2 of the
							// example give 30 − 50 = −20 and 60 − 50 = 10.
							double shiftDistance = j * _boardInfo.DistanceY - plateHeight / 2;
							// Rotates the (along, across) offset by −plateAngle and adds the board
							// centre to get world coordinates.
							double x = distanceFromCentre * Math.Cos(-plateAngle) + shiftDistance * Math.Sin(-plateAngle) + origin.X;
							double y = -distanceFromCentre * Math.Sin(-plateAngle) + shiftDistance * Math.Cos(-plateAngle) + origin.Y;
							// Each nail is an ellipse in a square box 2 × plateLength / 250 wide,
							// so a board 200 long gets nails 1.6 across.
							double x1 = x - nailSize;
							double y1 = y + nailSize;
							double x2 = x + nailSize;
							double y2 = y - nailSize;
							output.DrawWorldEllipse(x1, y1, x2, y2);
						}
					}
					// Boards never get the tooth pattern; clearing the flag also suppresses it on
					// later draws until UpdateShowTeeth sets it again.
					_showTeeth = false;
				}
				else if (!_isFlatJoint)
				{
					output.SelectPen(PenList.Plate, externalLineColour, _externalThicknessOverride);
					output.DrawWorldPolygon(_polygonPoints);
				}
				else
				{
					// Flat joints draw only the edges 0→1 and 2→3, leaving the other two sides
					// open.
					output.SelectPen(PenList.Plate, externalLineColour, _externalThicknessOverride);
					output.MoveToWorldPosition(_polygonPoints[0]);
					output.DrawWorldLineTo(_polygonPoints[1]);
					output.MoveToWorldPosition(_polygonPoints[2]);
					output.DrawWorldLineTo(_polygonPoints[3]);
				}

				// this should appear above the defect circle but below the digits
				if (_showOffsetOrigin)
				{
					DrawReferencePoint(output, _referencePoint);
				}

				if (_showTeeth)
				{
					Vector2 corner1 = _polygonPoints[1];
					Vector2 corner2 = _polygonPoints[0];
					Vector2 corner3 = _polygonPoints[3];
					// Splits the length into six steps and the height into four, so the three
					// tooth lines sit at a quarter, half and three quarters of the height.
					Vector2 stepX = (corner1 - corner2) / 6.0;
					Vector2 stepY = (corner3 - corner2) / 4.0;
					Vector2 start = corner2;
					// I know there is only 3 lines, but I have drawn them the long way to produce the X Y offsets
					// like most truss design programs.
					for (int i = 0; i < 3; i++ /*Lines*/)
					{
						// Moves use the outline pen and each dash the inner pen; after a line the
						// direction reverses so the next line runs back along the plate.
						output.SelectPen(PenList.Plate, externalLineColour, _externalThicknessOverride);
						start += stepY;
						output.MoveToWorldPosition(start);
						for (int j = 0; j < 3; j++ /*Teeth per line*/)
						{
							output.SelectPen(PenList.Plate, internalLineColour, _internalThicknessOverride);
							start += stepX;
							output.DrawWorldLineTo(start);
							start += stepX;
							output.MoveToWorldPosition(start);
						}
						// Reversing staggers the rows: the first line marks sixths 0–1, 2–3 and
						// 4–5, the second 6–5, 4–3 and 2–1, so dashes in one row face gaps in the
						// next.
						stepX *= -1.0;
					}
				}

				if (_showGrid && _gridSpacing > 0.0)
				{
					// Here the first edge is named width and the corner2–corner3 edge length; grid
					// lines are one spacing apart and start one spacing in from corner2.
					Vector2 corner1 = _polygonPoints[1];
					Vector2 corner2 = _polygonPoints[0];
					Vector2 corner3 = _polygonPoints[3];
					double plateWidth = Legacy.GetDistPointPoint(corner1, corner2);
					double plateLength = Legacy.GetDistPointPoint(corner2, corner3);
					double angle = Legacy.GetLsegAngle(corner1, corner2);
					double sin = (double)Math.Sin(angle);
					double cos = (double)Math.Cos(angle);

					// Both vectors have length _gridSpacing and are perpendicular to each other;
					// lines parallel to corner2→corner1 are stepped by horz and lines parallel to
					// corner2→corner3 by vert.
					Vector2 vert = new Vector2(-(_gridSpacing * cos), -(_gridSpacing * sin));
					Vector2 horz = new Vector2((_gridSpacing * sin), -(_gridSpacing * cos));

					output.SelectPen(PenList.Plate, internalLineColour, _internalThicknessOverride);

					Vector2 start = corner2 + horz;
					Vector2 end = corner1 + horz;

					// Subtracting 0.45 drops a line that would fall within 0.45 spacings of the
					// far edge: length 101.6 with spacing 25.4 gives (int)(4 − 0.45) = 3 lines
					// rather than one on the edge, and length 100 gives (int)3.49 = 3.
					int steps = (int)(plateLength / _gridSpacing - 0.45);

					for (int i = 0; i < steps; i++)
					{
						output.MoveToWorldPosition(start);
						output.DrawWorldLineTo(end);

						start += horz;
						end += horz;
					}


					start = corner2 + vert;
					end = corner3 + vert;

					steps = (int)(plateWidth / _gridSpacing - 0.45);

					for (int i = 0; i < steps; i++)
					{
						output.MoveToWorldPosition(start);
						output.DrawWorldLineTo(end);

						start += vert;
						end += vert;
					}
				}

				if (_showHighestCSILine)
				{
					// Uses the failure line pen in the colour from
					// UpdateHighestCSIShearLineColour, with no thickness override.
					output.SelectPen(PenList.FailureLine, _highestCSIShearLineColour);

					// They should be drawn as individual lines, multiple calls to DrawWorldLineTo screws things up.
					for (int i = 0; i < _highestCSILinePoints.Count; i += 2)
					{
						output.MoveToWorldPosition(_highestCSILinePoints[i]);
						output.DrawWorldLineTo(_highestCSILinePoints[i + 1]);
					}
				}
			}

			// The null pen is selected after every draw, including one with no points.
			output.SelectStockObject(StockObject.NullPen);
		}

		/// <summary>
		/// Highlight state picks the colour set; within a set, an item-specific outline colour
		/// beats the option or override colour.
		/// </summary>
		private Colour GetExternalLineColour()
		{
			if (_isHighlighted)
			{
				if (_highlightItemColours.HasOutlineColour)
					return _highlightItemColours.OutlineColour;

				return _highlightExternalColour;
			}

			if (_normalItemColours.HasOutlineColour)
				return _normalItemColours.OutlineColour;

			return _externalColour;
		}

		/// <summary>
		/// Same precedence as GetExternalLineColour, using the inner line colour from the item
		/// colours.
		/// </summary>
		private Colour GetInternalLineColour()
		{
			if (_isHighlighted)
			{
				if (_highlightItemColours.HasInnerLineColour)
					return _highlightItemColours.InnerLineColour;

				return _highlightInternalColour;
			}

			if (_normalItemColours.HasInnerLineColour)
				return _normalItemColours.InnerLineColour;

			return _internalColour;
		}

		/// <summary>
		/// Draws the configured blowup node symbol with a mid-grey (150, 150, 150) fill; nothing is
		/// drawn when the symbol is kNone.
		/// </summary>
		public void DrawReferencePoint(OutputContext outputContext, Vector2 position)
		{
			if (_blowupNodeSymbol != PlateReferenceSymbol.kNone)
			{
				DrawReferencePoint(outputContext, position, _blowupNodeSymbol, _blowupNodeSize,
									_blowupNodeLineColour, new Colour(150, 150, 150));
			}
		}

		/// <summary>
		/// Same as above but with the caller's fill colour, which only the filled circle symbol
		/// uses.
		/// </summary>
		public void DrawReferencePoint(OutputContext outputContext, Vector2 position, Colour fillColour)
		{
			if (_blowupNodeSymbol != PlateReferenceSymbol.kNone)
			{
				DrawReferencePoint(outputContext, position, _blowupNodeSymbol, _blowupNodeSize, _blowupNodeLineColour,
									fillColour);
			}
		}

		/// <summary>
		/// Draws one reference symbol centred on position. symbolSize goes to DrawWorldCircle as
		/// given, while the line arms use half of it scaled by LogicalUnitsPerPoint /
		/// WorldUnitsScale. kNone or a size of zero or less draws nothing and leaves the pen and
		/// brush untouched.
		/// </summary>
		public void DrawReferencePoint(OutputContext outputContext, Vector2 position, PlateReferenceSymbol symbol,
										double symbolSize, Colour symbolColour, Colour fillColour)
		{
			if ((symbol != PlateReferenceSymbol.kNone) && (symbolSize > 0.0))
			{
				outputContext.SelectPen(PenList.Plate, symbolColour);
				double logicalUnitsPerWorldUnit = OutputContext.LogicalUnitsPerPoint / outputContext.WorldUnitsScale;
				double symbolRadius = symbolSize * 0.5;
				double sizeLogical = logicalUnitsPerWorldUnit * symbolRadius;
				switch (symbol)
				{
					case PlateReferenceSymbol.kCross:
						// horizontal
						outputContext.MoveToWorldPosition(position.X - sizeLogical, position.Y);
						outputContext.DrawWorldLineTo(position.X + sizeLogical, position.Y);

						// vertical
						outputContext.MoveToWorldPosition(position.X, position.Y - sizeLogical);
						outputContext.DrawWorldLineTo(position.X, position.Y + sizeLogical);

						// outer circle
						outputContext.DrawWorldCircle(position, symbolSize);
						break;

					case PlateReferenceSymbol.kAsterisk:
						// cross
						double angle = Math.PI / 4; // 45 degrees
						// Arm components along the 45° diagonals are sizeLogical × 0.7071 each, so
						// the diagonal arms reach as far as the cross arms.
						double startX = sizeLogical * Math.Cos(angle);
						double startY = sizeLogical * Math.Sin(angle);

						outputContext.MoveToWorldPosition(position.X - startX, position.Y - startY);
						outputContext.DrawWorldLineTo(position.X + startX, position.Y + startY);

						outputContext.MoveToWorldPosition(position.X + startX, position.Y - startY);
						outputContext.DrawWorldLineTo(position.X - startX, position.Y + startY);

						// outer circle
						outputContext.DrawWorldCircle(position, symbolSize);
						break;

					// Any symbol value other than the two above is drawn as a circle filled in the
					// fill colour.
					case PlateReferenceSymbol.kBlowupNode:
					default:
						outputContext.CurrentBrush = new SolidBrush(fillColour);
						outputContext.DrawWorldCircle(position, symbolSize);
						outputContext.SelectStockObject(StockObject.NullBrush);
						break;
				}

				// Both stock objects are restored for every symbol kind before returning.
				outputContext.SelectStockObject(StockObject.NullBrush);
				outputContext.SelectStockObject(StockObject.NullPen);
			}
		}

		/// <summary>
		/// Draws the QC overlay for an ordinary plate: a filled black circle at the polygon centre,
		/// _misplacementPolygon20 dashed, _misplacementPolygon0 solid over it, then the rotation
		/// tolerance marker. Boards, flat joints and empty plates are skipped, and each
		/// misplacement polygon is drawn only when InitialisePlateInfo received it.
		/// </summary>
		public void DrawQCDetail(OutputContext output, double lineWidth, Rectangle zoomRect, PlateQCLegendStyle legendStyle)
		{
			if (!(_polygonPoints.Count > 0 && !_isBoard && !_isFlatJoint))
				return;

			// The main diagram uses the reduced 4.7625 mm diameter and every other legend style
			// 6.35 mm, converted to points for DrawWorldCircle.
			double diameter = (legendStyle == PlateQCLegendStyle.kMainDiagram ?
				_qcToleranceCircleDiameterReduced : _qcToleranceCircleDiameter);

			Vector2 centre = _polygonPoints.Centre;

			output.SelectStockObject(StockObject.BlackBrush);
			output.DrawWorldCircle(centre, output.ConvertWorldUnitsToPoints(diameter));
			output.SelectStockObject(StockObject.NullBrush);

			output.CurrentPen = output.CreatePen(lineWidth, Colour.Black, PenType.kDash);
			if (_misplacementPolygon20 != null)
				output.DrawWorldLinePolygon(_misplacementPolygon20);

			output.CurrentPen = output.CreatePen(lineWidth, Colour.Black, PenType.kSolid);
			if (_misplacementPolygon0 != null)
				output.DrawWorldLinePolygon(_misplacementPolygon0);

			DrawQCRotationTolerance(output, lineWidth, zoomRect);
		}

		/// <summary>
		/// Draws a V of two 76.2 mm arms from the midpoint of the plate edge nearest horizontal,
		/// one arm at the maximum and one at the minimum rotation angle, each labelled with its
		/// angle in degrees. If any of the three points falls outside zoomRect, the whole V is
		/// moved to the top centre of the view. Reads points 0 to 2, so it needs at least three.
		/// </summary>
		private void DrawQCRotationTolerance(OutputContext output, double lineWidth, Rectangle zoomRect)
		{
			// the plate is a rectangle, so an edges have the same angle as any other edge, thus we clip the angle to be 
			// between 90 and -90 degrees
			double angle0 = Legacy.GetLsegAngle(_polygonPoints[0], _polygonPoints[1]);
			// Folding both edge angles into the same range lets their magnitudes be compared
			// directly.
			angle0 = NormalizeAngle(angle0);
			double angle2 = Legacy.GetLsegAngle(_polygonPoints[1], _polygonPoints[2]);
			angle2 = NormalizeAngle(angle2);

			Vector2 midpoint;
			double angle;

			// we want the zero alignment line to have the smallest angle
			if (Math.Abs(angle0) <= Math.Abs(angle2))
			{
				angle = angle0;
				midpoint = (_polygonPoints[0] + _polygonPoints[1]) / 2.0;
			}
			else
			{
				angle = angle2;
				midpoint = (_polygonPoints[1] + _polygonPoints[2]) / 2.0;
			}

			// we maintain the convention in the QC data that anticlockwise is positive, thus we convert to radians
			// and rotate negative, as the y axis is reversed.
			double minimumRotationAngle = LormeNix.Reporting.Utilities.MathHelper.Angle.DegreesToRadians(_minimumRotationAngle);
			double maximumRotationAngle = LormeNix.Reporting.Utilities.MathHelper.Angle.DegreesToRadians(_maximumRotationAngle);

			// Each arm is built from the origin; the y component is negated so a positive angle
			// opens upward on the Y-down drawing, e.g. 10° gives (75.04, −13.23).
			Vector2 top = new Vector2(_qcRotationToleranceLineLength * Math.Cos(maximumRotationAngle), 
										-_qcRotationToleranceLineLength * Math.Sin(maximumRotationAngle));
			Vector2 bottom = new Vector2(_qcRotationToleranceLineLength * Math.Cos(minimumRotationAngle), 
										-_qcRotationToleranceLineLength * Math.Sin(minimumRotationAngle));

			// The order top, apex, bottom is relied on below: points 0 and 2 get the labels and
			// point 1 is the shared corner.
			Vector2Collection lines = new Vector2Collection();
			lines.Add(top);
			lines.Add(Vector2.Origin);
			lines.Add(bottom);

			Polygon poly = new Polygon(lines);
			// transform the polygon to one rotated along the plate's top or right hand side in line with the offset
			poly.Rotate(angle, Vector2.Origin, 0.0001);
			// Translation follows the rotation about the origin, so the apex lands exactly on the
			// edge midpoint.
			poly.Points.Translate(midpoint);

			// now if the polygon is completely inside the zoom rectangle don't worry about clipping, otherwise
			// we need to make the points more tightly cropped so we don't lose the details
			bool inside = true;
			foreach (var point in poly.Points)
			{
				if (zoomRect.GetClipArea(point, CoordinateSystem.World) != RectClipArea.Inside)
				{
					inside = false;
					break;
				}
			}
			// if any of the points are outside the rectangle, we shift the polygon to make them visible
			if (!inside)
			{
				// update polygon to be like a rectangle, as the side lines will always be 90 degrees
				Rectangle boundingRectangle = new Rectangle(poly.Points[0], poly.Points[0]);
				// The union of the three points gives the marker's bounding box in its current
				// position.
				boundingRectangle = boundingRectangle.Union(poly.Points[1]);
				boundingRectangle = boundingRectangle.Union(poly.Points[2]);

				// calculate centre above top of view.
				Vector2 centre = new Vector2(zoomRect.Centre.X - boundingRectangle.Width / 2,
											zoomRect.Y + output.ConvertPointsToWorldUnits(output.CurrentFont.Height));

				// The offset moves the box corner to a point that centres the box horizontally in
				// zoomRect and sits one font height, in world units, past zoomRect.Y; every point
				// moves by the same amount, so the V keeps its shape.
				double offsetX = centre.X - boundingRectangle.X;
				double offsetY = centre.Y - boundingRectangle.Y;
				Vector2 offset = new Vector2(offsetX, offsetY);

				poly.Points.Translate(offset);
			}

			output.CurrentPen = output.CreatePen(lineWidth, Colour.Black, PenType.kSolid);

			// draw the lines
			output.MoveToWorldPosition(poly.Points[0]);
			output.DrawWorldLineTo(poly.Points[1]);
			output.DrawWorldLineTo(poly.Points[2]);

			output.TextAlign = TextAlignConstant.kBaselineLeft | TextAlignConstant.kCentre | TextAlignConstant.kNoUpdateCP;

			// draw the text beside them in the absence of the checkbox
			output.DrawWorldText(poly.Points[0].X + 4, poly.Points[0].Y, _maximumRotationAngle.ToString());
			output.DrawWorldText(poly.Points[2].X + 4, poly.Points[2].Y, _minimumRotationAngle.ToString());
		}

		/// <summary>
		/// Folds an angle by whole half turns so an edge and its reverse give the same shallow
		/// value: 3π/4 becomes −π/4 and 5π/4 becomes π/4. Only values above π/2 are changed, so
		/// inputs below −π/2 come back as given.
		/// </summary>
		private static double NormalizeAngle(double angle)
		{
			// get this between +pi and -pi
			while (angle > Math.PI)
				angle -= Math.PI;

			// ensure we return the shallow value
			if (angle > (Math.PI / 2))
				angle -= Math.PI;

			return angle;
		}

		#endregion Draw

		#region Public

		/// <summary>
		/// Loads the plate from its data source into internal units. Optional parts are read only
		/// when present: offset and CSI points when not null, tooth data when the object implements
		/// ITeethInfoAtPlate, and QC data when it implements IPlateQCData; otherwise the previous
		/// values stay. World bounds follow the new polygon.
		/// </summary>
		public void InitialisePlateInfo(IPlate data)
		{
			Source = data;
			Vector2 scale = Units.CalculateScaleToInternalUnits(_outputContext);
			scale.Y = -scale.Y; // We need to reverse the Y axis for the plate so that it is displayed correctly.
			_polygonPoints = data.Points.ScaleTo(scale);
			if (data.OffsetPoints != null)
			{
				_offsetDimensions = data.OffsetPoints.ScaleTo(scale);
			}
			_jointId = data.JointId;
			_isFlatJoint = data.IsFlatJoint;
			_name = data.Name;
			_plateType = data.Type;
			_description = data.Description;
			// The reference point gets the same per-axis scale, so it flips with the polygon.
			_referencePoint = data.PlateReference * scale;
			_isStructural = data.IsStructural;
			
			if (data.HighestCsiLinePoints != null)
			{
				_highestCSILinePoints = data.HighestCsiLinePoints.ScaleTo(scale);
			}

			UpdateWorldBounds(_polygonPoints);

			ITeethInfoAtPlate teethInfo = data as ITeethInfoAtPlate;
			if (teethInfo != null)
			{
				_memberToothData = teethInfo.MemberTeethData;
			}

			// Get the plate QC info. if it is included.
			IPlateQCData qcData = data as IPlateQCData;
			if (qcData != null)
			{
				// QC presence is recorded even when every optional QC part is null, in which case
				// DrawQCDetail draws only the circle and the rotation marker.
				_hasQCData = true;

				_minimumRotationAngle = qcData.MinimumRotationAngle;
				_maximumRotationAngle = qcData.MaximumRotationAngle;

				if (qcData.MisplacementPolygon0 != null)
					_misplacementPolygon0 = qcData.MisplacementPolygon0.ScaleTo(scale);
				if (qcData.MisplacementPolygon20 != null)
					_misplacementPolygon20 = qcData.MisplacementPolygon20.ScaleTo(scale);

				if (qcData.MemberDefects != null)
				{
					_memberDefects = new List<MemberDefect>();

					foreach (IMemberDefect defect in qcData.MemberDefects)
					{
						// Defect radii use scale.X, which unlike scale.Y was not negated above.
						_memberDefects.Add(new MemberDefect(defect.MemberLabel, defect.MemberDefectCircleRadius * scale.X));
					}
				}

				_jointStressIndex = qcData.JointStressIndex;
				_fabricationTolerance = qcData.FabricationTolerance;
				_messageCode = qcData.MessageCode;
			}
		}

		/// <summary>
		/// Sets geometry directly without unit scaling or Y flipping; the points are copied into a
		/// new collection, and type, structural flag, offsets and QC data keep their current
		/// values.
		/// </summary>
		public void InitialisePlateInfo(string plateName, string plateDescription, int jointId, bool isFlatJoint,
			Vector2 plateReference, Vector2Collection polygonPoints)
		{
			_polygonPoints = new LormeNix.Reporting.Utilities.MathHelper.Vector2Collection(polygonPoints);
			_jointId = jointId;
			_isFlatJoint = isFlatJoint;
			_name = plateName;
			_description = plateDescription;
			_referencePoint = plateReference;
			UpdateWorldBounds(_polygonPoints);
		}

		/// <summary>
		/// Recentres the polygon vertically on planPlateCentreY and flips the flat joint flag, so a
		/// plate that drew two edges now draws in full and the other way round; calling it twice
		/// toggles the flag back.
		/// </summary>
		internal void ConvertToPlanPlate(double planPlateCentreY)
		{
			// if the plan plates don't have their centres aligned, we need to calculate it and supply it here
			if (planPlateCentreY == double.MinValue)
				planPlateCentreY = (_polygonPoints[0].Y + _polygonPoints[3].Y) / 2.0;

			// Example: polygon centre Y 50 and target 40 give offset 10, so every Y drops by 10
			// while X stays.
			double offset = _polygonPoints.Centre.Y - planPlateCentreY;
			// modify the plate reference point, so it aligns with the new centreline, otherwise the offset dimensions show wierdly
			_referencePoint = new Vector2(_referencePoint.X, planPlateCentreY);
			LormeNix.Reporting.Utilities.MathHelper.Vector2Collection points = new LormeNix.Reporting.Utilities.MathHelper.Vector2Collection();
			foreach (Vector2 pc in _polygonPoints)
			{
				points.Add(pc.X, pc.Y - offset);
			}
			_polygonPoints = points;
			UpdateWorldBounds(_polygonPoints);
			_isFlatJoint = !_isFlatJoint;
		}

		/// <summary>
		/// Ignored item colours and a null item both yield empty colour sets, so
		/// GetExternalLineColour and GetInternalLineColour fall back to the option colours.
		/// </summary>
		public void InitialiseItemColours(IColouredItem colouredItem, DiagramOptions options)
		{
			if (options.IgnoreItemSpecificColours || colouredItem == null)
			{
				_normalItemColours = ItemColours.EmptyItemColours;
				_highlightItemColours = ItemColours.EmptyItemColours;
				return;
			}

			_normalItemColours = new ItemColours(colouredItem.NormalItemColours, options.ColourParser);
			_highlightItemColours = new ItemColours(colouredItem.HighlightItemColours, options.ColourParser);
		}

		/// <summary>
		/// Angle of the first polygon edge, point 0 to point 1, as returned by
		/// Legacy.GetLsegAngle2; needs at least two points.
		/// </summary>
		public double FindAngle()
		{
			return Legacy.GetLsegAngle2(_polygonPoints[0], _polygonPoints[1], 0.1);
		}

		/// <summary>
		/// Seeds with the first point and then scans every point, so an empty polygon or an unknown
		/// extremity type gives Vector2.Origin. Topmost is the smallest Y and Bottommost the
		/// largest, matching the flipped Y axis. For Leftmost and Rightmost, a point whose X is
		/// within 0.1 of the current best wins if its Y is smaller, so of two near-equal side
		/// corners the top one is kept.
		/// </summary>
		public Vector2 FindExtremity(ExtremityType extremityType)
		{
			Vector2 foundPoint = Vector2.Origin;
			bool isFirst = true;

			foreach (Vector2 point in _polygonPoints)
			{
				if (isFirst)
				{
					isFirst = false;
					switch (extremityType)
					{
						case ExtremityType.Leftmost:
						case ExtremityType.Topmost:
						case ExtremityType.Rightmost:
						case ExtremityType.Bottommost:
							foundPoint = point;
							break;

						default:
							foundPoint = Vector2.Origin;
							break;
					}
				}
				else
				{
					switch (extremityType)
					{
						case ExtremityType.Leftmost:
							if (point.X < foundPoint.X)
								foundPoint = point;
							else if (Tolerance.IsNearEqual(point.X, foundPoint.X, 0.1) && point.Y < foundPoint.Y)
								foundPoint = point;
							break;

						case ExtremityType.Topmost:
							if (point.Y < foundPoint.Y)
								foundPoint = point;
							break;

						case ExtremityType.Rightmost:
							if (point.X > foundPoint.X)
								foundPoint = point;
							else if (Tolerance.IsNearEqual(point.X, foundPoint.X, 0.1) && point.Y < foundPoint.Y)
								foundPoint = point;
							break;

						case ExtremityType.Bottommost:
							if (point.Y > foundPoint.Y)
								foundPoint = point;
							break;

						default:
							foundPoint = Vector2.Origin;
							break;
					}
				}
			}

			return foundPoint;
		}

		/// <summary>
		/// Combines four extremity scans into an axis-aligned box from the leftmost X and topmost Y
		/// to the rightmost X and bottommost Y; an empty polygon gives a default Rectangle.
		/// </summary>
		public Rectangle FindBoundingRectangle()
		{
			if (_polygonPoints.Count > 0)
			{
				return new Rectangle(new Vector2(FindExtremity(ExtremityType.Leftmost).X, FindExtremity(ExtremityType.Topmost).Y),
									new Vector2(FindExtremity(ExtremityType.Rightmost).X,
												FindExtremity(ExtremityType.Bottommost).Y));
			}

			return new Rectangle();
		}

		/// <summary>
		/// Averages the vertices rather than the area: (0,0), (10,0), (10,4), (0,4) gives (5,2).
		/// Returns false with Origin when there are no points.
		/// </summary>
		public bool TryFindCentre(out Vector2 centrePoint)
		{
			bool Result = false;
			centrePoint = Vector2.Origin;

			if (_polygonPoints.Count > 0)
			{
				Result = true;
				for (int i = 0; i < _polygonPoints.Count; i++)
				{
					centrePoint = centrePoint + _polygonPoints[i];
				}
				centrePoint = centrePoint / _polygonPoints.Count;
			}

			return Result;
		}

		/// <summary>
		/// index counts from one: with four stored points, index 1 gives points 0 and 1, index 2
		/// gives points 2 and 3, and index 3 fails because 6 &gt; 4. On failure both outputs are
		/// Origin.
		/// </summary>
		public bool TryFindOffsetDimensions(int index, out Vector2 startPoint, out Vector2 endPoint)
		{
			bool Result = false;
			if (index * 2 <= _offsetDimensions.Count)
			{
				Result = true;

				startPoint = _offsetDimensions[(index - 1) * 2];
				endPoint = _offsetDimensions[((index - 1) * 2) + 1];
			}
			else
			{
				startPoint = Vector2.Origin;
				endPoint = Vector2.Origin;
			}

			return Result;
		}

		/// <summary>
		/// Two points per dimension; a trailing odd point is not counted.
		/// </summary>
		public int FindNumberOfOffsetDimensions()
		{
			return _offsetDimensions.Count / 2;
		}

		/// <summary>
		/// Returns "provided/required", e.g. "8/6", for the first tooth entry whose label equals
		/// the member id, or null when there is none.
		/// </summary>
		public string GetToothCountInfo(Member member)
		{
			if (HasToothCountData)
			{
				foreach (ITeethData memberToothData in _memberToothData)
				{
					if (memberToothData.MemberLabel == member.Id)
					{
						return string.Format(CultureInfo.InvariantCulture, "{0}/{1}", memberToothData.ProvidedTeethCount, memberToothData.RequiredTeethCount);
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Searches defects and tooth data separately and returns true only when both hold the
		/// member; the outputs keep whatever was found, so a partial match still sets one of them
		/// while returning false.
		/// </summary>
		public bool TryGetMemberDefectRadius(Member member, out double memberDefectRadius, out int requiredToothCount)
		{
			memberDefectRadius = double.NaN;
			requiredToothCount = 0;
			bool foundDefectRadius = false;

			if (HasQCData && _memberDefects != null)
			{
				foreach (MemberDefect memberDefect in _memberDefects)
				{
					if (memberDefect.MemberLabel == member.Id)
					{
						memberDefectRadius = memberDefect.DefectCircleRadius;
						foundDefectRadius = true;
						break;
					}
				}
			}

			bool foundToothCount = false;
			if (HasToothCountData)
			{
				foreach (ITeethData memberToothData in _memberToothData)
				{
					if (memberToothData.MemberLabel == member.Id)
					{
						requiredToothCount = memberToothData.RequiredTeethCount;
						foundToothCount = true;
						break;
					}
				}
			}

			return foundDefectRadius && foundToothCount;
		}

		/// <summary>
		/// Only the polygon is transformed; the reference point, offset dimensions and CSI line
		/// points stay where they were.
		/// </summary>
		public void Transform(Legacy.TransformationMatrix2 transform)
		{
			_polygonPoints = transform.Transform(_polygonPoints);
			UpdateWorldBounds(_polygonPoints);
		}

		/// <summary>
		/// True only when the line through the two points crosses the polygon more than once and
		/// every crossing lies on the segment within 0.5; a single touch or a crossing beyond
		/// either end gives false. The polygon is passed as a copy.
		/// </summary>
		public bool HasIntersections(Vector2 startPoint, Vector2 endPoint)
		{
			LineEquation2 lineEquation = new LineEquation2();
			bool Result = false;

			// A result of zero or less from CalcLinePointPoint2 leaves the answer false without
			// intersecting.
			if (Legacy.CalcLinePointPoint2(ref lineEquation, startPoint, endPoint) > 0)
			{
				Vector2Collection CopyPolygonPoints = new LormeNix.Reporting.Utilities.MathHelper.Vector2Collection(_polygonPoints);
				LormeNix.Reporting.Utilities.MathHelper.Vector2Collection intersectionPoints;
				int NumIntersections = Legacy.IntersectLineWithPolygon(out intersectionPoints, lineEquation,
					CopyPolygonPoints, _polygonPoints.Count, 1.0);

				if (NumIntersections > 1)
				{
					Result = true;
					for (int i = 0; i < NumIntersections; i++)
					{
						if (!Legacy.IsPointOnLseg(intersectionPoints[i], startPoint, endPoint, 0.5))
						{
							Result = false;
						}
					}
				}
			}

			return Result;
		}

		#region Update Section

		public void UpdateIsJointerPlate(bool isPlate)
		{
			_isJointerPlate = isPlate;
		}

		public void UpdateShowTeeth(bool showTeeth)
		{
			_showTeeth = showTeeth;
		}

		internal void UpdateShowGrid(bool showGrid, double gridSpacing)
		{
			_showGrid = showGrid;

			// Spacings within 1.0 of zero, e.g. 0 or 0.5, fall back to the 25.4 default.
			if (LormeNix.Reporting.Utilities.MathHelper.Tolerance.IsNearZero(gridSpacing, 1.0))
			{
				_gridSpacing = _defaultPlateGridSpacing;
			}
			else
			{
				_gridSpacing = gridSpacing;
			}
		}

		/// <summary>
		/// Does nothing once ApplyStyleOverrides has set an internal colour, so the override
		/// survives later option updates.
		/// </summary>
		public void UpdateInternalColour(Colour colour)
		{
			if (_areInternalColoursOverridden)
				return;

			_internalColour = colour;
		}

		/// <summary>
		/// Non-structural plates take the second colour; the structural flag comes from
		/// InitialisePlateInfo and is true by default.
		/// </summary>
		public void UpdateInternalColour(Colour colour, Colour nonStructuralColour)
		{
			if (_areInternalColoursOverridden)
				return;

			if (_isStructural)
				_internalColour = colour;
			else
				_internalColour = nonStructuralColour;
		}

		public void UpdateExternalColour(Colour colour)
		{
			if (_areExternalColoursOverridden)
				return;

			_externalColour = colour;
		}

		public void UpdateExternalColour(Colour colour, Colour nonStructuralColour)
		{
			if (_areExternalColoursOverridden)
				return;

			if (_isStructural)
				_externalColour = colour;
			else
				_externalColour = nonStructuralColour;
		}

		/// <summary>
		/// Each side is checked separately, so an external override still lets the internal
		/// highlight colour change.
		/// </summary>
		public void UpdateHighlightColours(Colour externalColour, Colour internalColour)
		{
			if (!_areExternalColoursOverridden)
				_highlightExternalColour = externalColour;

			if (!_areInternalColoursOverridden)
				_highlightInternalColour = internalColour;
		}

		public void UpdateBoardInfo(BoardInfo board)
		{
			_boardInfo = board;
		}

		public void UpdateShowOffsetOrigin(bool showOffsetOrigin)
		{
			_showOffsetOrigin = showOffsetOrigin;
		}

		/// <summary>
		/// The symbol is replaced on every call, while size and line colour are kept when a locator
		/// style override already set them.
		/// </summary>
		public void InitialiseBlowupNodeStyle(PlateReferenceSymbol symbol, double size, Colour lineColour)
		{
			_blowupNodeSymbol = symbol;

			if (!_isBlowupNodeSizeOverridden)
				_blowupNodeSize = size;

			if (!_isBlowupNodeLineColourOverridden)
				_blowupNodeLineColour = lineColour;
		}

		public void UpdateHighestCSIShearLineColour(Colour colour)
		{
			_highestCSIShearLineColour = colour;
		}

		/// <summary>
		/// Plate style drives outline colour and thickness, direction style the inner lines
		/// (skipped for boards), and locator style the blowup node colour and size. A found colour
		/// replaces both normal and highlight colours and sets the lock flag, so option colour
		/// calls made before or after cannot replace it. Every thickness is multiplied by the same
		/// factor.
		/// </summary>
		public void ApplyStyleOverrides(DimensionStyleOverride plateStyle, DimensionStyleOverride directionStyle, DimensionStyleOverride locatorStyle, ColourParser colours)
		{
			if (plateStyle != null)
			{
				Colour colour = new Colour();
				if (plateStyle.TryGetColourProperty("LineColour", colours, ref colour))
				{
					_areExternalColoursOverridden = true;
					_externalColour = colour;
					_highlightExternalColour = colour;
				}

				double lineThickness;
				if (plateStyle.TryGetSizeProperty("LineThickness", out lineThickness))
				{
					_externalThicknessOverride = lineThickness * 2834.645669291339;
				}
			}

			if (!IsBoard && directionStyle != null)
			{
				Colour colour = new Colour();
				if (directionStyle.TryGetColourProperty("LineColour", colours, ref colour))
				{
					_areInternalColoursOverridden = true;
					_internalColour = colour;
					_highlightInternalColour = colour;
				}

				double lineThickness;
				if (directionStyle.TryGetSizeProperty("LineThickness", out lineThickness))
				{
					_internalThicknessOverride = lineThickness * 2834.645669291339;
				}
			}

			if (locatorStyle != null)
			{
				Colour colour = new Colour();
				if (locatorStyle.TryGetColourProperty("LineColour", colours, ref colour))
				{
					_isBlowupNodeLineColourOverridden = true;
					_blowupNodeLineColour = colour;
				}

				double lineThickness;
				if (locatorStyle.TryGetSizeProperty("LineThickness", out lineThickness))
				{
					_isBlowupNodeSizeOverridden = true;
					// The locator's LineThickness sets the node size, not a pen width, using the
					// same factor as the pen thicknesses.
					_blowupNodeSize = lineThickness * 2834.645669291339;
				}
			}
		}

		#endregion Update Section

		/// <summary>
		/// Formats joint and plate joint id, e.g. "12[-1]" before PlateJointId is assigned.
		/// </summary>
		public string LogId
		{
			get { return string.Format(CultureInfo.InvariantCulture, "{0}[{1}]", _jointId, _plateJointId); }
		}

		public string ObjectType
		{
			get { return "Plate"; }
		}

		/// <summary>
		/// Writes fields in a fixed order; splice board details appear only for boards, and the
		/// highlight external and internal colours are written under the line and fill labels.
		/// </summary>
		public void DumpState(Log output)
		{
			output.WriteVerticies("Polygon List", _polygonPoints);
			output.WriteVerticies("Offset Dimensions", _offsetDimensions);
			output.WriteBoolField("Show Teeth", _showTeeth);
			output.WriteStringField("Plate Name", _name);
			output.WriteStringField("Plate Type", _plateType);
			output.WriteStringField("Plate Description", _description);
			output.WriteBoolField("Show Highest CSI Line", _showHighestCSILine);
			output.WriteVerticies("Highest CSI Points", _highestCSILinePoints);
			output.WriteBoolField("Is Flat Joints", _isFlatJoint);
			output.WriteBoolField("Is Inverted", _isInverted);
			output.WriteBoolField("Is Splice Board", _isBoard);
			output.WriteBoolField("Show Grid", _showGrid);
			output.WriteDistanceField("Grid Spacing", _gridSpacing);
			if (_isBoard)
			{
				output.WriteDistanceField("Splice Board End Distance", _boardInfo.EndDistance);
				output.WriteDistanceField("Splice Board X Distance", _boardInfo.DistanceX);
				output.WriteDistanceField("Splice Board Y Distance", _boardInfo.DistanceY);
				output.WriteDistanceField("Splice Board Thickness", _boardInfo.Thickness);
				output.WriteLine("Splice Board Stiffness: {0:F}", _boardInfo.Stiffness);
				output.WriteIntField("Splice Board Nail Columns", _boardInfo.NumberOfColumns);
				output.WriteAngleField("Splice Board Angle", _boardInfo.SpliceAngle);
			}
			output.WritePositionField("Reference Point", _referencePoint);
			output.WriteBoolField("Show Offset Origin", _showOffsetOrigin);
			output.WriteBoolField("Is Jointer", _isJointerPlate);
			output.WritePaperSizeField("Blowup Node Size", _blowupNodeSize);
			output.WriteEnumField("Blowup Node Symbol", _blowupNodeSymbol);
			output.WriteColourField("Blowup Node Line Colour", _blowupNodeLineColour);
			output.WriteBoolField("Is Plate Structural", _isStructural);
			output.WriteColourField("Internal Colour", _internalColour);
			output.WriteColourField("External Colour", _externalColour);
			output.WriteBoolField("Is Highlighted", _isHighlighted);
			output.WriteColourField("Highlight Line Colour", _highlightExternalColour);
			output.WriteColourField("Highlight Fill Colour", _highlightInternalColour);
			output.WriteColourField("Highest CSI Line Colour", _highestCSIShearLineColour);
		}

		#endregion Public
	}
}
