/*
 * Models one member as a closed outline polygon and draws it, with its section sizes, material,
 * colours, bevel cuts, reductions and overlays, onto an OutputContext. The vertex list is split at
 * _end0Points: vertices before that index form one end and the rest form the other. The edge from
 * the last vertex back to the first, and the edge across that split, are the two long sides that
 * most geometric queries and CalculateLines rely on. InitialisePoints must run before
 * InitialiseData, because InitialiseData reads the vertices and may move the split. Width, z depth
 * and the split must be set before the bevel cuts and the plan rectangle are built from them. Draw
 * reads all of this state, while the query methods, such as those for extremities, lengths, member
 * lines and notches, only read the vertices.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using LormeNix.Reporting.Utilities.MathHelper;
using ReductionType = LormeNix.Reporting.FrameImageHelper.FrameData.ReductionType;
using Graphics = LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;

namespace LormeNix.Reporting.FrameImageRenderer
{
    /// <summary>
    /// An interactive, loggable item built with the Beam artefact type. The Material setter can
    /// later switch its interactive type to Unknown, and LogId, ObjectType and DumpState supply its
    /// log output.
    /// </summary>
    internal class Member : PassiveInteractive, ILoggable
    {
        // Stored data fields.
        private string _id;
        /// <summary>
        /// Grade text, which InitialiseMaterial fills with species and grade only while it is still
        /// empty.
        /// </summary>
        private string _grade;
        /// <summary>
        /// Section size text of the form "WxD". InitialiseData parses it into _width and _depth,
        /// and a leading lowercase 't' sets _isTurboWeb.
        /// </summary>
        private string _size;
        private string _label;
        private string _partLabel;
        private CutMemberType _memberType;
        /// <summary>
        /// Count of the leading vertices that belong to end 0. Vertices from this index to the end
        /// of _points belong to the other end, so the edges that join the two ends are (_end0Points
        /// - 1, _end0Points) and (last, 0).
        /// </summary>
        private int _end0Points;
        private int _partId;
        /// <summary>
        /// Closed copy of the drawn polygon, with the first vertex repeated at the end.
        /// DefineOutlinePoints rebuilds it on every draw and overlap test, and DumpState logs it.
        /// </summary>
        private Vector2Collection _outlines;
        private int _layerId;
        /// <summary>
        /// Outline vertices in internal units, with any duplicated closing vertex removed. Every
        /// geometric query indexes into this collection.
        /// </summary>
        private Vector2Collection _points;
        private Vector2Collection _horizontalPoints;
        private Vector2Collection _verticalPoints;
        /// <summary>
        /// Jack variants, kept sorted by the X of each variant's first point (see AddVariant) and
        /// drawn after the member fill.
        /// </summary>
        private List<JackVariant> _jackVariantPoints;
        private bool _isStacked;
        private string _masterMamberId;
        private int _numberOfStackedChords;
        /// <summary>
        /// Up to two lines built by CalculateLines. When both exist, index 0 holds the line whose
        /// equation Distance is smaller.
        /// </summary>
        private List<MemberLine> _memberLines;
        /// <summary>
        /// True only when CalculateLines produced both member lines. FindMidPoint and FindLineEnd
        /// read _memberLines only when this is set, and otherwise work directly from the vertices.
        /// </summary>
        private bool _hasFoundLines;
        /// <summary>
        /// Plain bevel line segments. Draw uses them only when _bevelCuts is empty.
        /// </summary>
        private List<LineSegment2> _bevels;
        /// <summary>
        /// Bevel cut polygons built by InitialiseEndBevelCuts. When any exist, they replace _bevels
        /// in Draw.
        /// </summary>
        private List<BevelCut> _bevelCuts;
        private BevelOutputStyle _bevelOutputStyle;
        /// <summary>
        /// Reductions that GetReducedMemberPoints splices into the outline before it is drawn.
        /// </summary>
        private List<Reduction> _reductions;
        private Colour _fillColour;
        private Colour _lineColour;
        private Colour _highlightLineColour;
        private Colour _highlightFillColour;
        /// <summary>
        /// Selects the highlight colours in GetLineColour and GetFillColour.
        /// </summary>
        private bool _isHighlighted;
        /// <summary>
        /// The pen style. ChangedStyle is drawn as Solid.
        /// </summary>
        private PenType _drawStyle;
        private ExternalEdge _externalEdge;
        private OutputMaterialType _material;
        private bool _hasOddWidth;
        private bool _hasOddDepth;
        private int _startJointId;
        private int _endJointId;
        private double _width;
        private double _depth;
        private bool _showBevels;
        private bool _showOutlineOnly;
        /// <summary>
        /// Offset, in internal units, from Y = 0 to the top edge of the generated plan, horizontal
        /// and vertical rectangles. The value is negated when it is used.
        /// </summary>
        private double _zOffset;
        /// <summary>
        /// Thickness of those rectangles. When no positive depth is given, it falls back to _width.
        /// </summary>
        private double _zDepth;
        private bool _isTurboWeb;
        private bool _showTurboWebOverlay;
        private Colour _turboWebOverlayFillColour;
        private Colour _turboWebOverlayLineColour;
        /// <summary>
        /// Passed to every SelectPen call made while drawing. Null leaves the pen's own thickness
        /// in place.
        /// </summary>
        private double? _outlineThicknessOverride;
        /// <summary>
        /// Item-specific outline and fill colours. When present, they take precedence over
        /// _lineColour and _fillColour.
        /// </summary>
        private ItemColours _normalItemColours;
        /// <summary>
        /// Item-specific highlight colours. When present, they take precedence over the highlight
        /// properties.
        /// </summary>
        private ItemColours _highlightItemColours;

        // Public interface
        public string PartLabel
        {
            get { return _partLabel; }
            set { _partLabel = value; }
        }

        public string Id
        {
            get { return _id; }
        }

        public string Grade
        {
            get { return _grade; }
        }

        public string Size
        {
            get { return _size; }
        }

        public string Label
        {
            get { return _label; }
            set { _label = value; }
        }

        public CutMemberType MemberType
        {
            get { return _memberType; }
            set { _memberType = value; }
        }

        public int End0Points
        {
            get { return _end0Points; }
        }

        public int PartId
        {
            get { return _partId; }
        }

        public int LayerId
        {
            get { return _layerId; }
        }

        public Vector2Collection Points
        {
            get { return _points; }
        }

        public Vector2Collection HorizontalPoints
        {
            get { return _horizontalPoints; }
        }

        public Vector2Collection VerticalPoints
        {
            get { return _verticalPoints; }
        }

        public List<JackVariant> JackVariantPoints
        {
            get { return _jackVariantPoints; }
        }

        public bool IsStacked
        {
            get { return _isStacked; }
            set { _isStacked = value; }
        }

        public string MasterMemberId
        {
            get { return _masterMamberId; }
            set { _masterMamberId = value; }
        }

        public int NumberOfStackedChords
        {
            get { return _numberOfStackedChords; }
            set { _numberOfStackedChords = value; }
        }

        public List<MemberLine> MemberLines
        {
            get { return _memberLines; }
        }

        public bool HasFoundLines
        {
            get { return _hasFoundLines; }
        }

        public PenType DrawStyle
        {
            get { return _drawStyle; }
            set { _drawStyle = value; }
        }

        public Colour HighlightLineColour
        {
            get { return _highlightLineColour; }
            set { _highlightLineColour = value; }
        }

        public Colour HighlightFillColour
        {
            get { return _highlightFillColour; }
            set { _highlightFillColour = value; }
        }

        public bool ShowBevels
        {
            get { return _showBevels; }
            set { _showBevels = value; }
        }

        public double Width
        {
            get { return _width; }
        }

        public double Depth
        {
            get { return _depth; }
        }

        public int StartJointId
        {
            get { return _startJointId; }
            set { _startJointId = value; }
        }

        public int EndJointId
        {
            get { return _endJointId; }
            set { _endJointId = value; }
        }

        /// <summary>
        /// Reads the live vertex count, which is smaller than the supplied count when
        /// InitialisePoints dropped a closing duplicate.
        /// </summary>
        public int NumberOfPoints
        {
            get { return _points.Count; }
        }

        public Colour LineColour
        {
            get { return _lineColour; }
            set { _lineColour = value; }
        }

        public Colour FillColour
        {
            get { return _fillColour; }
            set { _fillColour = value; }
        }

        public OutputMaterialType Material
        {
            get { return _material; }
            set
            {
                // Acts only on a real change. Setting the same value again does not call
                // UpdateInteractiveType a second time.
                if (_material != value)
                {
                    _material = value;
                    if (_material == OutputMaterialType.Posi)
                    {
                        // This causes the hit testing to pass through this member.
                        UpdateInteractiveType(ArtefactType.Unknown);
                    }
                }
            }
        }

        public bool IsMaterialMetal
        {
            get { return _material == OutputMaterialType.Metal; }
        }

        public bool IsMaterialPosi
        {
            get { return _material == OutputMaterialType.Posi; }
        }

        public bool HasOddWidth
        {
            get { return _hasOddWidth; }
            set { _hasOddWidth = value; }
        }

        public bool HasOddDepth
        {
            get { return _hasOddDepth; }
            set { _hasOddDepth = value; }
        }

        public ExternalEdge ExternalEdge
        {
            get { return _externalEdge; }
            set { _externalEdge = value; }
        }

        public bool ShowOutlineOnly
        {
            get { return _showOutlineOnly; }
            set { _showOutlineOnly = value; }
        }

        public double? OutlineThicknessOverride
        {
            get { return _outlineThicknessOverride; }
            set { _outlineThicknessOverride = value; }
        }

        internal bool IsTurboWeb
        {
            get { return _isTurboWeb; }
        }

        public bool ShowTurboWebOverlay
        {
            get { return _showTurboWebOverlay; }
            set { _showTurboWebOverlay = value; }
        }

        public Colour TurboWebOverlayLineColour
        {
            get { return _turboWebOverlayLineColour; }
            set { _turboWebOverlayLineColour = value; }
        }

        public Colour TurboWebOverlayFillColour
        {
            get { return _turboWebOverlayFillColour; }
            set { _turboWebOverlayFillColour = value; }
        }

        public BevelOutputStyle BevelOutputStyle
        {
            get { return _bevelOutputStyle; }
            set { _bevelOutputStyle = value; }
        }

        public double ZDepth
        {
            get { return _zDepth; }
        }

        public double ZOffset
        {
            get { return _zOffset; }
        }

        // Result type definitions.
        public struct MemberLine
        {
            /// <summary>
            /// The segment and the line equation of one long side of the member.
            /// </summary>
            public LineSegment2 Segment;
            public LineEquation2 Line;

            public override string ToString()
            {
                return string.Format("{0} ({1})", this.Segment, this.Line);
            }
        }

        // Construction
        public Member() : base(ArtefactType.Beam)
        {
            // Defaults for a member that has no data yet. The joint IDs start at -1, the stacked
            // chord count at 1, both colour pairs are black on red, and all point collections are
            // empty, so geometric queries that index _points throw until InitialisePoints runs.
            _id = string.Empty;
            _grade = string.Empty;
            _size = string.Empty;
            _label = string.Empty;
            _lineColour = Colour.Black;
            _fillColour = new Colour(255, 0, 0);
            _highlightLineColour = Colour.Black;
            _highlightFillColour = new Colour(255, 0, 0);
            _partId = 0;
            _externalEdge = ExternalEdge.Unknown;
            _material = OutputMaterialType.Unknown;
            _masterMamberId = string.Empty;
            _isStacked = false;
            _numberOfStackedChords = 1;
            _hasOddWidth = false;
            _hasOddDepth = false;
            _startJointId = -1;
            _endJointId = -1;
            _width = 0.0;
            _depth = 0.0;
            _isHighlighted = false;
            _drawStyle = PenType.ChangedStyle;
            _hasFoundLines = false;
            _showBevels = true;
            _points = new Vector2Collection();
            _outlines = new Vector2Collection();
            _horizontalPoints = new Vector2Collection();
            _verticalPoints = new Vector2Collection();
            _bevels = new List<LineSegment2>();
            _bevelCuts = new List<BevelCut>();
            _reductions = new List<Reduction>();
            _memberLines = new List<MemberLine>();
            _jackVariantPoints = new List<JackVariant>();
            _partLabel = string.Empty;
            _showOutlineOnly = false;
            _showTurboWebOverlay = false;
        }

        // Public methods.
        public double CalculateLength()
        {
            // Measures the member's extent along the axis through the first and last vertices.
            // Each vertex gets a perpendicular to that axis, and the perpendiculars with the
            // smallest and largest Distance mark the two ends. Their crossings with the axis are
            // measured apart. For the vertices (0,0),(0,10),(100,10),(100,0), the axis is y = 0,
            // the extreme perpendiculars pass through x = 0 and x = 100, and the result is 100.
            // The result is 0 when there are fewer than two vertices, when the axis cannot be
            // formed, or when an intersection fails.
            double ret = 0.0;

            if (_points.Count > 1)
            {
                LineEquation2 main = default(LineEquation2), maxPerp, minPerp = default(LineEquation2), test = default(LineEquation2);
                if (Legacy.CalcLinePointPoint2(ref main, _points[0], _points[_points.Count - 1]) != 0)
                {
                    Legacy.CalcLinePerpPoint(ref minPerp, main, _points[0], 0);
                    // Both extremes start at vertex 0, so the loop can begin at index 1.
                    maxPerp = minPerp;

                    for (int index = 1; index < _points.Count; ++index)
                    {
                        Legacy.CalcLinePerpPoint(ref test, main, _points[index], 0);

                        if (test.Distance < minPerp.Distance)
                        {
                            minPerp = test;
                        }

                        if (test.Distance > maxPerp.Distance)
                        {
                            maxPerp = test;
                        }
                    }

                    Vector2 startPoint = default(Vector2), endPoint = default(Vector2);
                    if (Legacy.IntersectLines(ref startPoint, minPerp, main) &&
                        Legacy.IntersectLines(ref endPoint, maxPerp, main))
                    {
                        ret = Legacy.GetDistPointPoint(startPoint, endPoint);
                    }
                }
            }

            return ret;
        }

        public double CalculateDistanceFromPolyEndToPoint(int polygonEnd, Vector2 point)
        {
            // Returns the distance from point to the nearest vertex of one end. A polygonEnd of 1
            // searches vertices 0 to _end0Points - 1, and any other value searches _end0Points to
            // the last vertex. _end0Points must lie between 1 and Count - 1, or the first lookup
            // throws.
            double minDist;
            int startPoint = _end0Points;

            if (polygonEnd == 1)
            {
                minDist = Legacy.GetDistPointPoint(_points[0], point);
                for (int index = 1; index < startPoint; ++index)
                {
                    double test = Legacy.GetDistPointPoint(_points[index], point);
                    if (test < minDist)
                    {
                        minDist = test;
                    }
                }
            }
            else
            {
                minDist = Legacy.GetDistPointPoint(_points[startPoint], point);
                for (int index = startPoint + 1; index < this.NumberOfPoints; ++index)
                {
                    double test = Legacy.GetDistPointPoint(_points[index], point);
                    if (test < minDist)
                    {
                        minDist = test;
                    }
                }
            }

            return minDist;
        }

        public void InitialisePoints(Vector2Collection points, int end0Points)
        {
            // Takes a new copy, so later changes to the caller's collection do not reach this
            // member.
            _points = new Vector2Collection(points);

            int lastPoint = _points.Count - 1;
            // A polygon that repeats its first vertex as its last, within 0.0001, loses that copy.
            // Without this, the closing edge (last, 0) would have zero length. _end0Points is
            // stored exactly as given and is not adjusted for the removal.
            if (_points.Count > 2)
            {
                if (_points[0].Distance(_points[lastPoint]) < 0.0001)
                {
                    _points.RemoveAt(lastPoint);
                }
            }

            // Must be set before CalculateLines, which reads the split. CalculateLines also
            // branches on the material in force at this call, so setting Material afterwards does
            // not rebuild the lines.
            _end0Points = end0Points;
            UpdateWorldBounds(_points, true);
            CalculateLines();
        }

        public void InitialiseHorizontalPoints(Vector2Collection points)
        {
            // Replaces any existing horizontal points with a Y-flipped copy, scaled by (1, -1).
            // The closing duplicate is then removed as in InitialisePoints.
            _horizontalPoints = points.ScaleTo(new Vector2(1.0, -1.0));
            int lastPoint = _horizontalPoints.Count - 1;
            if (_horizontalPoints.Count > 2)
            {
                if (_horizontalPoints[0].Distance(_horizontalPoints[lastPoint]) < 0.0001)
                {
                    _horizontalPoints.RemoveAt(lastPoint);
                }
            }
        }

        public void GenerateHorizontalPoints()
        {
            // Builds a rectangle that spans the X extent of the outline. Its top edge is at
            // -_zOffset and it extends _zDepth further down. For X from 100 to 500, _zOffset 10
            // and _zDepth 35, it appends (100,-10),(500,-10),(500,-45),(100,-45).
            double minX = double.MaxValue;
            double maxX = double.MinValue;

            foreach (Vector2 point in _points)
            {
                minX = Math.Min(minX, point.X);
                maxX = Math.Max(maxX, point.X);
            }

            // A member whose X extent is within 1.0 gets no horizontal rectangle.
            if (Tolerance.IsNearEqual(minX, maxX, 1.0))
            {
                return;
            }

            double top = -_zOffset;
            double bottom = top - _zDepth;
            // Appends to the collection rather than replacing it, so calling this twice, or after
            // InitialiseHorizontalPoints, leaves both point sets in place.
            _horizontalPoints.Add(minX, top);
            _horizontalPoints.Add(maxX, top);
            _horizontalPoints.Add(maxX, bottom);
            _horizontalPoints.Add(minX, bottom);
        }

        public void InitialiseVerticalPoints(Vector2Collection points)
        {
            // Unlike InitialiseHorizontalPoints, this appends to the existing points and does not
            // flip Y.
            _verticalPoints.AddRange(points);

            int lastPoint = _verticalPoints.Count - 1;
            if (_verticalPoints.Count > 2)
            {
                if (_verticalPoints[0].Distance(_verticalPoints[lastPoint]) < 0.0001)
                {
                    _verticalPoints.RemoveAt(lastPoint);
                }
            }
        }

        public void GenerateVerticalPoints()
        {
            // Builds a rectangle that spans the Y extent of the outline and lies between X =
            // -_zDepth - _zOffset and X = -_zOffset. For Y from 0 to 300, _zOffset 10 and _zDepth
            // 35, it appends (-45,300),(-45,0),(-10,0),(-10,300).
            double minY = double.MaxValue;
            double maxY = double.MinValue;

            foreach (Vector2 point in _points)
            {
                minY = Math.Min(minY, point.Y);
                maxY = Math.Max(maxY, point.Y);
            }

            // A member whose Y extent is within 1.0 gets no vertical rectangle.
            if (Tolerance.IsNearEqual(minY, maxY, 1.0))
            {
                return;
            }

            double left = -_zDepth - _zOffset;
            double right = left + _zDepth;

            _verticalPoints.Add(left, maxY);
            _verticalPoints.Add(left, minY);
            _verticalPoints.Add(right, minY);
            _verticalPoints.Add(right, maxY);
        }

        public void InitialiseData(double nativeToInternalScale, string id, string grade, string size,
            string label, CutMemberType memberType, int partId, int layerId)
        {
            // Requires InitialisePoints to have run first, with _end0Points at least 1, because
            // the split check below indexes _points directly.
            _grade = grade;
            _id = id;
            InteractiveId = id;
            _size = size;
            _label = label;
            _memberType = memberType;

            // Part IDs below 1 are raised to 1.
            _partId = Math.Max(partId, 1);
            _layerId = layerId;

            // Splits the size at the first 'X' in either case. For "90x45" with a scale of 1,
            // width becomes 90 and depth 45. A side that does not parse becomes 0. A null size, or
            // one without an 'X', leaves width and depth unchanged.
            int sectionDelimiter = size == null ? -1 : size.ToUpperInvariant().IndexOf('X');
            if (sectionDelimiter >= 0)
            {
                double width;
                if (double.TryParse(size.Substring(0, sectionDelimiter), NumberStyles.Float, CultureInfo.InvariantCulture, out width))
                {
                    _width = width * nativeToInternalScale;
                }
                else
                {
                    _width = 0.0;
                }

                if (double.TryParse(size.Substring(sectionDelimiter + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out width))
                {
                    _depth = width * nativeToInternalScale;
                }
                else
                {
                    _depth = 0.0;
                }
            }

            // Fix the member lies at _end0Points
            Vector2 first = _points[0];
            Vector2 last = _points[_points.Count - 1];
            // Checks that the split edge (_end0Points - 1, _end0Points) runs parallel, within 0.5,
            // to the closing edge (first, last). If it does not, the split is moved.
            bool hasFixedPoints = true;
            LineEquation2 line = default(LineEquation2);
            if (Legacy.CalcLinePointPoint2(ref line, first, last) < 0)
            {
                hasFixedPoints = false;
            }
            Vector2 point1 = _points[_end0Points];
            Vector2 point2 = _points[_end0Points - 1];
            LineEquation2 line2 = default(LineEquation2);
            if (Legacy.CalcLinePointPoint2(ref line2, point1, point2) < 0)
            {
                hasFixedPoints = false;
            }
            if (hasFixedPoints && !Legacy.AreLinesParallel(line, line2, 0.5))
            {
                hasFixedPoints = false;
            }

            // First fallback: the mirrored split at Count - _end0Points. With 6 vertices and a
            // split of 2, it tests the edge (3, 4) and sets the split to 4 if that edge is
            // parallel.
            if (!hasFixedPoints)
            {
                hasFixedPoints = true;
                point1 = _points[_points.Count - _end0Points];
                point2 = _points[_points.Count - _end0Points - 1];
                if (Legacy.CalcLinePointPoint2(ref line2, point1, point2) < 0)
                {
                    hasFixedPoints = false;
                }
                if (hasFixedPoints && !Legacy.AreLinesParallel(line, line2, 0.5))
                {
                    hasFixedPoints = false;
                }
                // Last fallback: the split moves to the end index of the first edge, scanning from
                // vertex 0, that is parallel to the closing edge. If no edge qualifies, the split
                // is left as it was.
                if (!hasFixedPoints)
                {
                    bool isFixed = false;
                    for (int loop1 = 1; loop1 < _points.Count && !isFixed; ++loop1)
                    {
                        hasFixedPoints = true;
                        point1 = _points[loop1 - 1];
                        point2 = _points[loop1];
                        if (Legacy.CalcLinePointPoint2(ref line2, point1, point2) < 0)
                        {
                            hasFixedPoints = false;
                        }
                        if (hasFixedPoints && Legacy.AreLinesParallel(line, line2, 0.5))
                        {
                            isFixed = true;
                            _end0Points = loop1;
                        }
                    }
                }
                else
                {
                    _end0Points = _points.Count - _end0Points;
                }

                // Runs only when the split may have changed, so that the member lines follow the
                // new split.
                CalculateLines();
            }

            // Sets the turbo-web flag from the size text stored above.
            InitializeTurboWebMemberFlag();
        }

        public void InitialiseMaterial(IMemberMaterial memberMaterial, double scaleNativeToInternal)
        {
            if (memberMaterial != null)
            {
                // Material dimensions overwrite the values parsed from the size text. Whichever of
                // this and InitialiseData runs last decides them. The width also feeds the z-depth
                // fallback and the bevel depths.
                _depth = memberMaterial.Depth * scaleNativeToInternal;
                _width = memberMaterial.Width * scaleNativeToInternal;
            }

	        if (memberMaterial != null && string.IsNullOrEmpty(_grade))
	        {
                _grade = memberMaterial.Species + " " + memberMaterial.Grade;
	        }
        }

        public void InitialiseZOffsetData(IMemberZOffset zOffsetMember, double scaleNativeToInternal)
        {
            // A null member leaves the offset and depth unchanged. A ZDepth of zero or less falls
            // back to the current _width, so the width should be set before this call.
            if (zOffsetMember != null)
            {
                _zOffset = zOffsetMember.ZOffset * scaleNativeToInternal;

                if (zOffsetMember.ZDepth > 0.0)
                {
                    _zDepth = zOffsetMember.ZDepth * scaleNativeToInternal;
                }
                else
                {
                    _zDepth = _width;
                }
            }
        }

        public void InitialiseItemColours(IColouredItem colouredItem, DiagramOptions options)
        {
            // When item colours are disabled or absent, the empty colour sets make GetLineColour
            // and GetFillColour fall back to the member's own colours. options must not be null,
            // because it is read first.
            if (options.IgnoreItemSpecificColours || colouredItem == null)
            {
                _normalItemColours = ItemColours.EmptyItemColours;
                _highlightItemColours = ItemColours.EmptyItemColours;
                return;
            }

            _normalItemColours = new ItemColours(colouredItem.NormalItemColours, options.ColourParser);
            _highlightItemColours = new ItemColours(colouredItem.HighlightItemColours, options.ColourParser);
        }

        internal void ConvertToPlanMember()
        {
            // A zero plan depth falls back to the width, so that the plan rectangle has thickness.
            if (_zDepth == 0.0)
            {
                _zDepth = _width;
            }

            int newEnd0Points;
            Vector2Collection planPoints = GenerateMemberPlanPoints(out newEnd0Points);
            // When the two ends sit at the same X, within 1.0, no plan is built and the member
            // keeps its elevation outline.
            if (planPoints == null)
            {
                return;
            }

            InitialisePoints(planPoints, newEnd0Points);
            CalculateLines();
        }

        private Vector2Collection GenerateMemberPlanPoints(out int end0Points)
        {
            // Chooses the plan rectangle's left and right X. For an upper chord, it uses the
            // vertex with the smallest Y at each end, which the extremity methods call topmost.
            // For every other type, it uses the vertex with the largest Y. Each search keeps the
            // first vertex found on a tie.
            double left = 0.0;
            double right = 0.0;
            if (_memberType == CutMemberType.ChordUpper)
            {
                double min = double.MaxValue;
                for (int index = 0; index < _end0Points; ++index)
                {
                    if (_points[index].Y < min)
                    {
                        left = _points[index].X;
                        min = _points[index].Y;
                    }
                }

                min = double.MaxValue;
                for (int index = _end0Points; index < _points.Count; ++index)
                {
                    if (_points[index].Y < min)
                    {
                        right = _points[index].X;
                        min = _points[index].Y;
                    }
                }
            }
            else
            {
                double max = double.MinValue;
                for (int index = 0; index < _end0Points; ++index)
                {
                    if (_points[index].Y > max)
                    {
                        left = _points[index].X;
                        max = _points[index].Y;
                    }
                }

                max = double.MinValue;
                for (int index = _end0Points; index < _points.Count; ++index)
                {
                    if (_points[index].Y > max)
                    {
                        right = _points[index].X;
                        max = _points[index].Y;
                    }
                }
            }

            if (Tolerance.IsNearEqual(left, right, 1.0))
            {
                end0Points = 0;
                return null;
            }

            // Orders the ends so that the rectangle always runs left to right, whichever end lies
            // further left.
            if (left > right)
            {
                double tmp = left;
                left = right;
                right = tmp;
            }

            // Same top and bottom rule as GenerateHorizontalPoints. For left 0, right 400,
            // _zOffset 0 and _zDepth 45, the corners are (0,0),(0,-45),(400,-45),(400,0).
            double top = -_zOffset;
            double bottom = top - _zDepth;

            Vector2Collection planPoints = new Vector2Collection();
            planPoints.Add(left, top);
            planPoints.Add(left, bottom);
            planPoints.Add(right, bottom);
            planPoints.Add(right, top);

            // Existing bevel lines and cuts are cleared, so a member converted to plan draws no
            // bevels.
            _bevels.Clear();
            _bevelCuts.Clear();

            // The two left-hand corners form end 0, which makes the split edge the bottom edge (1,
            // 2) and the closing edge the top edge (3, 0).
            end0Points = 2;
            return planPoints;
        }

        public bool OverlapPoint(Vector2 point)
        {
            // Tests the point against the closed outline, passing the original vertex count.
            // DefineOutlinePoints replaces _outlines as a side effect.
            return Legacy.IsPointInPolygon(point, this.DefineOutlinePoints(_points), _points.Count);
        }

        public bool ContainPoint(Vector2 point)
        {
            // True when any vertex lies within 0.5 of the point. Edges are not tested.
            bool found = false;

            foreach (Vector2 memberPoint in _points)
            {
                if (Legacy.AreSamePoint(point, memberPoint, 0.5))
                {
                    found = true;
                    break;
                }
            }

            return found;
        }

        public void InitialiseBevelLines(Vector2 leftStartBevels, Vector2 leftEndBevels, Vector2 rightStartBevels, Vector2 rightEndBevels)
        {
            // Replaces any earlier bevel lines with exactly two segments. Draw shows them only
            // when there are no bevel cuts and ShowBevels is set.
            _bevels = new List<LineSegment2>(2);
            _bevels.Add(new LineSegment2(leftStartBevels, leftEndBevels));
            _bevels.Add(new LineSegment2(rightStartBevels, rightEndBevels));
        }

        public bool DrawBlank(OutputContext output)
        {
            // Draws only the outline, in white with no fill, and always reports success.
            output.SelectPen(PenList.Timber, Colour.White);
            output.SelectStockObject(StockObject.NullBrush);
            output.DrawWorldPolygon(_points);
            output.SelectStockObject(StockObject.NullPen);

            return true;
        }

        public void AddVariant(JackVariant jackVariant)
        {
            // Inserts the variant before the first stored variant whose first point has a larger
            // X. With variants at X 10 and 30, a new one at 20 goes to index 1, and a new one at
            // 30 goes after the existing 30. Every variant must have at least one point.
            bool inserted = false;

            if (_jackVariantPoints.Count > 0)
            {
                double newX = jackVariant.Points[0].X;

                for (int i = 0, n = _jackVariantPoints.Count; i < n && !inserted; ++i)
                {
                    double position = _jackVariantPoints[i].Points[0].X;

                    if (newX < position)
                    {
                        inserted = true;
                        _jackVariantPoints.Insert(i, jackVariant);
                    }
                }
            }

            if (!inserted)
            {
                _jackVariantPoints.Add(jackVariant);
            }
        }

        public void AddReduction(IReduction reduction, Vector2 scaleToInternalUnits)
        {
            // A null reduction is ignored. The Reduction constructor flips Y and applies the
            // scale.
            if (reduction != null)
            {
                _reductions.Add(new Reduction(reduction, scaleToInternalUnits));
            }
        }

        public override void Draw(OutputContext outputContext)
        {
            // Uses the stored outline-only mode, which every Draw call updates, so this repeats
            // the mode of the most recent explicit call.
            Draw(outputContext, _showOutlineOnly);
        }

        public bool Draw(OutputContext output, bool isOutlineOnly)
        {
            // Draws without hatching and with fill layer 0, so only Posi members and members on
            // layer 0 get a solid fill.
            return Draw(output, isOutlineOnly, false);
        }

        public bool Draw(OutputContext output, bool isOutlineOnly, bool hasHatchedFill)
        {
            return Draw(output, isOutlineOnly, hasHatchedFill, 0);
        }

        internal bool Draw(OutputContext output, bool isOutlineOnly, bool hasHatchedFill, int fillLayerId)
        {
            // Remembers the mode for the parameterless Draw.
            _showOutlineOnly = isOutlineOnly;

            this.UpdateZOrder(output);

            // ChangedStyle is not a drawable pen style, so it is drawn as Solid.
            PenType drawStyle = _drawStyle == PenType.ChangedStyle ? PenType.Solid : _drawStyle;
            Colour lineColour = GetLineColour();
            Graphics.Brush fill = new Graphics.SolidBrush(GetFillColour());
            output.SelectPen(PenList.Timber, lineColour, drawStyle, _outlineThicknessOverride);

            // The solid fill applies only to Posi members and to the layer named by fillLayerId.
            // Outline-only drawing never fills.
            if ((this.IsMaterialPosi || _layerId == fillLayerId) && !isOutlineOnly)
            {
                output.CurrentBrush = fill;
            }
            else
            {
                output.SelectStockObject(StockObject.NullBrush);
            }

            // Reductions change only the drawn shape. _points itself is left untouched.
            Vector2Collection memberPoints = _reductions.Count > 0 ? this.GetReducedMemberPoints() : _points;

            if (!isOutlineOnly)
            {
                // The polygon drawn here uses the current brush, and the jack variants are drawn
                // inside it. In outline-only mode both are skipped.
                output.DrawWorldPolygon(memberPoints);

                foreach (JackVariant jackVariant in _jackVariantPoints)
                {
                    jackVariant.Draw(output);
                }
            }

            if (hasHatchedFill)
            {
                // The hatch spacing is twice the pen thickness, with a minimum of 1 point,
                // converted to world units. The hatch is crossed at +45 and -45 degrees.
                double hatchThickness = Math.Max(output.CurrentPen.Thickness, 1.0);
                double spacing = output.ConvertPointsToWorldUnits(hatchThickness) * 2.0;
                double[] angles = { 45.0, -45.0 };
                output.FillHatchedWorldPolygon(memberPoints, angles, spacing);
            }

            // Draws the closed outline as a polyline over the fill, including in outline-only
            // mode.
            DefineOutlinePoints(memberPoints);
            output.DrawWorldPolyline(_outlines);

            if (this.ShowTurboWebOverlay && _isTurboWeb)
            {
                this.DrawTurboWebOverlay(output);
            }

            // When bevel cuts exist, each is drawn as a polygon: solid in the line colour for
            // Fill, empty for any other style, and additionally hatched for Hatched. Front cuts
            // are hatched at 45 degrees and back cuts at -45 degrees, spaced by at least 1.5
            // points or twice the pen thickness. Without cuts, the plain bevel lines are drawn.
            if (_showBevels)
            {
                if (_bevelCuts != null && _bevelCuts.Count > 0)
                {
                    double stippleThickness = Math.Max(1.5, output.CurrentPen.Thickness * 2.0);
                    double spacing = output.ConvertPointsToWorldUnits(stippleThickness);

                    double[] frontAngles = new[] { 45.0 };
                    double[] backAngles = new[] { -45.0 };

	                foreach (BevelCut bevelCut in _bevelCuts)
	                {
                        if (BevelOutputStyle == BevelOutputStyle.Fill)
                        {
                            output.CurrentBrush = new Graphics.SolidBrush(lineColour);
                        }
                        else
                        {
                            output.SelectStockObject(StockObject.NullBrush);
                        }

		                output.DrawWorldPolygon(bevelCut.Verticies);

                        if (BevelOutputStyle == BevelOutputStyle.Hatched)
                        {
		                    output.FillHatchedWorldPolygon(bevelCut.Verticies, bevelCut.IsFront ? frontAngles : backAngles, spacing);
                        }
	                }
                }
                else
                {
                    foreach (LineSegment2 bevel in _bevels)
                    {
                        output.MoveToWorldPosition(bevel.Start);
                        output.DrawWorldLineTo(bevel.End);
                    }
                }
            }

            // Calculate layer weaves.
            if (!this.IsMaterialPosi &&
                _layerId != 0 &&
                !isOutlineOnly)
            {
                // Layer weave: parallel lines at ±45 degrees to the member, drawn on non-Posi
                // members that have a non-zero layer. The pitch of 75 is divided by sin 45°,
                // giving about 106.07, measured along the long side.
                double pitch = 75;
                double angle = this.FindMemberAngleTol();
                if (angle > Math.PI)
                {
                    angle += Math.PI / 2.0;
                }

                // Negative layers turn the weave +45 degrees and positive layers -45 degrees, so
                // adjacent layers show crossed hatching.
                if (_layerId < 0)
                {
                    angle += Angle.DegreesToRadians(45.0);
                    pitch /= Math.Sin(Angle.DegreesToRadians(45.0));
                }
                else
                {
                    angle -= Angle.DegreesToRadians(45.0);
                    pitch /= Math.Sin(Angle.DegreesToRadians(45.0));
                }

                LineSegment2 longSide = this.FindLongSide();

                double min = 0.0;
                double max = 1.0;

                LineEquation2 sLine = default(LineEquation2);
                Vector2 intersection = default(Vector2);
                // Projects each vertex along the weave direction onto the long side as a
                // parameter, where 0 is its start and 1 its end. The range starts at 0 to 1 and
                // widens to include every projection, so the weave covers corners that overhang
                // the long side's ends.
                foreach (Vector2 point in _points)
                {
                    Legacy.CalcLinePointAngle(ref sLine, point, angle, 0.0);
                    Legacy.IntersectLineLseg(ref intersection, longSide.Start, longSide.End, sLine);

                    double value;
                    // A long side that is nearly vertical, with an X span under 1, is
                    // parameterised by Y, which avoids dividing by a tiny X difference.
                    if (Math.Abs(longSide.Start.X - longSide.End.X) < 1.0)
                    {
                        value = (intersection.Y - longSide.Start.Y) / (longSide.End.Y - longSide.Start.Y);
                    }
                    else
                    {
                        value = (intersection.X - longSide.Start.X) / (longSide.End.X - longSide.Start.X);
                    }

                    if (value < min)
                    {
                        min = value;
                    }

                    if (value > max)
                    {
                        max = value;
                    }
                }

                LineSegment2 longSegment = new LineSegment2(longSide.GetParameterPoint(min), longSide.GetParameterPoint(max));
                // For example, a widened segment of 500 gives 500 / 106.07 = 4.7, so count is 5.
                // Lines start at parameters 0, 0.2, 0.4, 0.6 and 0.8, which places them every 100
                // units. The parameter 1 itself gets no line.
                int count = (int)(longSegment.Length / pitch) + 1;
                Vector2Collection perimeterPoints = new Vector2Collection(_points);
                for (int index = 0; index < count; ++index)
                {
                    Vector2 nearPoint = longSegment.GetParameterPoint((double)index / (double)count);
                    LineEquation2 sLine2 = default(LineEquation2);
                    Legacy.CalcLinePointAngle(ref sLine2, nearPoint, angle, 0.0);
                    Vector2Collection intersectionPoints;
                    int intersectionCount = Legacy.IntersectLineWithPolygon(out intersectionPoints, sLine2, perimeterPoints, _points.Count, 1.0);

                    // Sorting the crossings by distance from the line's base point pairs them as
                    // entry and exit. Each pair is a piece of the weave line inside the polygon.
                    // Pieces with a squared length of 1 or less are skipped.
                    intersectionPoints.SortByDistanceFromPoint(nearPoint, true);
                    for (int index1 = 0; index1 < intersectionCount - 1; index1 += 2)
                    {
                        LineSegment2 lineSegment = new LineSegment2(intersectionPoints[index1], intersectionPoints[index1 + 1]);
                        if (lineSegment.LengthSquare > 1.0)
                        {
                            output.MoveToWorldPosition(lineSegment.Start);
                            output.DrawWorldLineTo(lineSegment.End);
                        }
                    }
                }
            }
            // Members of unknown type that have exactly 4 vertices get an extra olive polygon. Its
            // corners lie 47 units in from each end of edge (0, 1) and of edge (Count - 2, Count -
            // 1). For a 200-long edge (0, 1), they sit 47 from p0 and 47 from p1. The brush is
            // swapped only when fills are drawn, and is restored afterwards.
            if (_memberType == CutMemberType.Unknown && _points.Count == 4)
            {
                Graphics.Brush oldBrush = null;
                Graphics.Brush brush = new Graphics.SolidBrush(new Colour(128, 128, 0));

                if (!isOutlineOnly)
                {
                    oldBrush = output.CurrentBrush;
                    output.CurrentBrush = brush;
                }

                Vector2 point1 = default(Vector2);
                Legacy.SetPointDistFromLsegStart(ref point1, 47.0, _points[0], _points[1]);
                Vector2 point2 = default(Vector2);
                Legacy.SetPointDistFromLsegStart(ref point2, 47.0, _points[1], _points[0]);
                Vector2 point3 = default(Vector2);
                Legacy.SetPointDistFromLsegStart(ref point3, 47.0, _points[_points.Count - 2], _points[_points.Count - 1]);
                Vector2 point4 = default(Vector2);
                Legacy.SetPointDistFromLsegStart(ref point4, 47.0, _points[_points.Count - 1], _points[_points.Count - 2]);

                Vector2Collection points = new Vector2Collection(4);
                points.Add(point1);
                points.Add(point2);
                points.Add(point3);
                points.Add(point4);
                output.DrawWorldPolygon(points);

                if (!isOutlineOnly)
                {
                    output.CurrentBrush = oldBrush;
                }
            }

        // Deselects the pen and brush so that later drawing does not inherit this member's
        // settings. The method always returns true.
        output.SelectStockObject(StockObject.NullPen);
        output.SelectStockObject(StockObject.NullBrush);

        return true;
    }

    private Colour GetLineColour()
    {
        // Precedence for the line colour: when highlighted, the item's highlight outline colour if
        // set, otherwise HighlightLineColour. When not highlighted, the item's normal outline
        // colour if set, otherwise LineColour.
        if (_isHighlighted)
        {
            if (_highlightItemColours.HasOutlineColour)
            {
                return _highlightItemColours.OutlineColour;
            }

            return _highlightLineColour;
        }

        if (_normalItemColours.HasOutlineColour)
        {
            return _normalItemColours.OutlineColour;
        }

        return _lineColour;
    }

        private Colour GetFillColour()
        {
            // Same precedence as GetLineColour, applied to the fill colours.
            if (_isHighlighted)
            {
                if (_highlightItemColours.HasFillColour)
                {
                    return _highlightItemColours.FillColour;
                }

                return _highlightFillColour;
            }

            if (_normalItemColours.HasFillColour)
            {
                return _normalItemColours.FillColour;
            }

            return _fillColour;
        }

        public bool IsVertical(bool checkUltraspan)
        {
            // Posi members are never vertical. Without the overlap check, only the listed member
            // types can be vertical, and they are vertical when the first and last vertices share
            // X within 0.5.
            bool isVertical = false;

            if (this.IsMaterialPosi)
            {
                return false;
            }

            if (checkUltraspan)
            {
                // The overlap check compares two X ranges: one from vertex 0 and vertex Count -
                // _end0Points - 1, the other from vertex Count - _end0Points and the last vertex.
                // Each pair is sorted, with x1 becoming the smaller and x4 the smaller. The result
                // is true when either end of the first range lies inside the second. For example,
                // (10, 20) against (15, 30) is true because 20 lies in the second range.
                double x1 = _points[0].X;
                double x2 = _points[_points.Count - _end0Points - 1].X;
                double x4 = _points[_points.Count - 1].X;
                double x3 = _points[_points.Count - _end0Points].X;

                if (x1 > x2)
                {
                    double swap = x1;
                    x1 = x2;
                    x2 = swap;
                }

                if (x4 > x3)
                {
                    double swap = x4;
                    x4 = x3;
                    x3 = swap;
                }

                if ((x1 >= x4 && x1 <= x3) || (x2 >= x4 && x2 <= x3))
                {
                    isVertical = true;
                }
            }
            else if (_points.Count > 0)
            {
                if (_memberType == CutMemberType.ChordUpper ||
                    _memberType == CutMemberType.ChordLower ||
                    _memberType == CutMemberType.APWebVertical ||
                    _memberType == CutMemberType.APWebDiagonal ||
                    _memberType == CutMemberType.Column ||
                    _memberType == CutMemberType.CornerJackVertical ||
                    _memberType == CutMemberType.CornerJackDiagonal ||
                    _memberType == CutMemberType.DoubleCornerJackVertical ||
                    _memberType == CutMemberType.DoubleCornerJackDiagonal ||
                    _memberType == CutMemberType.ScabChordUpper ||
                    _memberType == CutMemberType.ScabChordLower ||
                    _memberType == CutMemberType.ScabYVertical ||
                    _memberType == CutMemberType.ScabYDiagonal ||
                    _memberType == CutMemberType.SlopingChordCoveredEnd ||
                    _memberType == CutMemberType.VariableAngleWeb ||
                    _memberType == CutMemberType.DropdownC ||
                    _memberType == CutMemberType.JackOverBuiltUp)
                {
                    if (Tolerance.IsNearEqual(_points[0].X, _points[_points.Count - 1].X, 0.5))
                    {
                        isVertical = true;
                    }
                }
            }

            return isVertical;
        }

        public bool IsHorizontal()
        {
            bool isHorizontal = false;

            // Posi members are never horizontal. Only the listed member types can be horizontal,
            // and they are horizontal when the first and last vertices share Y within 0.5. This
            // list differs from the one in IsVertical.
            if (this.IsMaterialPosi)
            {
                return false;
            }

            if (_points.Count > 0)
            {
                if (_memberType == CutMemberType.ChordUpper ||
                    _memberType == CutMemberType.ChordLower ||
                    _memberType == CutMemberType.APWebVertical ||
                    _memberType == CutMemberType.APWebDiagonal ||
                    _memberType == CutMemberType.Column ||
                    _memberType == CutMemberType.CornerJackVertical ||
                    _memberType == CutMemberType.CornerJackDiagonal ||
                    _memberType == CutMemberType.DoubleCornerJackVertical ||
                    _memberType == CutMemberType.DoubleCornerJackDiagonal ||
                    _memberType == CutMemberType.ChordUpperOverBuiltUp ||
                    _memberType == CutMemberType.ChordLowerOverBuiltUp ||
                    _memberType == CutMemberType.ScabChordUpper ||
                    _memberType == CutMemberType.ScabChordLower ||
                    _memberType == CutMemberType.HorizontalYCheckBrace ||
                    _memberType == CutMemberType.ScabYVertical ||
                    _memberType == CutMemberType.ScabYDiagonal ||
                    _memberType == CutMemberType.LedgerboardLower)
                {
                    if (Tolerance.IsNearEqual(_points[0].Y, _points[_points.Count - 1].Y, 0.5))
                    {
                        isHorizontal = true;
                    }
                }
            }

            return isHorizontal;
        }

        public bool IsTextRotated(DiagramOptions options)
        {
            // Posi members and all other members are governed by separate options, and rotation is
            // on unless the matching option disables it.
            if (this.IsMaterialPosi)
            {
                return !options.DisablePosiStrutMemberTextRotation;
            }

            return !options.DisableMemberTextRotation;
        }

        public Vector2 GetExteriorSide(int endType, Vector2 apex)
        {
            // An endType of 1 compares vertex 0 with vertex _end0Points - 1, and any other value
            // compares the last vertex with vertex _end0Points. The vertex whose X is strictly
            // closer to the apex is returned. On a tie, the second vertex wins.
            Vector2 pt;
            Vector2 firstPoint;
            Vector2 secondPoint;
            if (endType == 1)
            {
                firstPoint = _points[0];
                secondPoint = _points[_end0Points - 1];
            }
            else
            {
                firstPoint = _points[_points.Count - 1];
                secondPoint = _points[_end0Points];
            }

            if (Math.Abs(apex.X - firstPoint.X) < Math.Abs(apex.X - secondPoint.X))
            {
                pt = firstPoint;
            }
            else
            {
                pt = secondPoint;
            }

            return pt;
        }

        public Vector2 FindInteriorSidePoint(int endType, Vector2 apex)
        {
            // The mirror of GetExteriorSide: the vertex whose X is strictly farther from the apex
            // is returned. A tie still returns the second vertex.
            Vector2 pt;
            Vector2 firstPoint;
            Vector2 secondPoint;
            if (endType == 1)
            {
                firstPoint = _points[0];
                secondPoint = _points[_end0Points - 1];
            }
            else
            {
                firstPoint = _points[_points.Count - 1];
                secondPoint = _points[_end0Points];
            }

            if (Math.Abs(apex.X - firstPoint.X) > Math.Abs(apex.X - secondPoint.X))
            {
                pt = firstPoint;
            }
            else
            {
                pt = secondPoint;
            }

            return pt;
        }

        public Vector2 FindMidPoint(int side)
        {
            Vector2 midPoint;

            if (_hasFoundLines)
            {
                midPoint = (side == 0 ? _memberLines[1].Segment : _memberLines[0].Segment).GetParameterPoint(0.5);
            }
            else
            {
                bool vertical = false;
                // Without member lines, the closing edge (first, last) and the split edge are the
                // candidates, and the flag set below swaps which one each side gets.
                LineSegment2 start = new LineSegment2(_points[0], _points[_points.Count - 1]);
                LineSegment2 end = new LineSegment2(_points[_end0Points - 1], _points[_end0Points]);
                if (!this.IsHorizontal())
                {
                    LineEquation2 startLine = default(LineEquation2);
                    LineEquation2 endLine = default(LineEquation2);
                    LineEquation2 horizontalLine = default(LineEquation2);
                    // For a non-horizontal member, both edges are extended to Y = 0. The flag is
                    // set when the closing edge's crossing lies to the right of the split edge's
                    // crossing. The test is reversed when the closing edge runs toward smaller X
                    // and smaller Y.
                    if (Legacy.CalcLinePointPoint2(ref startLine, start.Start, start.End) > 0 &&
                        Legacy.CalcLinePointPoint2(ref endLine, end.Start, end.End) > 0 &&
                        Legacy.CalcLinePointPoint2(ref horizontalLine, new Vector2(0, 0), new Vector2(100, 0)) > 0)
                    {
                        Vector2 startIntersection = default(Vector2);
                        Vector2 endIntersection = default(Vector2);
                        Legacy.IntersectLines(ref startIntersection, startLine, horizontalLine);
                        Legacy.IntersectLines(ref endIntersection, endLine, horizontalLine);

                        bool reverseSide = false;
                        if (start.Start.X > start.End.X)
                        {
                            if (start.Start.Y > start.End.Y)
                            {
                                reverseSide = true;
                            }
                        }

                        if (reverseSide)
                        {
                            if (startIntersection.X < endIntersection.X)
                            {
                                vertical = true;
                            }
                        }
                        else if (startIntersection.X > endIntersection.X)
                        {
                            vertical = true;
                        }
                    }
                }
                else if (start.Start.Y > start.End.Y)
                {
                    vertical = true;
                }

                // When the flag is clear, side 0 takes the closing edge's midpoint and the other
                // side takes the split edge's midpoint. When the flag is set, the assignments
                // swap.
                if (side == 0)
                {
                    if (vertical)
                    {
                        midPoint = end.GetParameterPoint(0.5);
                    }
                    else
                    {
                        midPoint = start.GetParameterPoint(0.5);
                    }
                }
                else if (vertical)
                {
                    midPoint = start.GetParameterPoint(0.5);
                }
                else
                {
                    midPoint = end.GetParameterPoint(0.5);
                }
            }

            return midPoint;
        }

        public Vector2 FindLineEnd(int memberEnd, bool isLow)
        {
            Vector2 lineEnd;
            if (_hasFoundLines)
            {
                MemberLine memberLine = isLow ? _memberLines[0] : _memberLines[1];

                lineEnd = (memberEnd == 0) ? memberLine.Segment.Start : memberLine.Segment.End;
            }
            else
            {
                bool vertical = false;
                // Without member lines, the closing edge is extended along its own line. Vertices
                // are scanned from Count - 2 down to _end0Points, and each one within 0.25 of the
                // line becomes the new end. The last one assigned, which is the lowest qualifying
                // index, wins.
                LineSegment2 start = new LineSegment2(_points[0], _points[_points.Count - 1]);
                LineEquation2 startLine = default(LineEquation2);
                if (Legacy.CalcLinePointPoint2(ref startLine, start.Start, start.End) > 0)
                {
                    for (int index = _points.Count - 2; index > _end0Points - 1; --index)
                    {
                        Vector2 point = _points[index];
                        if (Legacy.IsPointOnLine(point, startLine, 0.25))
                        {
                            start.End = point;
                        }
                    }
                }

                // The split edge is extended the same way, scanning from _end0Points - 2 down to
                // 0. The qualifying vertex nearest index 0 wins.
                LineSegment2 end = new LineSegment2(_points[_end0Points], _points[_end0Points - 1]);
                LineEquation2 endLine = default(LineEquation2);
                if (Legacy.CalcLinePointPoint2(ref endLine, end.Start, end.End) > 0)
                {
                    for (int index = _end0Points - 2; index >= 0; --index)
                    {
                        Vector2 point = _points[index];
                        if (Legacy.IsPointOnLine(point, endLine, 0.25))
                        {
                            end.End = point;
                        }
                    }
                }

                bool horizontal = false;
                // Sets the same side-swap flag as FindMidPoint, except that the reversal here
                // depends on the closing line having an angle greater than 0. A horizontal member
                // also sets the horizontal flag, which changes how each edge's ends are ordered
                // below.
                if (!this.IsHorizontal())
                {
                    LineEquation2 startLine2 = default(LineEquation2);
                    LineEquation2 endLine2 = default(LineEquation2);
                    LineEquation2 horizontalLine = default(LineEquation2);
                    if (Legacy.CalcLinePointPoint2(ref startLine2, start.Start, start.End) > 0 &&
                        Legacy.CalcLinePointPoint2(ref endLine2, end.Start, end.End) > 0 &&
                        Legacy.CalcLinePointPoint2(ref horizontalLine, new Vector2(0, 0), new Vector2(100, 0)) > 0)
                    {
                        Vector2 startIntersection = default(Vector2);
                        Vector2 endIntersection = default(Vector2);
                        Legacy.IntersectLines(ref startIntersection, startLine2, horizontalLine);
                        Legacy.IntersectLines(ref endIntersection, endLine2, horizontalLine);

                        bool reverseSide = false;
                        if (Legacy.GetLineAngle(startLine2) > 0.0)
                        {
                            reverseSide = true;
                        }

                        if (reverseSide)
                        {
                            if (startIntersection.X < endIntersection.X)
                            {
                                vertical = true;
                            }
                        }
                        else if (startIntersection.X > endIntersection.X)
                        {
                            vertical = true;
                        }
                    }
                }
                else
                {
                    horizontal = true;
                    if (start.Start.Y > start.End.Y)
                    {
                        vertical = true;
                    }
                }


                Vector2 first;
                Vector2 second;
                // Chooses an edge and orders its ends, putting the end with the larger X first on
                // a horizontal member and the end with the larger Y first otherwise. With the flag
                // set, isLow takes the closing edge. With the flag clear, isLow takes the split
                // edge, and only Y ordering is used.
                if (vertical)
                {
                    if (isLow)
                    {
                        if (horizontal)
                        {
                            if (start.Start.X > start.End.X)
                            {
                                first = start.Start;
                                second = start.End;
                            }
                            else
                            {
                                first = start.End;
                                second = start.Start;
                            }
                        }
                        else
                        {
                            if (start.Start.Y > start.End.Y)
                            {
                                first = start.Start;
                                second = start.End;
                            }
                            else
                            {
                                first = start.End;
                                second = start.Start;
                            }
                        }
                    }
                    else
                    {
                        if (horizontal)
                        {
                            if (end.Start.X > end.End.X)
                            {
                                first = end.Start;
                                second = end.End;
                            }
                            else
                            {
                                first = end.End;
                                second = end.Start;
                            }
                        }
                        else
                        {
                            if (end.Start.Y > end.End.Y)
                            {
                                first = end.Start;
                                second = end.End;
                            }
                            else
                            {
                                first = end.End;
                                second = end.Start;
                            }
                        }
                    }
                }
                else
                {
                    if (isLow)
                    {
                        if (end.Start.Y > end.End.Y)
                        {
                            first = end.Start;
                            second = end.End;
                        }
                        else
                        {
                            first = end.End;
                            second = end.Start;
                        }
                    }
                    else
                    {
                        if (start.Start.Y > start.End.Y)
                        {
                            first = start.Start;
                            second = start.End;
                        }
                        else
                        {
                            first = start.End;
                            second = start.Start;
                        }
                    }
                }

                // memberEnd 0 returns the first of the ordered pair and any other value returns
                // the second.
                if (memberEnd == 0)
                {
                    lineEnd = first;
                }
                else
                {
                    lineEnd = second;
                }
            }

            return lineEnd;
        }

        public bool TryFindBottomLeft(out Vector2 bottomLeftPoint)
        {
            // Returns the vertex with the smallest X. Among vertices whose X is within 0.1 of the
            // current choice but not smaller, the one with the larger Y wins. Returns false only
            // when there are no vertices.
            bool found = false;
            bottomLeftPoint = default(Vector2);

            foreach (Vector2 point in _points)
            {
                if (!found)
                {
                    found = true;
                    bottomLeftPoint = point;
                }
                else if (point.X < bottomLeftPoint.X)
                {
                    bottomLeftPoint = point;
                }
                else if (Tolerance.IsNearEqual(point.X, bottomLeftPoint.X, 0.1) &&
                    (point.Y > bottomLeftPoint.Y))
                {
                    bottomLeftPoint = point;
                }
            }

            return found;
        }

        public bool TryFindBottomRight(out Vector2 bottomRightPoint)
        {
            // Returns the vertex with the largest X. Among vertices whose X is within 0.1 of the
            // current choice but not larger, the one with the larger Y wins.
            bool found = false;
            bottomRightPoint = default(Vector2);

            foreach (Vector2 point in _points)
            {
                if (!found)
                {
                    found = true;
                    bottomRightPoint = point;
                }
                else if (point.X > bottomRightPoint.X)
                {
                    bottomRightPoint = point;
                }
                else if (Tolerance.IsNearEqual(point.X, bottomRightPoint.X, 0.1) &&
                    (point.Y > bottomRightPoint.Y))
                {
                    bottomRightPoint = point;
                }
            }

            return found;
        }

        public bool TryFindTopRight(out Vector2 topRightPoint)
        {
            // Returns the vertex with the largest X. Among vertices whose X is within 0.1 of the
            // current choice but not larger, the one with the smaller Y wins.
            bool found = false;
            topRightPoint = default(Vector2);

            foreach (Vector2 point in _points)
            {
                if (!found)
                {
                    found = true;
                    topRightPoint = point;
                }
                else if (point.X > topRightPoint.X)
                {
                    topRightPoint = point;
                }
                else if (Tolerance.IsNearEqual(point.X, topRightPoint.X, 0.1) &&
                    (point.Y < topRightPoint.Y))
                {
                    topRightPoint = point;
                }
            }

            return found;
        }

        public bool TryFindTopLeft(out Vector2 topLeftPoint)
        {
            // Returns the vertex with the smallest X. Among vertices whose X is within 0.1 of the
            // current choice but not smaller, the one with the smaller Y wins.
            bool found = false;
            topLeftPoint = default(Vector2);

            foreach (Vector2 point in _points)
            {
                if (!found)
                {
                    found = true;
                    topLeftPoint = point;
                }
                else if (point.X < topLeftPoint.X)
                {
                    topLeftPoint = point;
                }
                else if (Tolerance.IsNearEqual(point.X, topLeftPoint.X, 0.1) &&
                    (point.Y < topLeftPoint.Y))
                {
                    topLeftPoint = point;
                }
            }

            return found;
        }

        public double FindPosiAngle()
        {
            // Defined only for 12-vertex outlines. It returns the angle of line apex–support 1
            // minus the angle of line apex–support 5, where the apex is vertex 0. Any other
            // outline, or a degenerate line, gives 0.
            double firstAngle = 0.0;
            double secondAngle = 0.0;
            if (_points.Count == 12)
            {
                Vector2 apex = _points[0];
                Vector2 firstSupport = _points[1];
                Vector2 secondSupport = _points[5];

                LineEquation2 line = default(LineEquation2);
                LineEquation2 line2 = default(LineEquation2);
                if (Legacy.CalcLinePointPoint2(ref line, apex, firstSupport) > 0 &&
                    Legacy.CalcLinePointPoint2(ref line2, apex, secondSupport) > 0)
                {
                    firstAngle = Legacy.GetLineAngle(line);
                    secondAngle = Legacy.GetLineAngle(line2);
                }
            }

            return firstAngle - secondAngle;
        }

        public Vector2 FindPosiExtremity(ExtremityType extremityType)
        {
            Vector2 returnPt = new Vector2(0.0, 0.0);

            // Set to 1 when vertex 0 lies right of vertex 1, which swaps the leftmost and
            // rightmost vertex indices below.
            int isFlipped = -1;
            if ((_points[0].X - _points[1].X) > 0.0)
            {
                isFlipped = 1;
            }

            double angle = this.FindPosiAngle();
            // Only 12-vertex outlines have extremities here, taken from fixed indices: 0 or 6 for
            // left and right, 0 or 5 for top, and 6 or 11 for bottom. Any other outline returns
            // the origin.
            if (_points.Count == 12)
            {
                switch (extremityType)
                {
                    case ExtremityType.Leftmost:
                        if (angle > 0.0)
                        {
                            returnPt = _points[isFlipped == 1 ? 6 : 0];
                        }
                        else
                        {
                            returnPt = _points[isFlipped == 1 ? 6 : 0];
                        }
                        break;

                    case ExtremityType.Rightmost:
                        if (angle > 0.0)
                        {
                            returnPt = _points[isFlipped == 1 ? 0 : 6];
                        }
                        else
                        {
                            returnPt = _points[isFlipped == 1 ? 0 : 6];
                        }
                        break;

                    case ExtremityType.Topmost:
                        // Topmost is whichever of vertices 0 and 5 has the smaller Y.
                        returnPt = _points[(_points[0].Y > _points[5].Y) ? 5 : 0];
                        break;
                    case ExtremityType.Bottommost:
                    default:
                        returnPt = _points[(_points[0].Y > _points[5].Y) ? 11 : 6];
                        break;
                }
            }

            return returnPt;
        }

        public Vector2 FindExtremity(ExtremityType extremityType, int memberEnd)
        {
            // Finds an extremity among the vertices of one end only. memberEnd 0 means the end
            // that holds the vertex with the larger Y of vertex 0 and the last vertex. If vertex 0
            // has the smaller Y, that is index range 1, the vertices from _end0Points onward.
            Vector2 extremityPoint = new Vector2(0, 0);
            bool found = true;
            int end = 0;
            Vector2 topPoint = _points[0];
            Vector2 bottomPoint = _points[_points.Count - 1];
            if (topPoint.Y < bottomPoint.Y)
            {
                end = 1;
            }

            if (memberEnd == 0)
            {
                memberEnd = end;
            }
            else
            {
                memberEnd = end == 0 ? 1 : 0;
            }

            int start;
            int stop;
            if (memberEnd == 0)
            {
                start = 0;
                stop = _end0Points;
            }
            else
            {
                start = _end0Points;
                stop = _points.Count;
            }

            // The first vertex in the range seeds the result, and later vertices replace it only
            // when strictly more extreme, so the earliest vertex wins ties. An unknown extremity
            // type resets the result to the origin.
            for (int iPoint = start; iPoint < stop; ++iPoint)
            {
                if (found)
                {
                    found = false;
                    extremityPoint.X = _points[iPoint].X;
                    extremityPoint.Y = _points[iPoint].Y;
                }
                else
                {
                    switch (extremityType)
                    {
                        case ExtremityType.Leftmost:
                            if (_points[iPoint].X < extremityPoint.X)
                            {
                                extremityPoint = _points[iPoint];
                            }
                            break;
                        case ExtremityType.Rightmost:
                            if (_points[iPoint].X > extremityPoint.X)
                            {
                                extremityPoint = _points[iPoint];
                            }
                            break;
                        case ExtremityType.Topmost:
                            if (_points[iPoint].Y < extremityPoint.Y)
                            {
                                extremityPoint = _points[iPoint];
                            }
                            break;
                        case ExtremityType.Bottommost:
                            if (_points[iPoint].Y > extremityPoint.Y)
                            {
                                extremityPoint = _points[iPoint];
                            }
                            break;
                        default:
                            extremityPoint = new Vector2(0, 0);
                            break;
                    }
                }
            }

            return extremityPoint;
        }

        public Vector2 GetExtremity(ExtremityType extremityType)
        {
            // Searches every vertex. On ties in X, the higher point wins, because isLowest is
            // false.
            return this.GetExtremity(extremityType, false);
        }

        /// <summary>
        /// The named form that the dimension clustering (flatten) and the truss point search
        /// (includeCutLines) call. A member's points are its flat outline and hold no cut lines,
        /// so both search the points as <see cref="GetExtremity(ExtremityType)"/> does.
        /// </summary>
        public Vector2 GetExtremity(ExtremityType extremityType, bool flatten = true, bool includeCutLines = false)
        {
            return this.GetExtremity(extremityType, false);
        }

        /// <summary>
        /// The named form that the truss point search (includeCutLines) and the member clustering
        /// (bypassPretend) call: the check without the ultraspan overlap, as the other callers make it.
        /// </summary>
        public bool IsVertical(bool includeCutLines = false, bool bypassPretend = false)
        {
            return this.IsVertical(false);
        }

        public Vector2 GetExtremity(ExtremityType extremityType, bool isLowest)
        {
            // Searches every vertex, seeding with the first. Topmost takes the smallest Y and
            // Bottommost the largest, with the earliest vertex winning ties. An empty outline, or
            // an unknown type, returns the origin.
            Vector2 extremityPoint = new Vector2(0, 0);

            bool found = true;
            foreach (Vector2 point in _points)
            {
                if (found)
                {
                    found = false;
                    if (extremityType == ExtremityType.Bottommost ||
                        extremityType == ExtremityType.Topmost)
                    {
                        extremityPoint = point;
                    }
                    else if (extremityType == ExtremityType.Leftmost ||
                        extremityType == ExtremityType.Rightmost)
                    {
                        extremityPoint = point;
                    }
                    else
                    {
                        extremityPoint = new Vector2(0, 0);
                    }
                }
                else
                {
                    switch (extremityType)
                    {
                        case ExtremityType.Leftmost:
                            // For leftmost, a vertex within 0.5 in X of the current choice is
                            // judged only on Y: the lower one (larger Y) wins when isLowest is
                            // set, otherwise the higher one. Only vertices outside that band
                            // compete on X. With the choice at (0,0) and isLowest set, (0.3,10)
                            // replaces it.
                            if (isLowest && Tolerance.IsNearEqual(point.X, extremityPoint.X, 0.5))
                            {
                                if (point.Y > extremityPoint.Y)
                                {
                                    extremityPoint = point;
                                }
                            }
                            else if (!isLowest && Tolerance.IsNearEqual(point.X, extremityPoint.X, 0.5))
                            {
                                if (point.Y < extremityPoint.Y)
                                {
                                    extremityPoint = point;
                                }
                            }
                            else if (point.X < extremityPoint.X)
                            {
                                extremityPoint = point;
                            }
                            break;

                        case ExtremityType.Topmost:
                            if (point.Y < extremityPoint.Y)
                            {
                                extremityPoint = point;
                            }
                            break;

                        case ExtremityType.Rightmost:
                            // Rightmost uses the same rule with a wider 1.0 X band.
                            if (isLowest && Tolerance.IsNearEqual(point.X, extremityPoint.X, 1.0))
                            {
                                if (point.Y > extremityPoint.Y)
                                {
                                    extremityPoint = point;
                                }
                            }
                            else if (!isLowest && Tolerance.IsNearEqual(point.X, extremityPoint.X, 1.0))
                            {
                                if (point.Y < extremityPoint.Y)
                                {
                                    extremityPoint = point;
                                }
                            }
                            else if (point.X > extremityPoint.X)
                            {
                                extremityPoint = point;
                            }
                            break;

                        case ExtremityType.Bottommost:
                            if (point.Y > extremityPoint.Y)
                            {
                                extremityPoint = point;
                            }
                            break;
                        default:
                            extremityPoint = new Vector2(0, 0);
                            break;
                    }
                }
            }

            return extremityPoint;
        }

        public Vector2 FindAbsoluteExtremity(ExtremityType extremityType)
        {
            // Takes the chosen extremity of each end from FindExtremity and returns the more
            // extreme of the two. An unknown type returns the first end's result.
            Vector2 startPoint = this.FindExtremity(extremityType, 0);
            Vector2 endPoint = this.FindExtremity(extremityType, 1);

            Vector2 absolutePoint;
            switch (extremityType)
            {
                case ExtremityType.Leftmost:
                    absolutePoint = startPoint.X < endPoint.X ? startPoint : endPoint;
                    break;
                case ExtremityType.Rightmost:
                    absolutePoint = startPoint.X > endPoint.X ? startPoint : endPoint;
                    break;
                case ExtremityType.Topmost:
                    absolutePoint = startPoint.Y < endPoint.Y ? startPoint : endPoint;
                    break;
                case ExtremityType.Bottommost:
                    absolutePoint = startPoint.Y > endPoint.Y ? startPoint : endPoint;
                    break;
                default:
                    absolutePoint = startPoint;
                    break;
            }

            return absolutePoint;
        }

        public double FindMemberAngle()
        {
            // Orients the long side left to right, allowing 0.5 of slack, before measuring its
            // angle, so that both directions of the same side give one angle.
            LineSegment2 longSide = this.FindLongSide();
            if (longSide.Start.X < (longSide.End.X + 0.5))
            {
                return Legacy.GetLsegAngle(longSide.Start, longSide.End);
            }
            else
            {
                return Legacy.GetLsegAngle(longSide.End, longSide.Start);
            }
        }

        internal double FindMemberAngleTol()
        {
            // Same as FindMemberAngle, using GetLsegAngle2 with a 0.1 tolerance. Draw uses this
            // value to set the weave direction.
            LineSegment2 longSide = this.FindLongSide();
            if (longSide.Start.X < (longSide.End.X + 0.5))
            {
                return Legacy.GetLsegAngle2(longSide.Start, longSide.End, 0.1);
            }
            else
            {
                return Legacy.GetLsegAngle2(longSide.End, longSide.Start, 0.1);
            }
        }

        public bool TrimInfo(Rectangle rectangle)
        {
            // Clips the outline to the rectangle after flipping the rectangle's Y into internal
            // coordinates. Only whether the clip succeeded is returned, because the clipped
            // polygon is discarded. Outlines with fewer than 3 vertices return false.
            if (_points.Count < 3)
            {
                return false;
            }

            Polygon sourcePolygon = new Polygon(_points);
            Rectangle flippedRectangle = rectangle * new Vector2(1.0, -1.0);

            Polygon result;
            if (sourcePolygon.ClipToRectangle(flippedRectangle, out result))
            {
                return true;
            }

            return false;
        }

        public void Transform(Legacy.TransformationMatrix2 transform)
        {
            // Only _points and what is derived from it, the world bounds and member lines, are
            // updated. Horizontal, vertical, bevel, reduction and jack-variant geometry keep their
            // coordinates.
            _points = transform.Transform(_points);
            UpdateWorldBounds(_points, true);
            CalculateLines();
        }

        public bool FindNotch(out Vector2Collection notchPoints)
        {
            // Looks for a notch along the closing line, and then along the split line. A notch is
            // three consecutive vertices, on, off and on the line within 0.5. Those three vertices
            // are returned.
            bool hasNotch = false;
            notchPoints = new Vector2Collection(3);

            Vector2 firstPoint = _points[0];
            Vector2 lastPoint = _points[_points.Count - 1];
            bool mainLineIsEndLine = false;
            LineEquation2 mainLine = new LineEquation2();

            LineEquation2 truncatedLine = default(LineEquation2);
            // Both lines must be valid before any search is made. Otherwise the method returns
            // false with an empty collection.
            if (Legacy.CalcLinePointPoint2(ref truncatedLine, firstPoint, lastPoint) > 0)
            {
                firstPoint = _points[_end0Points - 1];
                lastPoint = _points[_end0Points];

                if (Legacy.CalcLinePointPoint2(ref mainLine, firstPoint, lastPoint) > 0)
                {
                    mainLineIsEndLine = true;
                }
            }

            if (mainLineIsEndLine)
            {
                bool foundNotch = false;

                for (int line = 1; line < 3 && !foundNotch; ++line)
                {
                    LineEquation2 testLine;
                    switch (line)
                    {
                        case 1:
                            testLine = truncatedLine;
                            break;
                        default:
                            testLine = mainLine;
                            break;
                    }

                    // expectOn alternates after each matching vertex, and stillOnCount counts the
                    // matches. A mismatch resets the pattern. When a partial pattern breaks, the
                    // same vertex is tested again as a possible new start. Reaching 4 means the
                    // on, off and on vertices ended at the current index.
                    bool expectOn = true;
                    int stillOnCount = 1;
                    for (int point = 0; point < _points.Count && !foundNotch; ++point)
                    {
                        if (Legacy.IsPointOnLine(_points[point], testLine, 0.5) == expectOn)
                        {
                            expectOn = !expectOn;
                            ++stillOnCount;
                        }
                        else
                        {
                            expectOn = true;
                            if (stillOnCount > 1)
                            {
                                --point;
                            }
                            stillOnCount = 1;
                        }

                        if (stillOnCount == 4 && point > 2)
                        {
                            foundNotch = true;
                            notchPoints.Clear();
                            notchPoints.Add(_points[point - 2]);
                            notchPoints.Add(_points[point - 1]);
                            notchPoints.Add(_points[point]);
                        }
                    }
                }

                hasNotch = foundNotch;
            }

            return hasNotch;
        }

        public void FindEndPoints(int endType, out Vector2 first, out Vector2 second)
        {
            // An endType of 1 returns the first and last vertex of end 0. Any other value returns
            // the first and last vertex of end 1.
            if (endType == 1)
            {
                first = _points[0];
                second = _points[_end0Points - 1];
            }
            else
            {
                first = _points[_end0Points];
                second = _points[NumberOfPoints - 1];
            }
        }

        public bool IsTouchingLineSegment(Vector2 start, Vector2 end, int endMember)
        {
            // Looks for a vertex within 5.0 of the segment. endMember 1 searches indices 0 to
            // Count - _end0Points - 1, endMember 2 searches from the last vertex down to index
            // _end0Points, and -1 searches both ranges. Any other value returns false.
            bool found = false;

            if (endMember == -1 || endMember == 1)
            {
                // include end0 member points
                int stopEnd0 = NumberOfPoints - _end0Points;
                for (int index1 = 0; index1 < stopEnd0 && !found; ++index1)
                {
                    found = Legacy.IsPointOnLseg(_points[index1], start, end, 5.0);
                }
            }

            if (!found)
            {
                if (endMember == -1 || endMember == 2)
                {
                    // include end1 member points
                    int stopEnd1 = NumberOfPoints;
                    for (int index1 = stopEnd1; index1 > _end0Points && !found; --index1)
                    {
                        found = Legacy.IsPointOnLseg(_points[index1 - 1], start, end, 5.0);
                    }
                }
            }

            return found;
        }

        public ICollection<Vector2> FindPointsOnMember(Member member)
        {
            // Walks every edge of this outline, starting with the closing edge (last, 0), and
            // collects the other member's vertices that lie within 0.01 of each edge. A vertex on
            // two edges, such as a shared corner, is collected once for each edge.
            Vector2Collection matchedPoints = new Vector2Collection();

            Vector2 prevPoint = Points[Points.Count - 1];
            for (int i = 0; i < Points.Count; i++)
            {
                Vector2 point = Points[i];
                LineSegment2 lseg = new LineSegment2(prevPoint, point);

                foreach (Vector2 memberPoint in member.Points)
                {
                    if (lseg.IsPointOnSegment(memberPoint, 0.01))
                    {
                        matchedPoints.Add(memberPoint);
                    }
                }

                prevPoint = point;
            }

            return matchedPoints;
        }

        public double CalculateTotalLength()
        {
            // The same extent calculation as CalculateLength, except that the scan includes vertex
            // 0 and measures with Vector2.Distance. Repeating vertex 0 cannot change the extremes,
            // because both extremes start there.
            double ret = 0.0;

            if (_points.Count > 1)
            {
                LineEquation2 main = default(LineEquation2), maxPerp, minPerp = default(LineEquation2), test = default(LineEquation2);
                if (Legacy.CalcLinePointPoint2(ref main, _points[0], _points[_points.Count - 1]) != 0)
                {
                    Legacy.CalcLinePerpPoint(ref minPerp, main, _points[0], 0);
                    maxPerp = minPerp;

                    for (int index = 0; index < _points.Count; ++index)
                    {
                        Legacy.CalcLinePerpPoint(ref test, main, _points[index], 0);

                        if (test.Distance < minPerp.Distance)
                        {
                            minPerp = test;
                        }

                        if (test.Distance > maxPerp.Distance)
                        {
                            maxPerp = test;
                        }
                    }

                    Vector2 startPoint = default(Vector2), endPoint = default(Vector2);
                    if (Legacy.IntersectLines(ref startPoint, minPerp, main) &&
                        Legacy.IntersectLines(ref endPoint, maxPerp, main))
                    {
                        ret = startPoint.Distance(endPoint);
                    }
                }
            }

            return ret;
        }

        public void InitialiseBevelCuts(IMemberExtra bevelledMember, double nativeToInternalScale)
        {
            // Builds end 0's cuts before end 1's, so _bevelCuts lists them in that order.
            // bevelledMember must not be null.
            this.InitialiseEndBevelCuts(bevelledMember.End0BevelType, nativeToInternalScale, bevelledMember.End0BevelCuts);
            this.InitialiseEndBevelCuts(bevelledMember.End1BevelType, nativeToInternalScale, bevelledMember.End1BevelCuts);
        }

        public bool TrySummariseBevels(int end, bool showAngleValue, out Vector2 endPoint, out string summary)
        {
            endPoint = Vector2.Origin;
            summary = null;

            // Determine the range of cut line indicies that correspond to this end of the member.
            int endStart;
            // Uses cut indices from endStart up to but not including endEnd, so that index + 1
            // stays inside the same end. Any end other than 0 or 1 returns false.
            int endEnd;

            if (end == 0)
            {
                // This is the start point of the member.
                endStart = 0;
                endEnd = _end0Points - 1;
            }
            else if (end == 1)
            {
                // This is the end point of the member.
                endStart = _end0Points;
                endEnd = _points.Count - 1;
            }
            else
            {
                return false;
            }

            double frontAngle = double.NaN;
            double backAngle = double.NaN;

            // When an end holds several front cuts or several back cuts, the last one read wins.
            // endPoint becomes the midpoint of the last matching cut edge.
            foreach (var bevelCut in _bevelCuts)
            {
                if (bevelCut.EndCutIndex >= endStart &&
                    bevelCut.EndCutIndex < endEnd)
                {
                    if (bevelCut.IsFront)
                    {
                        frontAngle = bevelCut.Angle;
                    }
                    else
                    {
                        backAngle = bevelCut.Angle;
                    }

                    endPoint = (_points[bevelCut.EndCutIndex] + _points[bevelCut.EndCutIndex + 1]) * 0.5;
                }
            }

            // The summary letter is F when only a front cut exists, B when only a back cut exists,
            // and D when both exist. With angle values shown, front 45 with back 45 gives "45D",
            // and front 30 with back 60 gives "30/60". Angles are rounded to whole numbers in the
            // current UI culture, so 44.6 gives "45".
            if (double.IsNaN(frontAngle) && double.IsNaN(backAngle))
            {
                return false;
            }
            else if (double.IsNaN(frontAngle))
            {
                if (showAngleValue)
                {
                    summary = string.Format(CultureInfo.CurrentUICulture, "{0:F0}B", backAngle);
                }
                else
                {
                    summary = "B";
                }
            }
            else if (double.IsNaN(backAngle))
            {
                if (showAngleValue)
                {
                    summary = string.Format(CultureInfo.CurrentUICulture, "{0:F0}F", frontAngle);
                }
                else
                {
                    summary = "F";
                }
            }
            else if (Tolerance.IsNearEqual(frontAngle, backAngle, 0.1))
            {
                if (showAngleValue)
                {
                    summary = string.Format(CultureInfo.CurrentUICulture, "{0:F0}D", frontAngle);
                }
                else
                {
                    summary = "D";
                }
            }
            else
            {
                if (showAngleValue)
                {
                    summary = string.Format(CultureInfo.CurrentUICulture, "{0:F0}/{1:F0}", frontAngle, backAngle);
                }
                else
                {
                    summary = "D";
                }
            }

            return true;
        }

        public double ProjectPointToUnderside(Vector2 point)
        {
            // Intersects a vertical line at point.X with the closing edge line and with the split
            // edge line. It returns the larger Y, the side the extremity methods call lower. If
            // either intersection fails, the point's own Y is returned.
            LineEquation2 vLine = LineEquation2.CreateVerticalLine(point.X);
            LineEquation2 topLine = new LineEquation2(_points[0], _points[_points.Count - 1]);
            LineEquation2 bottomLine = new LineEquation2(_points[_end0Points - 1], _points[_end0Points]);
            Vector2 topPoint = default(Vector2), bottomPoint = default(Vector2);

            if (topLine.TryGetIntersection(vLine, ref topPoint) &&
                bottomLine.TryGetIntersection(vLine, ref bottomPoint))
            {
                return Math.Max(topPoint.Y, bottomPoint.Y);
            }

            return point.Y;
        }

        // Local methods.
        private void CalculateLines()
        {
            // Rebuilds both member lines from scratch. On failure, _hasFoundLines stays false, and
            // any line already added remains in _memberLines.
            _memberLines.Clear();
            _hasFoundLines = false;

            if (this.IsMaterialPosi)
            {
                // Posi outlines take the longest edge among those from (0, 1) to (Count - 3, Count
                // - 2), and then the longest of the rest. Edges into the last vertex and the
                // closing edge are not considered. The lines are built only when the two edges are
                // not colinear, with the second one reversed.
                List<LineSegment2> segments = new List<LineSegment2>();
                int longestSegment = 0;
                double longestSegmentLength = 0.0;

                for (int index = 0; index < _points.Count - 2; ++index)
                {
                    LineSegment2 segment = new LineSegment2(_points[index], _points[index + 1]);
                    segments.Add(segment);

                    if (index == 0)
                    {
                        longestSegment = 0;
                        longestSegmentLength = segment.LengthSquare;
                    }
                    else
                    {
                        double length = segment.LengthSquare;
                        if (length > longestSegmentLength)
                        {
                            longestSegment = index;
                            longestSegmentLength = length;
                        }
                    }
                }

                LineSegment2 firstLineSegment = segments[longestSegment];
                segments.RemoveAt(longestSegment);

                longestSegmentLength = 0.0;
                LineSegment2 longestRemainingSegment = firstLineSegment;
                foreach (LineSegment2 segment in segments)
                {
                    double length = segment.LengthSquare;
                    if (length > longestSegmentLength)
                    {
                        longestRemainingSegment = segment;
                        longestSegmentLength = length;
                    }
                }

                if (!longestRemainingSegment.IsColinear(firstLineSegment))
                {
                    MemberLine memberLine = new MemberLine();
                    memberLine.Segment = firstLineSegment;
                    if (Legacy.CalcLinePointPoint2(ref memberLine.Line, memberLine.Segment.Start, memberLine.Segment.End) > 0)
                    {
                        _memberLines.Add(memberLine);

                        memberLine = new MemberLine();
                        memberLine.Segment = new LineSegment2(longestRemainingSegment.End, longestRemainingSegment.Start);
                        if (Legacy.CalcLinePointPoint2(ref memberLine.Line, memberLine.Segment.Start, memberLine.Segment.End) > 0)
                        {
                            _hasFoundLines = true;
                            LineEquation2 parallel = _memberLines[0].Line.CreateParallelThroughPoint(memberLine.Segment.Start);
                            if (_memberLines[0].Line.Distance < parallel.Distance)
                            {
                                _memberLines.Insert(0, memberLine);
                            }
                            else
                            {
                                _memberLines.Add(memberLine);
                            }
                        }
                    }
                }
            }
            else
            {
                // Allow for five point polygons. A five point polygon will have short section at the start or the
                // end, and needs to be ignored when calculating member lines.
                bool hasEndSection = _points.Count - _end0Points > 4;
                bool hasStartSection = _end0Points > 4;

                MemberLine lineDescription = new MemberLine();
                lineDescription.Segment = new LineSegment2(_points[0], hasEndSection ? _points[_points.Count - 4] : _points[_points.Count - 1]);
                if (Legacy.CalcLinePointPoint2(ref lineDescription.Line, lineDescription.Segment.Start, lineDescription.Segment.End) > 0)
                {
                    _memberLines.Add(lineDescription);
                    lineDescription = new MemberLine();
                    lineDescription.Segment = new LineSegment2(hasStartSection ? _points[_end0Points - 4] : _points[_end0Points - 1], _points[_end0Points]);
                    if (Legacy.CalcLinePointPoint2(ref lineDescription.Line, lineDescription.Segment.Start, lineDescription.Segment.End) > 0)
                    {
                        _hasFoundLines = true;

                        // Orders the two lines so that the one whose equation Distance is smaller
                        // comes first.
                        if (_memberLines[0].Line.Distance < lineDescription.Line.Distance)
                        {
                            _memberLines.Insert(0, lineDescription);
                        }
                        else
                        {
                            _memberLines.Add(lineDescription);
                        }
                    }
                }
            }
        }

        private LineSegment2 FindLongSide()
        {
            // Returns the longer, by squared length, of the closing edge (first, last) and the
            // segment from vertex _end0Points to the last vertex. On a tie, the second segment is
            // returned.
            LineSegment2 startSide = new LineSegment2(_points[0], _points[_points.Count - 1]);
            LineSegment2 endSide = new LineSegment2(_points[_end0Points], _points[_points.Count - 1]);

            LineSegment2 longSide;
            if (startSide.LengthSquare > endSide.LengthSquare)
            {
                longSide = startSide;
            }
            else
            {
                longSide = endSide;
            }

            return longSide;
        }

        private Vector2Collection DefineOutlinePoints(Vector2Collection points)
        {
            // Returns a closed copy, with the first vertex appended. An empty input stays empty.
            // The result also replaces _outlines, which Draw and DumpState read.
            _outlines = new Vector2Collection(points);

            if (_outlines.Count > 0)
            {
                _outlines.Add(_outlines[0]);
            }

            return _outlines;
        }

        private Vector2Collection GetReducedMemberPoints()
        {
            // Turns the outline into edges, skipping zero-length ones, so that reductions can be
            // spliced in edge by edge. The result is the start point of each final edge, in order.
            List<LineSegment2> testLines = new List<LineSegment2>();
            for (int i = 0; i < _points.Count; i++)
            {
                int j = (i + 1) % _points.Count;
                LineSegment2 testLine = new LineSegment2(_points[i], _points[j]);
                if (!testLine.IsZeroLength)
                {
                    testLines.Add(testLine);
                }
            }

            // Work through all the reductions, splitting the member polygon so that it contains
            // line segments that are identical to the reduction polygon's line segments.
            foreach (Reduction reduction in _reductions)
            {
                switch (reduction.Type)
                {
                    case ReductionType.Unknown:
                    case ReductionType.Subtract:
                        // Subtract reductions, which also cover Unknown, look for the first edge
                        // holding two adjacent reduction vertices. That edge is replaced by a path
                        // from its start through the reduction's vertices to its end. Only the
                        // first such edge per reduction is changed.
                        for (int i = 0; i < testLines.Count; ++i)
                        {
                            LineSegment2 testLine = testLines[i];

                            bool isFound = false;
                            int foundSegmentStart = 0;
                            int foundSegmentEnd = 0;

                            // Find two consecutive vertices in the reduction that lie on the member line segment.
                            for (int iReductionPoint = 0; iReductionPoint < reduction.Points.Count; ++iReductionPoint)
                            {
                                // Both reduction vertices must lie within 0.01 of the same edge.
                                // The wrap from the last reduction vertex back to the first also
                                // counts as adjacent.
                                if (testLine.IsPointOnSegment(reduction.Points[iReductionPoint], 0.01))
                                {
                                    foundSegmentStart = iReductionPoint;
                                    foundSegmentEnd = (foundSegmentStart + 1) % reduction.Points.Count;

                                    if (testLine.IsPointOnSegment(reduction.Points[foundSegmentEnd], 0.01))
                                    {
                                        isFound = true;

                                        // Make sure that foundSegmentStart is closer to the member line start than it is to the member line end, and vice versa.
                                        if (testLine.Start.Distance(reduction.Points[foundSegmentStart]) > testLine.Start.Distance(reduction.Points[foundSegmentEnd]))
                                        {
                                            int tmpIndex = foundSegmentStart;
                                            foundSegmentStart = foundSegmentEnd;
                                            foundSegmentEnd = tmpIndex;
                                        }

                                        break;
                                    }
                                }
                            }

                            // The reduction wholly or partially covers this member line segment.
                            List<LineSegment2> reductionSegments;
                            if (isFound && reduction.TryBuildReductionLines(testLine.Start, testLine.End, foundSegmentStart, foundSegmentEnd, out reductionSegments))
                            {
                                testLines.RemoveAt(i);
                                testLines.InsertRange(i, reductionSegments);
                                break;
                            }
                        }
                        break;
                    case ReductionType.Overlap:
                        // Overlap reductions need a reduction vertex on edge i and its neighbour,
                        // either next or previous, on edge i + 1. The path then replaces both
                        // edges, running from the start of edge i to the end of edge i + 1.
                        for (int i = 0; i < testLines.Count; ++i)
                        {
                            LineSegment2 testLine = testLines[i];
                            LineSegment2 nextLine = testLines[(i + 1) % testLines.Count];

                            bool isFound = false;
                            int foundSegmentStart = 0;
                            int foundSegmentEnd = 0;

                            for (int iReductionPoint = 0; iReductionPoint < reduction.Points.Count; ++iReductionPoint)
                            {
                                // Find two consequative vertices in the reduction that lie on the reduction line segments.
                                if (testLine.IsPointOnSegment(reduction.Points[iReductionPoint], 0.01))
                                {
                                    foundSegmentStart = iReductionPoint;
                                    foundSegmentEnd = (foundSegmentStart + 1) % reduction.Points.Count;

                                    if (nextLine.IsPointOnSegment(reduction.Points[foundSegmentEnd], 0.01))
                                    {
                                        isFound = true;
                                        break;
                                    }
                                    else
                                    {
                                        foundSegmentEnd = (foundSegmentStart + reduction.Points.Count - 1) % reduction.Points.Count;
                                        if (nextLine.IsPointOnSegment(reduction.Points[foundSegmentEnd], 0.01))
                                        {
                                            isFound = true;
                                            break;
                                        }
                                    }
                                }
                            }


                            // The reduction wholly or partially overlaps the member's line segments.
                            List<LineSegment2> reductionSegments;
                            if (isFound && reduction.TryBuildReductionLines(testLine.Start, nextLine.End, foundSegmentStart, foundSegmentEnd, out reductionSegments))
                            {
                                testLines.RemoveAt(i);
                                testLines.InsertRange(i, reductionSegments);
                                // Removes the second edge wherever it now sits, which also covers
                                // the wrap where edge i + 1 was edge 0.
                                testLines.Remove(nextLine);
                                break;
                            }
                        }
                        break;
                }
            }

            Vector2Collection memberPoints = new Vector2Collection();
            foreach (LineSegment2 lineSegment in testLines)
            {
                memberPoints.Add(lineSegment.Start);
            }

            return memberPoints;
        }

        private void InitialiseEndBevelCuts(BevelType type, double scaleToInternal, IEnumerable<IBevel> cuts)
        {
            // Cuts are skipped when the list is null, when the bevel type is None, and when a cut
            // sits on the split edge or the closing edge, which are the member's long sides.
            if (cuts != null && type != BevelType.None)
            {
                bool isFullDepth = !(type == BevelType.Partial);
                int firstEndLine = _end0Points - 1;
                int lastEndLine = _points.Count - 1;

                foreach (IBevel cut in cuts)
                {
                    if (cut.EndCutLineIndex != firstEndLine && cut.EndCutLineIndex != lastEndLine)
                    {
                        double angleInDegrees = Angle.NormaliseToFullRangeDegrees(cut.Angle);
                        double angleInRadians = Angle.DegreesToRadians(angleInDegrees);

                        // Every type except Partial cuts the full depth: the whole width, or half
                        // the width for Double. With no width, the cut's own scaled offset is
                        // used. A depth that is not positive stops processing for this end.
                        if (isFullDepth)
                        {
                            double depth;
                            if (_width > 0.0)
                            {
                                if (type == BevelType.Double)
                                {
                                    depth = _width * 0.5;
                                }
                                else
                                {
                                    depth = _width;
                                }
                            }
                            else
                            {
                                if (!(cut.Offset > 0.0))
                                {
                                    break;
                                }

                                depth = cut.Offset * scaleToInternal;
                            }

                            if (!(depth > 0.0))
                            {
                                break;
                            }

                            // The cut reaches depth / tan|angle| along the member. A width of 90
                            // under Double at 30 degrees gives a depth of 45 and a reach of 45 /
                            // 0.577, about 77.9.
                            double cutLength = depth / Math.Tan(Math.Abs(angleInRadians));
                            Vector2Collection crossSection = CalculateCutCrossSection(cutLength, cut.EndCutLineIndex);
                            _bevelCuts.Add(new BevelCut(angleInDegrees, crossSection, cut.EndCutLineIndex));

                            // Full-depth types use only the first qualifying cut. Double also adds
                            // a mirrored back cut with the negated angle, sharing a copy of the
                            // same cross-section, and then returns.
                            if (type != BevelType.Double)
                            {
                                break;
                            }

                            _bevelCuts.Add(new BevelCut(-angleInDegrees, new Vector2Collection(crossSection), cut.EndCutLineIndex));
                            return;
                        }

                        // Partial bevels keep every qualifying cut. Each uses its own scaled
                        // offset and an angle below 90 degrees, since tan 90° has no usable value.
                        if (type == BevelType.Partial && cut.Offset > 0.0 && Math.Abs(angleInDegrees) < 90.0)
                        {
                            double cutLength = cut.Offset * scaleToInternal / Math.Tan(Math.Abs(angleInRadians));
                            Vector2Collection crossSection = CalculateCutCrossSection(cutLength, cut.EndCutLineIndex);
                            _bevelCuts.Add(new BevelCut(angleInDegrees, crossSection, cut.EndCutLineIndex));
                        }
                    }
                }
            }
        }

        private Vector2Collection CalculateCutCrossSection(double cutLength, int endCutStartIndex)
        {
            // The cut edge runs from endCutStartIndex to the next vertex. Both it and the previous
            // vertex wrap around the polygon's ends.
            int lastIndex = _points.Count - 1;
            int endCutEndIndex = endCutStartIndex >= lastIndex ? 0 : endCutStartIndex + 1;
            int previousIndex = endCutStartIndex > 0 ? endCutStartIndex - 1 : lastIndex;

            Vector2 previousPoint = _points[previousIndex];
            Vector2 cutStart = _points[endCutStartIndex];
            Vector2 cutEnd = _points[endCutEndIndex];

            Vector2 toCutStart = cutStart - previousPoint;
            Vector2 toCutEnd = cutEnd - previousPoint;
            // The sign of the determinant tells whether the outline turns left or right at the cut
            // edge. That decides the side on which the parallel cut line is placed. On a right
            // turn the line is reversed, so its signed distances keep the same sense.
            bool isLeftTurn = toCutStart.Determinant(toCutEnd) > 0.0;

            LineSegment2 endCut = new LineSegment2(cutStart, cutEnd);
            LineSegment2 cutLine = endCut.CreateParallel(isLeftTurn ? -cutLength : cutLength);
            if (!isLeftTurn)
            {
                cutLine = new LineSegment2(cutLine.End, cutLine.Start);
            }

            // Walks once around the outline from the cut end, starting as if on the positive side.
            // It keeps vertices with positive distance from the cut line and adds the points where
            // an edge crosses that line. A vertex on the line is kept and flips the side. Vertices
            // within 0.001 of the previous one are skipped.
            bool wasAbove = true;
            Vector2 previous = cutStart;
            Vector2Collection crossSection = new Vector2Collection(4);
            Vector2 intersection = default(Vector2);

            for (int offset = 0; offset < _points.Count; ++offset)
            {
                int index = endCutEndIndex + offset;
                if (index >= _points.Count)
                {
                    index -= _points.Count;
                }

                Vector2 point = _points[index];
                if (!point.IsNearEqual(previous, 0.001))
                {
                    double distance = cutLine.CalculateDistanceToPoint(point);
                    if (Tolerance.IsNearZero(distance, 0.001))
                    {
                        crossSection.Add(point);
                        wasAbove = !wasAbove;
                    }
                    else
                    {
                        bool isAbove = distance > 0.0;
                        if (wasAbove && !isAbove)
                        {
                            if (cutLine.InfiniteIntersection(new LineSegment2(previous, point), ref intersection))
                            {
                                crossSection.Add(intersection);
                            }
                        }
                        else if (!wasAbove && isAbove)
                        {
                            if (cutLine.InfiniteIntersection(new LineSegment2(previous, point), ref intersection))
                            {
                                crossSection.Add(intersection);
                            }

                            crossSection.Add(point);
                        }
                        else if (wasAbove)
                        {
                            crossSection.Add(point);
                        }

                        wasAbove = isAbove;
                    }

                    previous = point;
                }
            }

            return crossSection;
        }

        private void InitializeTurboWebMemberFlag()
        {
            // Only a leading lowercase 't' sets the flag, and nothing here clears it once it is
            // set.
            if (!string.IsNullOrEmpty(_size) && _size[0] == 't')
            {
                _isTurboWeb = true;
            }
        }

        private void DrawTurboWebOverlay(OutputContext output)
        {
            // Needs two member lines, because it reads _memberLines[1]. The centre line lies
            // halfway between them, and the radius is half the distance between them.
            LineEquation2 centreLine = default(LineEquation2);
            Legacy.CalcLineDivision(ref centreLine, _memberLines[0].Line, _memberLines[1].Line, 0.5);

            Vector2 midPoint = (_memberLines[0].Segment.Start + _memberLines[0].Segment.End) * 0.5;
            LineEquation2 perpendicular = default(LineEquation2);
            Legacy.CalcLinePerpPoint(ref perpendicular, _memberLines[0].Line, midPoint, 0.0);
            perpendicular.TryGetIntersection(centreLine, ref midPoint);

            double radius = Math.Abs(Legacy.GetLineDistAbove(_memberLines[0].Line, _memberLines[1].Line)) / 2.0;
            Vector2 startCentre = CalculateTurboWebEndCentrePoint(0, centreLine, midPoint, radius);
            Vector2 endCentre = CalculateTurboWebEndCentrePoint(1, centreLine, midPoint, radius);

            // The body is a quadrilateral between the two member lines, cut off by perpendiculars
            // through the two circle centres.
            Vector2Collection body = new Vector2Collection(4);
            Vector2 corner = default(Vector2);
            Legacy.CalcLinePerpPoint(ref perpendicular, _memberLines[0].Line, startCentre, 0.0);
            Legacy.IntersectLines(ref corner, _memberLines[0].Line, perpendicular);
            body.Add(corner);
            Legacy.IntersectLines(ref corner, _memberLines[1].Line, perpendicular);
            body.Add(corner);
            Legacy.CalcLinePerpPoint(ref perpendicular, _memberLines[0].Line, endCentre, 0.0);
            Legacy.IntersectLines(ref corner, _memberLines[1].Line, perpendicular);
            body.Add(corner);
            Legacy.IntersectLines(ref corner, _memberLines[0].Line, perpendicular);
            body.Add(corner);

            output.CurrentBrush = new Graphics.SolidBrush(_turboWebOverlayFillColour);
            output.SelectPen(PenList.Timber, _turboWebOverlayLineColour, PenType.Solid, _outlineThicknessOverride);
            double diameter = output.ConvertWorldUnitsToPoints(radius * 2.0);
            output.DrawWorldCircle(startCentre, diameter);
            output.DrawWorldCircle(endCentre, diameter);

            // Fills the body with no pen, then draws only its two long sides, so that no edge is
            // drawn where the body meets the circles.
            output.CurrentPen = null;
            output.DrawWorldPolygon(body);

            output.SelectPen(PenList.Timber, _turboWebOverlayLineColour, PenType.Solid, _outlineThicknessOverride);
            output.MoveToWorldPosition(body[0]);
            output.DrawWorldLineTo(body[3]);
            output.MoveToWorldPosition(body[1]);
            output.DrawWorldLineTo(body[2]);

            double spacing = radius;
            int dotCount = (int)(Legacy.GetDistPointPoint(startCentre, endCentre) / spacing);
            Vector2 step = (endCentre - startCentre) / (double)dotCount;

            output.CurrentPen = null;
            output.CurrentBrush = new Graphics.SolidBrush(_turboWebOverlayLineColour);
            double dotSize = diameter / 5.0;
            Vector2 position = startCentre;
            for (int index = 0; index < dotCount; ++index)
            {
                output.DrawWorldCircle(position, dotSize);
                position += step;
            }

            output.DrawWorldCircle(endCentre, dotSize);
        }

        private Vector2 CalculateTurboWebEndCentrePoint(int end, LineEquation2 centreLine, Vector2 midPoint, double radius)
        {
            // Offsets each edge of the chosen end by the radius, intersects it with the centre
            // line, and keeps the intersection nearest midPoint. If no edge intersects, the origin
            // is returned.
            int startIndex;
            int endIndex;
            if (end == 0)
            {
                startIndex = 0;
                endIndex = _end0Points - 1;
            }
            else
            {
                startIndex = _end0Points;
                endIndex = _points.Count - 1;
            }

            double minDistance = double.MaxValue;
            Vector2 centrePoint = Vector2.Origin;
            Vector2 intersection = default(Vector2);

            for (int index = startIndex; index < endIndex; ++index)
            {
                LineEquation2 endLine = new LineEquation2(_points[index], _points[index + 1]);
                endLine = endLine.CreateParallelLine(radius);
                if (Legacy.IntersectLines(ref intersection, endLine, centreLine))
                {
                    double distance = Legacy.GetDistPointPoint2(intersection, midPoint);
                    if (distance < minDistance)
                    {
                        centrePoint = intersection;
                        minDistance = distance;
                    }
                }
            }

            return centrePoint;
        }

        public override string ToString()
        {
            return string.Format("{0} ({1})", this.Id, this.MemberType);
        }

        public string LogId
        {
            get { return _id; }
        }

        public string ObjectType
        {
            get { return "Member"; }
        }

        public void DumpState(Log output)
        {
            // Always writes label, grade, size and type. The remaining geometry, colour and flag
            // fields are written only in verbose mode.
            output.WriteStringField("Label", _label);
            output.WriteStringField("Grade", _grade);
            output.WriteStringField("Size", _size);
            output.WriteEnumField("Type", _memberType);

            if (output.Options.IsVerbose)
            {
                output.WriteIntField("Part ID", _partId);
                output.WriteStringField("Part Label", _partLabel);
                output.WriteVerticies("Outline", _outlines);
                output.WriteIntField("End 0 Points", _end0Points);
                output.WriteIntField("Layer ID", _layerId);
                output.WriteVerticies("Points", _points);
                output.WriteVerticies("Horizontal Points", _horizontalPoints);
                output.WriteVerticies("Vertical Points", _verticalPoints);
                output.LogState("Jack Variants", (IEnumerable<ILoggable>)_jackVariantPoints);
                output.WriteBoolField("Is Stacked", _isStacked);
                output.WriteStringField("Master Member ID", _masterMamberId);
                output.WriteIntField("Stacked Chord Count", _numberOfStackedChords);
                output.WriteBoolField("Has Lines", _hasFoundLines);

                if (_memberLines != null)
                {
                    int lineNumber = 1;
                    foreach (MemberLine memberLine in _memberLines)
                    {
                        string fieldName = string.Format(CultureInfo.InvariantCulture, "Member Line #{0}", lineNumber++);
                        output.WriteLineSegmentField(fieldName, memberLine.Segment);
                        output.WriteLineEquation(fieldName, memberLine.Line);
                    }
                }

                output.WriteBoolField("Show Bevels", _showBevels);

                if (_bevels != null)
                {
                    int bevelNumber = 1;
                    foreach (LineSegment2 bevel in _bevels)
                    {
                        string fieldName = string.Format(CultureInfo.InvariantCulture, "Bevel #{0}", bevelNumber++);
                        output.WriteLineSegmentField(fieldName, bevel);
                    }
                }

                output.WriteColourField("Line Colour", _lineColour);
                output.WriteColourField("Fill Colour", _fillColour);
                output.WriteBoolField("Is Highlighted", _isHighlighted);
                output.WriteColourField("Highlight Line Colour", _highlightLineColour);
                output.WriteColourField("Highlight Fill Colour", _highlightFillColour);
                output.WriteEnumField("Draw Style", _drawStyle);
                output.WriteEnumField("External Edge", _externalEdge);
                output.WriteEnumField("Material", _material);
                output.WriteBoolField("Has Odd Width", _hasOddWidth);
                output.WriteBoolField("Has Odd Depth", _hasOddDepth);
                output.WriteIntField("Start Joint ID", _startJointId);
                output.WriteIntField("End Joint ID", _endJointId);
                output.WriteDistanceField("Width", _width);
                output.WriteDistanceField("Depth", _depth);
            }
        }

        /// <summary>
        /// Shared comparers. CompareByX orders members by their leftmost vertex's X, taking the
        /// lower vertex on ties. CompareByAngle orders them by FindMemberAngle.
        /// </summary>
        public static readonly IComparer<Member> CompareByX = new CompareMemberByX();
        public static readonly IComparer<Member> CompareByAngle = new CompareMemberByAngle();

        #region Comparer classes

        private class CompareMemberByX : IComparer<Member>
        {
            public int Compare(Member lhs, Member rhs)
            {
                // Exact double comparison, so members whose leftmost X differs only by rounding
                // are not treated as equal.
                double leftVal = lhs.GetExtremity(ExtremityType.Leftmost, true).X;
                double rightVal = rhs.GetExtremity(ExtremityType.Leftmost, true).X;

                if (leftVal == rightVal)
                {
                    return 0;
                }
                else if (leftVal < rightVal)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
        }

        private class CompareMemberByAngle : IComparer<Member>
        {
            public int Compare(Member lhs, Member rhs)
            {
                // Exact comparison of the angles returned by FindMemberAngle.
                double leftAngle = lhs.FindMemberAngle();
                double rightAngle = rhs.FindMemberAngle();

                if (leftAngle == rightAngle)
                {
                    return 0;
                }
                else if (leftAngle < rightAngle)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
        }

        #endregion

        #region Helper classes

        /// <summary>
        /// One bevel cut: its cross-section polygon, the unsigned angle, whether the cut is front
        /// or back, and the vertex index where its cut edge starts.
        /// </summary>
        private class BevelCut
        {
            private readonly Vector2Collection _cutPolygon;
            private readonly double _angle;
            private readonly bool _isFront;
            private readonly int _endCutIndex;

            public Vector2Collection Verticies
            {
                get { return _cutPolygon; }
            }

            public double Angle
            {
                get { return _angle; }
            }

            public bool IsFront
            {
                get { return _isFront; }
            }

            public int EndCutIndex
            {
                get { return _endCutIndex; }
            }

            public BevelCut(double angleInDegrees, Vector2Collection cutPolygon, int endCutIndex)
            {
                _cutPolygon = cutPolygon;
                // The sign of the angle becomes the front or back flag and the magnitude is
                // stored. A Double bevel's pair (+a, -a) therefore gives one front cut and one
                // back cut with the same angle.
                _angle = Math.Abs(angleInDegrees);
                _isFront = angleInDegrees > 0.0;
                _endCutIndex = endCutIndex;
            }
        }

        /// <summary>
        /// Wraps one reduction with its shape converted into member coordinates, for splicing into
        /// the outline.
        /// </summary>
        private class Reduction
        {
            private readonly IReduction _source;
            private readonly ReductionType _type;
            private readonly Vector2Collection _points;

            public Reduction(IReduction reduction, Vector2 scaleToInternalUnits)
            {
                _source = reduction;
                _type = reduction.Type;

                // Flips Y and scales each axis separately, matching the internal coordinates of
                // _points.
                Vector2 flipToInternalUnits = new Vector2(1.0, -1.0) * scaleToInternalUnits;
                _points = reduction.Shape.Points.ScaleTo(flipToInternalUnits);
            }

            public IReduction Source
            {
                get { return _source; }
            }

            public ReductionType Type
            {
                get { return _type; }
            }

            public Vector2Collection Points
            {
                get { return _points; }
            }

            public bool TryBuildReductionLines(Vector2 originalStart, Vector2 originalEnd, int startIndex, int endIndex, out List<LineSegment2> lines)
            {
                // Builds a path from originalStart through every reduction vertex to originalEnd.
                // It starts at startIndex and steps away from endIndex around the loop, so
                // endIndex is the last vertex visited. For a 4-vertex reduction with start 1 and
                // end 2, the step is -1, and the segments are S→r1, r1→r0, r0→r3, r3→r2 and r2→E.
                int stepSize;
                if (TryGetStepSize(startIndex, endIndex, out stepSize))
                {
                    lines = new List<LineSegment2>();

                    Vector2 pt0 = originalStart;

                    int pointsCount = _points.Count;

                    // Encompass the reduction points in between.
                    int i = startIndex;
                    do
                    {
                        Vector2 pt1 = _points[i];
                        lines.Add(new LineSegment2(pt0, pt1));
                        pt0 = pt1;

                        i = (i + stepSize + pointsCount) % pointsCount;
                    } while (i != startIndex);

                    lines.Add(new LineSegment2(pt0, originalEnd));
                    return true;
                }

                lines = null;
                return false;
            }

            private bool TryGetStepSize(int startIndex, int endIndex, out int stepSize)
            {
                // A step of -1 when endIndex directly follows startIndex, and +1 when it directly
                // precedes it. Non-adjacent indices give false, and the reduction is not applied.
                if (((startIndex + 1) % _points.Count) == endIndex)
                {
                    stepSize = -1;
                    return true;
                }

                if (((endIndex + 1) % _points.Count) == startIndex)
                {
                    stepSize = 1;
                    return true;
                }

                stepSize = 0;
                return false;
            }
        }

        #endregion
    }
}
