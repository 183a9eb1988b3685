/*
 * Represents one plywood or sheathing sheet in a frame drawing. The sheet is filled from sheet
 * data or a raw rectangle, converted to internal units with Y negated, and drawn as an outline
 * with optional hatching, box or diagonal fill, orientation glyphs and a centred label.
 * InitialiseData first adds the corner list and then derives the bounding limits from it. The
 * sheathing branch also stores a detailed outline, a depth and an offset, which
 * GenerateHorizontalPoints and GenerateVerticalPoints later use. Each drawing routine clips its
 * lines against the detailed outline when it has more than three points and against the corners
 * otherwise, and places glyphs and labels from the limits.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.Utilities.MathHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using FrameData = LormeNix.Reporting.FrameImageHelper.FrameData;

namespace LormeNix.Reporting.FrameImageRenderer
{
   /// <summary>
   /// A rectangle to present sheathing and plywood.
   /// </summary>
   internal class Plywood : PassiveInteractive, ILoggable
   {
      /// <summary>
      /// Defaults to -1; the RefId setter copies changes into InteractiveId, and LogId formats it
      /// for logging.
      /// </summary>
      private int _refId;
      /// <summary>
      /// Bounding rectangle of the corner list, set by CalculateLimits and changed only by
      /// Transform. Hatching, diagonals, glyphs, labels, extremities and sorting all read it rather
      /// than the point lists.
      /// </summary>
      private Rectangle _limits;
      /// <summary>
      /// Face the sheet sits on; it picks the pen type, the hatch and diagonal direction, and the
      /// row used for orientation glyphs and the label.
      /// </summary>
      private BoardSide _side;
      /// <summary>
      /// Section outline across X and depth, either replaced by InitialiseHorizontalPoints or
      /// appended to by GenerateHorizontalPoints.
      /// </summary>
      private Vector2Collection _horizontalPoints;
      /// <summary>
      /// Rectangle corners added by InitialiseData; these are the fallback outline whenever _points
      /// has three or fewer points.
      /// </summary>
      private Vector2Collection _mainPoints;
      private Vector2Collection _verticalPoints;

      private Colour _lineColour;
      private bool _showLocation;
      private bool _showWidth;
      private bool _showDescription;

      /// <summary>
      /// Location part of the note; when null or empty, it and its trailing colon are left out.
      /// </summary>
      private string _sideDescription;
      private string _description;
      private double _width;

      private double _textSize;
      private bool _showLabel;
      private bool _boxLabel;
      private bool _showLabelOpaque;
      private bool _showOrientation;
      private bool _isSheathing;

      /// <summary>
      /// Chosen by side when hatching or drawing diagonals: Near uses the near pen type, and any
      /// other side uses the far one.
      /// </summary>
      private PenType _nearSheetPenType;
      private PenType _farSheetPenType;
      private SheathingOutputStyle _outputStyle;
      private FrameOutputContext _outputContext;

      /// <summary>
      /// Parallel draws horizontal glyph lines and Vertical draws upright ones. None suppresses
      /// glyphs and moves the label to mid-height.
      /// </summary>
      private SheathingOrientation _orientation;

      private string _internalLabel;
      private string _externalLabel;
      private string _materialName;
      private string _materialDescription;
      /// <summary>
      /// Only the Diagonals fill style reads this, adding the second diagonal for full sheets.
      /// </summary>
      private bool _fullSheet;
      /// <summary>
      /// Both this and _zOffset are scaled by scaleToInternal.X. A positive offset marks the sheet
      /// as far side, and together they bound the depth band in the generated section outlines.
      /// </summary>
      private double _zDepth;
      private double _zOffset;

      /// <summary>
      /// Detailed sheathing outline, scaled with Y negated; it is preferred over the corners for
      /// drawing once it has four or more points.
      /// </summary>
      private Vector2Collection _points;

      /// <summary>
      /// Padding added to each side of the boxed label text, converted from points to world units
      /// at draw time.
      /// </summary>
      private const double _labelBoxPaddingPoints = 1.5;

      /// <summary>
      /// Orders sheets by the X of their limits origin, which is what FindExtremity returns for
      /// Leftmost.
      /// </summary>
      private sealed class CompareSheetsByX : IComparer<Plywood>
      {
         public int Compare(Plywood lhs, Plywood rhs)
         {
            Double lhsXOrigin = lhs.FindExtremity(ExtremityType.Leftmost).X;
            Double rhsXOrigin = rhs.FindExtremity(ExtremityType.Leftmost).X;

            return lhsXOrigin.CompareTo(rhsXOrigin);
         }
      }

      /// <summary>
      /// Orders intersection points along a line by distance from a reference point, so consecutive
      /// sorted points bound the pieces of the line. Squared distance gives the same order as true
      /// distance without a square root.
      /// </summary>
      private sealed class ComparePointsByDistance : IComparer<Vector2>
      {
         private readonly Vector2 _origin;
         internal ComparePointsByDistance(Vector2 origin)
         {
            _origin = origin;
         }

         public int Compare(Vector2 lhs, Vector2 rhs)
         {
            Double lhsDistance = lhs.DistanceSquare(_origin);
            Double rhsDistance = rhs.DistanceSquare(_origin);

            return lhsDistance.CompareTo(rhsDistance);
         }
      }

      /// <summary>
      /// A comparator to sort Plywood objects by their left to right position.
      /// </summary>
      public static readonly IComparer<Plywood> CompareByX = new CompareSheetsByX();

      /// <summary>
      /// Gets or sets the identifier for this item.
      /// </summary>
      /// <value>
      /// The identifier for this item.
      /// </value>
      public Int32 RefId
      {
         get { return _refId; }
         // Only a change writes InteractiveId, so assigning -1 to a fresh instance leaves
         // InteractiveId as it was.
         set
         {
            if (_refId != value)
            {
               _refId = value;
               // Invariant culture keeps the identifier text independent of the machine's locale.
               InteractiveId = _refId.ToString(CultureInfo.InvariantCulture);
            }
         }
      }

      /// <summary>
      /// Gets the condsidered horizontal points.
      /// </summary>
      public Vector2Collection HorizontalPoints
      {
         get { return _horizontalPoints; }
      }

      /// <summary>
      /// Gets the condsidered vertical points.
      /// </summary>
      public Vector2Collection VerticalPoints
      {
         get { return _verticalPoints; }
      }

      /// <summary>
      /// Gets or sets the main points.
      /// </summary>
      /// <value>
      /// The main points.
      /// </value>
      public Vector2Collection MainPoints
      {
         get { return _mainPoints; }
         set { _mainPoints = value; }
      }

      /// <summary>
      /// Gets or sets the size of the text.
      /// </summary>
      /// <value>
      /// The size of the text.
      /// </value>
      public Double TextSize
      {
         get { return _textSize; }
         set { _textSize = value; }
      }

      /// <summary>
      /// Gets or sets the colour of the line.
      /// </summary>
      /// <value>
      /// The colour of the line.
      /// </value>
      public Colour LineColour
      {
         get { return _lineColour; }
         set { _lineColour = value; }
      }

      /// <summary>
      /// Gets or sets the sheathing output style.
      /// </summary>
      /// <value>
      /// The sheathing output style.
      /// </value>
      public SheathingOutputStyle SheathingOutputStyle
      {
         get { return _outputStyle; }
         set { _outputStyle = value; }
      }

      /// <summary>
      /// Gets or sets the type of the near sheet pen.
      /// </summary>
      /// <value>
      /// The type of the near sheet pen.
      /// </value>
      public PenType NearSheetPenType
      {
         get { return _nearSheetPenType; }
         set { _nearSheetPenType = value; }
      }

      /// <summary>
      /// Gets or sets the type of the far sheet pen.
      /// </summary>
      /// <value>
      /// The type of the far sheet pen.
      /// </value>
      public PenType FarSheetPenType
      {
         get { return _farSheetPenType; }
         set { _farSheetPenType = value; }
      }

      /// <summary>
      /// Gets or sets the internal label.
      /// </summary>
      /// <value>
      /// The internal label.
      /// </value>
      public String InternalLabel
      {
         get { return _internalLabel; }
         set { _internalLabel = value; }
      }

      /// <summary>
      /// Gets or sets the external label.
      /// </summary>
      /// <value>
      /// The external label.
      /// </value>
      public String ExternalLabel
      {
         get { return _externalLabel; }
         set { _externalLabel = value; }
      }

      /// <summary>
      /// Gets or sets a value indicating whether to [show label].
      /// </summary>
      /// <value>
      ///   <c>true</c> if [show label]; otherwise, <c>false</c>.
      /// </value>
      public Boolean ShowLabel
      {
         get { return _showLabel; }
         set { _showLabel = value; }
      }

      /// <summary>
      /// Gets or sets a value indicating whether to [box label].
      /// </summary>
      /// <value>
      ///   <c>true</c> if [box label]; otherwise, <c>false</c>.
      /// </value>
      public Boolean BoxLabel
      {
         get { return _boxLabel; }
         set { _boxLabel = value; }
      }

      /// <summary>
      /// Gets or sets a value indicating whether to [show label opaque].
      /// </summary>
      /// <value>
      ///   <c>true</c> if [show label opaque]; otherwise, <c>false</c>.
      /// </value>
      public Boolean ShowLabelOpaque
      {
         get { return _showLabelOpaque; }
         set { _showLabelOpaque = value; }
      }

      /// <summary>
      /// Gets or sets a value indicating whether to [show orientation].
      /// </summary>
      /// <value>
      ///   <c>true</c> if [show orientation]; otherwise, <c>false</c>.
      /// </value>
      public Boolean ShowOrientation
      {
         get { return _showOrientation; }
         set { _showOrientation = value; }
      }

      /// <summary>
      /// Gets a value indicating whether this instance is sheathing.
      /// </summary>
      /// <value>
      ///   <c>true</c> if this instance is sheathing; otherwise, <c>false</c>.
      /// </value>
      public Boolean IsSheathing
      {
         get { return _isSheathing; }
      }

      /// <summary>
      /// Four or more points are needed before the detailed outline replaces the corner list; a
      /// null list counts as zero.
      /// </summary>
      private bool HasValidPoints
      {
         get { return (_points?.Count ?? 0) > 3; }
      }

      #region Constructors

      /// <summary>
      /// Initializes a new instance of the <see cref="Plywood" /> class.
      /// </summary>
      public Plywood(FrameOutputContext outputContext)
         : base(ArtefactType.PlywoodSheet)
      {
         // Defaults give a near-side, vertical, black sheet with hatching, location and width
         // notes switched on and text size 6. All three point lists start empty.
         _outputContext = outputContext;

         _refId = -1;
         _side = BoardSide.Near;
         _orientation = SheathingOrientation.Vertical;

         _lineColour = Colour.Black;
         _showLocation = true;
         _showWidth = true;
         _width = 0;

         _textSize = 6;
         _showOrientation = false;
         _outputStyle = SheathingOutputStyle.Hatching;
         _fullSheet = false;

         _mainPoints = new Vector2Collection(5); // usually 4
         _horizontalPoints = new Vector2Collection(4);
         _verticalPoints = new Vector2Collection(4);
      }

      #endregion

      /// <summary>
      /// Initializes the horizontal points.
      /// </summary>
      /// <param name="points">The points.</param>
      public void InitialiseHorizontalPoints(Vector2Collection points)
      {
         // The (1, -1) factor mirrors the sign pattern InitialiseData uses when it scales
         // rectangles by (X, -Y).
         Vector2 scale = new Vector2(1.0, -1.0);
         _horizontalPoints = points.ScaleTo(scale);

         Int32 lastPoint = _horizontalPoints.Count - 1;

         // A closed polygon that repeats its first point is trimmed to an open one. Only lists of
         // four or more points are checked, so a triangle keeps a repeated end point. For example,
         // five points whose last lies within 0.1 of the first become four.
         if (lastPoint > 2)
         {
            // duplicate point at end
            if (_horizontalPoints[0].IsNearEqual(_horizontalPoints[lastPoint], 0.1))
            {
               _horizontalPoints.RemoveAt(lastPoint);
            }
         }
      }

      /// <summary>
      /// Generates the horizontal points.
      /// </summary>
      public void GenerateHorizontalPoints()
      {
         // Starting the bounds at the extreme doubles lets the first point of either list set both
         // of them.
         Double minX = Double.MaxValue;
         Double maxX = Double.MinValue;

         // Both the detailed outline and the corners feed the X range, so the section spans the
         // wider of the two.
         UpdateMinMax(_points, ref minX, ref maxX);
         UpdateMinMax(_mainPoints, ref minX, ref maxX);

         // This is a line - no points possible
         if (Tolerance.IsNearEqual(minX, maxX, 1.0))
         {
            return;
         }

         // Depth band example: _zOffset 12 and _zDepth 9 give a front Y of -12 and a back Y of
         // -21. The four points then form a rectangle from minX to maxX between those values,
         // appended after anything already in the list.
         Double yZFront = -_zOffset;
         Double yZBack = yZFront - _zDepth;

         _horizontalPoints.Add(minX, yZFront);
         _horizontalPoints.Add(maxX, yZFront);
         _horizontalPoints.Add(maxX, yZBack);
         _horizontalPoints.Add(minX, yZBack);
      }

      /// <summary>
      /// Generates the vertical points.
      /// </summary>
      public void GenerateVerticalPoints()
      {
         // UpdateTopBottom stores the smallest Y in topY and the largest in bottomY. Spans within
         // 1.0 are treated as a line, as in GenerateHorizontalPoints.
         Double topY = Double.MaxValue;
         Double bottomY = Double.MinValue;

         UpdateTopBottom(_points, ref topY, ref bottomY);
         UpdateTopBottom(_mainPoints, ref topY, ref bottomY);

         // This is a line - no points possible
         if (Tolerance.IsNearEqual(topY, bottomY, 1.0))
         {
            return;
         }

         // This is the same depth band as GenerateHorizontalPoints, placed on X. With _zOffset 12
         // and _zDepth 9, minSurface is -21 and maxSurface is -12, and the points run up the
         // deeper face and back down the other.
         Double minSurface = -_zDepth - _zOffset;
         Double maxSurface = minSurface + _zDepth;

         _verticalPoints.Add(minSurface, bottomY);
         _verticalPoints.Add(minSurface, topY);
         _verticalPoints.Add(maxSurface, topY);
         _verticalPoints.Add(maxSurface, bottomY);
      }

      /// <summary>
      /// Initializes the vertical points.
      /// </summary>
      /// <param name="points">The points.</param>
      public void InitialiseVerticalPoints(Vector2Collection points)
      {
         Vector2 scale = new Vector2(1.0, -1.0);
         // Same end-point trimming as InitialiseHorizontalPoints, applied to the depth-by-height
         // outline.
         _verticalPoints = points.ScaleTo(scale);

         Int32 lastPoint = _verticalPoints.Count - 1;

         if (lastPoint > 2)
         {
            // duplicate point at end
            if (_verticalPoints[0].IsNearEqual(_verticalPoints[lastPoint], 0.1))
            {
               _verticalPoints.RemoveAt(lastPoint);
            }
         }
      }

      /// <summary>
      /// Initialises the <see cref="Plywood"/> from the given <see cref="FrameData.IPlywood"/> and scale.
      /// </summary>
      /// <param name="data">The data.</param>
      /// <param name="scaleToInternal">The scale to internal.</param>
      public void InitialiseData(IPlywood data, Vector2 scaleToInternal)
      {
         Source = data;

         Rectangle rectangle = data.Rectangle;
         // Y is scaled by the negated factor, so sheet coordinates flip their vertical direction
         // before they become corners and world bounds.
         rectangle.Scale(scaleToInternal.X, -scaleToInternal.Y);
         UpdateWorldBounds(rectangle, true);

         // Corners are appended in loop order: (X, ExtremeY), Extreme, (ExtremeX, Y), then Origin.
         // Because nothing clears the list first, each extra call on one instance adds four more
         // corners.
         _mainPoints.Add(new Vector2(rectangle.X, rectangle.ExtremeY));
         _mainPoints.Add(rectangle.Extreme);
         _mainPoints.Add(new Vector2(rectangle.ExtremeX, rectangle.Y));
         _mainPoints.Add(rectangle.Origin);

         // Limits must be computed after the corners exist, since they are taken from the corner
         // extents.
         CalculateLimits();
         _orientation = data.IsParallel ? SheathingOrientation.Parallel : SheathingOrientation.Vertical;
         _side = data.Side;
         _sideDescription = data.SideString;
         // Width is scaled by the X factor only; the sheathing branch scales depth and offset the
         // same way.
         _width = data.Width * scaleToInternal.X;
         _description = data.Description;
         // The description doubles as the default label, and sheathing data overwrites it with its
         // own external label.
         _externalLabel = data.Description;

         // Sheathing data replaces the label, the orientation and the side set above.
         if (data is ISheathing sheathingData)
         {
            InitialiseSheathingData(sheathingData, scaleToInternal);
         }
      }

      private void InitialiseSheathingData(ISheathing sheathingData, Vector2 scaleToInternal)
      {
         _isSheathing = true;
         _internalLabel = sheathingData.InternalLabel;
         _externalLabel = sheathingData.ExternalLabel;
         _materialName = sheathingData.MaterialName;
         _materialDescription = sheathingData.MaterialDescription;
         _fullSheet = sheathingData.IsFullSheet;
         _zDepth = sheathingData.Depth * scaleToInternal.X;
         _zOffset = sheathingData.ZOffset * scaleToInternal.X;
         _orientation = sheathingData.Orientation;

         // Outline points get the X scale and the negated Y scale, matching the rectangle. A null
         // point list becomes an empty collection, which HasValidPoints rejects.
         Vector2 scale = scaleToInternal * new Vector2(1.0, -1.0);
         _points = sheathingData.Points?.ScaleTo(scale) ?? new Vector2Collection();

         // Side follows the offset sign: 5 gives Far, while 0 or -5 give Near, replacing the side
         // read from the data.
         if (_zOffset > 0.0)
         {
            _side = BoardSide.Far;
         }
         else
         {
            _side = BoardSide.Near;
         }
      }

      /// <summary>
      /// Initialises the data.
      /// </summary>
      /// <param name="rectangle">The rectangle.</param>
      /// <param name="isParallel">if set to <c>true</c> [is parallel].</param>
      /// <param name="boardSide">The board side.</param>
      /// <param name="description">The description.</param>
      /// <param name="sideDescription">The side description.</param>
      /// <param name="width">The width.</param>
      public void InitialiseData(Rectangle rectangle, bool isParallel, BoardSide boardSide, string description, String sideDescription, double width)
      {
         // Unlike the other overload, the rectangle is used as given, with no scaling or Y flip,
         // and Source and labels stay unset.
         UpdateWorldBounds(rectangle, true);

         _mainPoints.Add(new Vector2(rectangle.X, rectangle.ExtremeY));
         _mainPoints.Add(rectangle.Extreme);
         _mainPoints.Add(new Vector2(rectangle.ExtremeX, rectangle.Y));
         _mainPoints.Add(rectangle.Origin);

         CalculateLimits();
         _orientation = isParallel ? SheathingOrientation.Parallel : SheathingOrientation.Vertical;
         _side = boardSide;
         _sideDescription = sideDescription;
         _width = width;
         _description = description;
      }

      /// <summary>
      /// Initialises the note flags.
      /// </summary>
      /// <param name="showLocation">if set to <c>true</c> [show location].</param>
      /// <param name="showWidth">if set to <c>true</c> [show width].</param>
      /// <param name="showDescription">if set to <c>true</c> [show description].</param>
      public void InitialiseNoteFlags(Boolean showLocation, Boolean showWidth, Boolean showDescription)
      {
         _showLocation = showLocation;
         _showWidth = showWidth;
         _showDescription = showDescription;
      }

      /// <summary>
      /// Tries the get plywood note.
      /// </summary>
      /// <param name="plywoodNote">The plywood note.</param>
      /// <returns></returns>
      public bool TryGetPlywoodNote(out String plywoodNote)
      {
         // The enabled parts are joined with spaces. With side "Left", width on and description
         // "Ply", the note is "Left:", a space, the formatted width, a space, then "Ply". The
         // colon appears only when location text is present and a later part is on.
         if (_showLocation || _showWidth || _showDescription)
         {
            StringBuilder noteBuilder = new StringBuilder();
            if (_showLocation && !String.IsNullOrEmpty(_sideDescription))
            {
               noteBuilder.Append(_sideDescription);
               if (_showWidth || _showDescription)
               {
                  noteBuilder.Append(":");
               }
            }

            if (_showWidth)
            {
               if (noteBuilder.Length > 0)
               {
                  noteBuilder.Append(" ");
               }

               // Width text comes from Units.FormatDistance with the context's small length hint,
               // so it follows the output's unit settings.
               noteBuilder.Append(Units.FormatDistance(_outputContext, _width, _outputContext.SmallLengthHint));
            }

            if (_showDescription)
            {
               if (noteBuilder.Length > 0)
               {
                  noteBuilder.Append(" ");
               }

               noteBuilder.Append(_description);
            }

            plywoodNote = noteBuilder.ToString();

            // Returns false when nothing was written, for example when only location is on and the
            // side description is empty.
            return noteBuilder.Length > 0;
         }

         plywoodNote = String.Empty;
         return false;
      }

      #region Interactive Overrides

      /// <summary>
      /// Draws the Plywood object using the specified drawing context.
      /// </summary>
      /// <param name="output">The drawing context.</param>
      public override void Draw(OutputContext output)
      {
         // Drawing order matters: the outline is drawn first with the timber pen and no fill, then
         // the fill lines, glyphs and label go over it. Brush and pen are reset at the end so
         // later artefacts start from null objects.
         UpdateZOrder(output);
         output.SelectPen(PenList.Timber, _lineColour);
         output.SelectStockObject(StockObject.NullBrush);
         DrawMain(output);

         // None skips the fill entirely; the other styles are dispatched by DrawSheathingFill.
         if (_outputStyle != SheathingOutputStyle.None)
         {
            DrawSheathingFill(output);
         }

         if (_showOrientation)
         {
            if (_orientation != SheathingOrientation.None)
            {
               DrawOrientation(output);
            }
         }

         if (_showLabel)
         {
            DrawLabel(output);
         }

         output.SelectStockObject(StockObject.NullBrush);
         output.SelectStockObject(StockObject.NullPen);
      }

      /// <summary>
      /// Finds the extremity.
      /// </summary>
      /// <param name="extremityType">Type of the extremity.</param>
      /// <returns></returns>
      public Vector2 FindExtremity(ExtremityType extremityType)
      {
         // Only the limits are consulted. Leftmost and Topmost share the origin corner, Rightmost
         // and Bottommost share the extreme corner, and any other value returns Vector2.Origin.
         Vector2 extremity = Vector2.Origin;
         switch (extremityType)
         {
            case ExtremityType.Leftmost:
            case ExtremityType.Topmost:
               extremity = _limits.Origin;
               break;
            case ExtremityType.Rightmost:
            case ExtremityType.Bottommost:
               extremity = _limits.Extreme;
               break;
         }
         return extremity;
      }

      /// <summary>
      /// Applies a transformation to the Plywood.
      /// </summary>
      /// <param name="transform">The transformation.</param>
      public void Transform(LormeNix.Reporting.Utilities.MathHelper.Legacy.TransformationMatrix2 transform)
      {
         // Only the limits move; the point lists keep their coordinates, so outlines and clipping
         // still use the untransformed points.
         _limits = transform.Transform(_limits);
      }
      #endregion

      /// <summary>
      /// Hides the label if another sheet already uses the same label.
      /// </summary>
      /// <param name="plywoodLabelsUsed">The labels used so far.</param>
      internal void CheckIfDuplicateLabel(HashSet<string> plywoodLabelsUsed)
      {
         // The first sheet checked with a given label keeps it and records it in the set. Later
         // sheets with the same label have _showLabel cleared, so the order of checks decides
         // which sheet shows the label.
         if (plywoodLabelsUsed.Contains(_externalLabel))
         {
            _showLabel = false;
            return;
         }

         plywoodLabelsUsed.Add(_externalLabel);
      }

      #region Implementation

      private void DrawMain(OutputContext output)
      {
         // The detailed outline is drawn when it has four or more points; otherwise the corners
         // are drawn.
         if (HasValidPoints)
         {
            output.DrawWorldPolygon(_points);
         }
         else
         {
            output.DrawWorldPolygon(_mainPoints);
         }
      }

      private void DrawSheathingFill(OutputContext output)
      {
         // Hatching and Box take their direction from the side, and Undefined draws both
         // directions, giving cross-hatching or an X. Diagonals uses the sheet's own side for the
         // pen and adds the second diagonal only for full sheets.
         switch (_outputStyle)
         {
            default:
               break;
            case SheathingOutputStyle.Hatching:
               switch (_side)
               {
                  default:
                     break;
                  case BoardSide.Near:
                     DrawHatching(output, BoardSide.Near);
                     break;
                  case BoardSide.Far:
                     DrawHatching(output, BoardSide.Far);
                     break;
                  case BoardSide.Undefined:
                     DrawHatching(output, BoardSide.Near);
                     DrawHatching(output, BoardSide.Far);
                     break;
               }
               break;
            case SheathingOutputStyle.Box:
               switch (_side)
               {
                  default:
                     break;
                  case BoardSide.Near:
                     DrawDiagonal(output, BoardSide.Near, true);
                     break;
                  case BoardSide.Far:
                     DrawDiagonal(output, BoardSide.Far, false);
                     break;
                  case BoardSide.Undefined:
                     DrawDiagonal(output, BoardSide.Far, false);
                     DrawDiagonal(output, BoardSide.Near, true);
                     break;
               }
               break;
            case SheathingOutputStyle.Diagonals:
               // Passing _side means an Undefined side falls through to the far pen type inside
               // DrawDiagonal.
               DrawDiagonal(output, _side, false);

               if (_fullSheet)
               {
                  DrawDiagonal(output, _side, true);
               }
               break;
         }
      }

      private void DrawHatching(OutputContext output, BoardSide side)
      {
         // 75 is the perpendicular gap between hatches. Dividing by sin 45°, about 0.7071, gives a
         // horizontal step of about 106.07, and the sign of the step sets the sweep direction.
         const double spacingPoints = 75.0;
         double spacing = spacingPoints * 1.0;

         PenType boardPenType = side == BoardSide.Near ? _nearSheetPenType : _farSheetPenType;
         output.SelectPen(PenList.Timber, _lineColour, boardPenType);

         Vector2 firstPoint;
         Vector2 lastPoint;
         Double angle;
         // Near sheets sweep leftward from (ExtremeX, Y) with +45° lines until a line passes (X,
         // ExtremeY). Far sheets sweep rightward from (X, Y) with -45° lines toward (ExtremeX,
         // ExtremeY).
         if (side == BoardSide.Near)
         {
            firstPoint = new Vector2(_limits.ExtremeX, _limits.Y);
            lastPoint = new Vector2(_limits.X, _limits.ExtremeY);
            angle = Angle.DegreesToRadians(45.0);

            // spacing is always perpendicular to the hatches
            spacing /= (Math.Sin(Angle.DegreesToRadians(45.0)) * -1.0);
         }
         else
         {
            firstPoint = new Vector2(_limits.X, _limits.Y);
            lastPoint = new Vector2(_limits.ExtremeX, _limits.ExtremeY);
            angle = -Angle.DegreesToRadians(45.0);

            // spacing is always perpendicular to the hatches
            spacing /= (Math.Sin(Angle.DegreesToRadians(45.0)));
         }

         bool drawLine = true;
         List<LineSegment2> allLines = new List<LineSegment2>();

         // The same outline serves both for finding crossings and for the inside test of each
         // piece.
         Vector2Collection points = HasValidPoints ? _points : _mainPoints;
         Int32 pointCount = points.Count;

         LineEquation2 lineEquation = default(LineEquation2);
         while (drawLine)
         {
            // The step is applied before the first line, so no hatch passes through the start
            // corner itself.
            firstPoint.X += spacing;

            //
            // Generate the hatch line equation
            //
            Legacy.CalcLinePointAngle(ref lineEquation, firstPoint, angle, 0.0);

            //
            // Intersect the generated hatch line with the polygon
            //
            Vector2Collection points2Collection;
            // Fewer than two crossings means the line misses the outline and adds nothing, but the
            // sweep still advances.
            if (Legacy.IntersectLineWithPolygon(out points2Collection, lineEquation, points, pointCount, 1.0) > 1)
            {
               //
               // Sort by distance from the start point and collect these lines
               //
               points2Collection.Sort(new ComparePointsByDistance(firstPoint));

               // Consecutive sorted crossings bound the pieces, and a piece is kept only if its
               // midpoint lies inside the polygon, so gaps in concave outlines are dropped.
               // Crossings within 1e-6 of each other are skipped but still move the start forward.
               Vector2 lineStart = points2Collection[0];
               for (int i = 1; i < points2Collection.Count; ++i)
               {
                  Vector2 lineEnd = points2Collection[i];

                  if (!Legacy.AreSamePoint(lineStart, lineEnd, 1e-06))
                  {
                     Vector2 midPoint = (lineStart + lineEnd) / 2.0;

                     if (Legacy.IsPointInConcavePolygon(points, points.Count, midPoint, true))
                     {
                        allLines.Add(new LineSegment2(lineStart, lineEnd));
                     }
                  }

                  lineStart = lineEnd;
               }
            }

            // The sweep continues while lastPoint's signed distance from the current line is not
            // negative, so the last line tried is the first one beyond that corner.
            drawLine = !Tolerance.IsNegative(Legacy.GetLineDistAbovePoint(lineEquation, lastPoint));
         }

         // Lines are collected first and then drawn together with the board pen selected above,
         // which stays current afterwards.
         foreach (LineSegment2 line in allLines)
         {
            output.MoveToWorldPosition(line.Start);
            output.DrawWorldLineTo(line.End);
         }
      }

      private void DrawDiagonal(OutputContext output, BoardSide side, bool leftToRight)
      {
         // The caller's pen is restored at the end, so the box and diagonal styles leave the
         // outline pen selected.
         Pen originalPen = output.CurrentPen;

         //
         // Set the appropriate pen for the outlines
         //
         PenType boardPenType = side == BoardSide.Near ? _nearSheetPenType : _farSheetPenType;
         output.SelectPen(PenList.Timber, _lineColour, boardPenType);

         Vector2 firstPoint;
         Vector2 lastPoint;
         // leftToRight runs from (X, Y) to (ExtremeX, ExtremeY); otherwise the line runs from
         // (ExtremeX, Y) to (X, ExtremeY). Box style uses true for near sheets and false for far
         // ones.
         if (leftToRight)
         {
            firstPoint = new Vector2(_limits.X, _limits.Y);
            lastPoint = new Vector2(_limits.ExtremeX, _limits.ExtremeY);
         }
         else
         {
            firstPoint = new Vector2(_limits.ExtremeX, _limits.Y);
            lastPoint = new Vector2(_limits.X, _limits.ExtremeY);
         }

         LineEquation2 lineEquation = default(LineEquation2);
         // Nothing is drawn unless the line equation call returns a positive value.
         if (Legacy.CalcLinePointPoint2(ref lineEquation, firstPoint, lastPoint) > 0)
         {
            // Clipping works on a new collection built from whichever outline applies.
            Vector2Collection points = HasValidPoints ? new Vector2Collection(_points) : new Vector2Collection(_mainPoints);

            //
            // Intersect the generated diagonal line with the polygon
            //
            Vector2Collection points2Collection;
            if (Legacy.IntersectLineWithPolygon(out points2Collection, lineEquation, points, points.Count, 1.0) > 1)
            {
               //
               // Sort by distance from the start point and draw these lines
               //
               points2Collection.Sort(new ComparePointsByDistance(firstPoint));

               // Same piece-by-piece clipping as DrawHatching, except that each kept piece is
               // drawn immediately.
               Vector2 lineStart = points2Collection[0];
               for (int i = 1; i < points2Collection.Count; ++i)
               {
                  Vector2 lineEnd = points2Collection[i];

                  if (!Legacy.AreSamePoint(lineStart, lineEnd, 1e-06))
                  {
                     Vector2 midPoint = (lineStart + lineEnd) / 2.0;

                     if (Legacy.IsPointInConcavePolygon(points, points.Count, midPoint, true))
                     {
                        output.MoveToWorldPosition(lineStart);
                        output.DrawWorldLineTo(lineEnd);
                     }
                  }

                  lineStart = lineEnd;
               }
            }
         }
         output.CurrentPen = originalPen;
      }

      private void DrawOrientation(OutputContext output)
      {
         // This solid brush fills the arrowhead polygons; Draw resets it to the null brush
         // afterwards.
         output.CurrentBrush = new SolidBrush(_lineColour);

         //
         // Calculate the origin
         //

         Double yOrigin;
         // Glyph row Y is ExtremeY - H/6 for near sheets, ExtremeY - 5H/6 for far sheets, and
         // mid-height otherwise. With H 600 and ExtremeY 600, that gives 500, 100 and 300.
         if (_side == BoardSide.Near)
         {
            yOrigin = _limits.ExtremeY - _limits.Height / 6.0;
         }
         else if (_side == BoardSide.Far)
         {
            yOrigin = _limits.ExtremeY - 5.0 * (_limits.Height / 6.0);
         }
         else
         {
            yOrigin = _limits.ExtremeY - _limits.Height / 2.0;
         }

         //
         // Generate the reference glyphs
         //

         double glyphsCount = 5.0;
         // Glyph count adapts to width by testing the five-glyph period against 100, 250 and 500.
         // Width 400 gives 80, so 2 glyphs of period 200; width 1200 gives 240, so 3 of period
         // 400; width 3000 gives 600, so 5 glyphs stay.
         double glyphsPeriod = _limits.Width / glyphsCount;

         if (glyphsPeriod < 100.0)
         {
            glyphsCount = 2.0;
         }
         else if (glyphsPeriod < 250.0)
         {
            glyphsCount = 3.0;
         }
         else if (glyphsPeriod < 500.0)
         {
            glyphsCount = 4.0;
         }

         glyphsPeriod = _limits.Width / glyphsCount;

         double xOrigin = _limits.X;

         // Nominal sizes are 10 and 4 points in world units; their ratio, 2.5, is kept whenever
         // the glyph shrinks.
         double glyphSize = output.ConvertPointsToWorldUnits(10.0);
         double circleSize = output.ConvertPointsToWorldUnits(4.0);
         for (short i = 0; i < glyphsCount; i++)
         {
            Vector2 start;
            Vector2 end;

            // Parallel splits each period into a quarter gap, a half-period line and a quarter
            // gap. With period 400, the line runs from x + 100 to x + 300 and the next glyph
            // starts at x + 400.
            if (_orientation == SheathingOrientation.Parallel)
            {
               /********* Odd ***********
               *         /\             *
               *      o-(**x)           *
               *         \/             *
               **************************/
               xOrigin += glyphsPeriod / 4.0;
               start = new Vector2(xOrigin, yOrigin);

               xOrigin += glyphsPeriod / 2.0;
               end = new Vector2(xOrigin, yOrigin);

               output.MoveToWorldPosition(start);
               output.DrawWorldLineTo(end);

               xOrigin += glyphsPeriod / 4.0;
            }
            else if (_orientation == SheathingOrientation.Vertical)
            {
               /********* Odd ***********
               *      x                 *
               *      |. 	             *
               *      o.                *
               *      |                 *
               *      ()                *
               *      |                 *
               *      |.                *
               *      x                 *
               **************************/
               xOrigin += glyphsPeriod / 2.0;

               if (_side == BoardSide.Near)
               {
                  start = new Vector2(xOrigin, yOrigin + _limits.Height / 12.0);
               }
               else if (_side == BoardSide.Far)
               {
                  start = new Vector2(xOrigin, yOrigin - _limits.Height / 12.0);
               }
               else
               {
                  start = new Vector2(xOrigin, yOrigin - _limits.Height / 6.0);
               }

               if (_side == BoardSide.Near)
               {
                  end = new Vector2(xOrigin, yOrigin - _limits.Height / 6.0);
               }
               else if (_side == BoardSide.Far)
               {
                  end = new Vector2(xOrigin, yOrigin + _limits.Height / 6.0);
               }
               else
               {
                  end = new Vector2(xOrigin, yOrigin + _limits.Height / 6.0);
               }

               output.MoveToWorldPosition(start);
               output.DrawWorldLineTo(end);

               // For near sheets, start and end are swapped after drawing, so the arrowhead apex
               // sits at the other end of the line.
               if (_side == BoardSide.Near)
               {
                  Vector2 tempPt = end;
                  end = start;
                  start = tempPt;
               }

               xOrigin += glyphsPeriod / 2.0;
            }
            else
            {
               // Orientation None stops glyph drawing entirely.
               return;
            }

            // The glyph shrinks to a quarter of a horizontal line or a third of a vertical line
            // when those are shorter, and circleSize follows to keep the ratio. For example, glyph
            // 10, circle 4 and a horizontal line of 20 give glyph 5 and circle 2. The shrunk size
            // carries over into later glyphs.
            double drawingScale = glyphSize / circleSize;

            if (_orientation == SheathingOrientation.Parallel)
            {
               if (System.Math.Abs((end.X - start.X) / 4.0) < glyphSize)
               {
                  glyphSize = System.Math.Abs(end.X - start.X) / 4.0;
               }
            }
            else if (System.Math.Abs((end.Y - start.Y) / 3.0) < glyphSize)
            {
               glyphSize = System.Math.Abs(end.Y - start.Y) / 3.0;
            }

            circleSize = glyphSize / drawingScale;

            // Each arrowhead is a closed triangle with its apex at start, its base glyphSize away
            // and a half-width of circleSize. Parallel example: start (0, 0), glyph 10 and circle
            // 4 give base points (10, -4) and (10, 4). Vertical bases lie across X at start.Y +
            // glyphSize.
            Vector2Collection arrowhead = new Vector2Collection(4);
            if (_orientation == SheathingOrientation.Parallel)
            {
               Vector2 orthog = new Vector2(start.X + glyphSize, start.Y);
               Vector2 displace = (orthog - start) * circleSize / glyphSize;

               arrowhead.Add(start);
               arrowhead.Add(new Vector2(orthog.X - displace.Y, orthog.Y - displace.X));
               arrowhead.Add(new Vector2(orthog.X - displace.Y, orthog.Y + displace.X));
               arrowhead.Add(start);
            }
            else
            {
               Vector2 orthog = new Vector2(start.X, start.Y + glyphSize);
               Vector2 displace = (orthog - start) * circleSize / glyphSize;

               arrowhead.Add(start);
               arrowhead.Add(new Vector2(orthog.X - displace.Y, orthog.Y + displace.X));
               arrowhead.Add(new Vector2(orthog.X + displace.Y, orthog.Y + displace.X));
               arrowhead.Add(start);
            }

            output.DrawWorldPolygon(arrowhead);
         }
      }

      private void DrawLabel(OutputContext output)
      {
         // select the font
         Font font;
         // The standard font is cloned before its height is set, so the font returned by the
         // output keeps its own height.
         output.GetFont(out font, FontList.Standard);
         Font localFont = font.Clone() as Font;
         localFont.Height = _textSize;

         // Set the display font and text size to be used by the output context.
         output.CurrentFont = localFont;

         // The text extent is divided by EffectiveWorldUnitsScale so that it can be combined with
         // world coordinates.
         Size textExtent = output.CalculateTextExtent(_externalLabel);
         textExtent.Scale(1.0 / output.EffectiveWorldUnitsScale);

         double yLocation;
         // When glyphs are shown for a near or far sheet, the label shares the glyph row, nudged
         // by H/24 for vertical glyphs; otherwise it sits at mid-height. Example: H 600, ExtremeY
         // 600, a near sheet with vertical glyphs gives 500 - 25 = 475.
         if (_showOrientation && (_orientation != SheathingOrientation.None) && (_side == BoardSide.Near))
         {
            yLocation = _limits.ExtremeY - _limits.Height / 6.0;

            if (_orientation == SheathingOrientation.Vertical)
            {
               yLocation -= _limits.Height / 24.0;
            }
         }
         else if (_showOrientation && (_orientation != SheathingOrientation.None) && (_side == BoardSide.Far))
         {
            yLocation = _limits.ExtremeY - 5.0 * (_limits.Height / 6.0);

            if (_orientation == SheathingOrientation.Vertical)
            {
               yLocation += _limits.Height / 24.0;
            }
         }
         else
         {
            yLocation = _limits.Origin.Y + _limits.Height / 2.0;
         }

         // Half the text height is added here, and the box then spans from anchor Y minus the full
         // height up to anchor Y.
         yLocation += textExtent.Height / 2.0;

         Vector2 anchorPoint = new Vector2(_limits.Origin.X + _limits.Width / 2.0, yLocation);

         if (_boxLabel)
         {
            double labelPadding = output.ConvertPointsToWorldUnits(_labelBoxPaddingPoints);

            // Box example: anchor X 200, text width 40 and padding 2 give a rectangle starting at
            // X 178 with width 44.
            Rectangle textBounds = new Rectangle(anchorPoint.X - textExtent.Width / 2.0 - labelPadding, anchorPoint.Y - textExtent.Height, textExtent.Width + 2.0 * labelPadding, textExtent.Height);

            output.SelectPen(PenList.Dimension, _lineColour);
            // Opaque labels get a white box fill; otherwise the box is drawn as an outline only.
            if (_showLabelOpaque)
            {
               output.CurrentBrush = new SolidBrush(Colour.White);
            }
            else
            {
               output.SelectStockObject(StockObject.NullBrush);
            }
            output.DrawWorldRectangle(textBounds);
         }
         else
         {
            // Without a box, opacity is passed to the output for the text itself and set back to
            // false after drawing.
            output.IsOpaque = _showLabelOpaque;
            output.SelectStockObject(StockObject.NullBrush);
         }

         // Text always uses the main black pen; _lineColour affects only the box outline.
         output.SelectPen(PenList.Main, Colour.Black);
         output.TextAlign = 14u;
         output.DrawWorldText(anchorPoint.X, anchorPoint.Y, _externalLabel);
         output.IsOpaque = false;
      }

      private void CalculateLimits()
      {
         // Limits come only from the corner list, never from the detailed outline.
         _limits = _mainPoints.Extents;
      }

      /// <summary>
      /// Each point can only widen the range; an empty collection leaves both bounds unchanged.
      /// </summary>
      private static void UpdateMinMax(Vector2Collection points, ref Double minX, ref Double maxX)
      {
         foreach (Vector2 point in points)
         {
            minX = Math.Min(minX, point.X);
            maxX = Math.Max(maxX, point.X);
         }
      }

      private static void UpdateTopBottom(Vector2Collection points, ref Double topY, ref Double bottomY)
      {
         foreach (Vector2 point in points)
         {
            topY = Math.Min(topY, point.Y);
            bottomY = Math.Max(bottomY, point.Y);
         }
      }
      #endregion

      #region ILoggable implementation

      public string LogId
      {
         get
         {
            // D2 pads to at least two digits: 5 gives "#05" and 123 gives "#123".
            return String.Format(CultureInfo.InvariantCulture, "#{0:D2}", _refId);
         }
      }

      public string ObjectType
      {
         get { return "Plywood Sheet"; }
      }

      /// <summary>
      /// Implementation of ILoggable.DumpState method
      /// </summary>
      public void DumpState(Log output)
      {
         output.WriteVerticies("Main Points", _mainPoints);
         output.WriteVerticies("Horizontal Points", _horizontalPoints);
         output.WriteVerticies("Vertical Points", _verticalPoints);
         output.WriteRectangleField("Limits", _limits);
         output.WriteEnumField("Side", _side);

         // Points, limits and side are always logged; the remaining settings are logged only with
         // verbose options.
         if (output.Options.IsVerbose)
         {
            output.WriteEnumField("SheetOrientation", _orientation);
            output.WriteColourField("Line Colour", _lineColour);
            output.WriteBoolField("Show Location", _showLocation);
            output.WriteBoolField("Show Width", _showWidth);
            output.WriteBoolField("Show Description", _showDescription);
            output.WriteStringField("Side Description", _sideDescription);
            output.WriteStringField("Description", _description);
            output.WriteDistanceField("Width", _width);
            output.WritePaperSizeField("Text Height", _textSize);
            output.WriteStringField("Internal Label", _internalLabel);
            output.WriteStringField("External Label", _externalLabel);
            output.WriteBoolField("Show Label", _showLabel);
            output.WriteBoolField("Box Label", _boxLabel);
            output.WriteBoolField("Show Label Opaque", _showLabelOpaque);
            output.WriteBoolField("Show Direction", _showOrientation);
            output.WriteEnumField("Output Style", _outputStyle);
            output.WriteBoolField("Full Sheet", _fullSheet);
         }
      }
      #endregion
   }
}
