using System;
using System.Collections.Generic;
using System.Drawing;
using Daldaren.Geometry;

// The interactive cursor of a view and what it shows while a command runs (written from part 190's
// callers; no part declares them). The view draws it from this state.
namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>
    /// How the cursor's constraint surface is set.
    /// </summary>
    public enum CursorContraintSetType
    {
        None,
        FollowInputPoints,
        ForceZAxisConstraints,
        // Held to the current level (part 134).
        Level,
        // Held to a surface of fixed normal (part 020's input surfaces).
        Fixed,
        // Part 020's 3D views: no plane at all (input on no surface), no surface shown, the XY
        // plane, any surface under the cursor (the view picks it), the candidate surfaces (the
        // first input locks one), a fixed plane (ActiveConstraintPlane), and a face of the model.
        NoConstraint,
        DynamicNone,
        PlanarXY,
        DynamicAll,
        SurfaceConstraint,
        SurfaceLockFirstInput,
        PlaneConstraint,
        Face
    }

    /// <summary>
    /// How a 3D view picks among the candidate surfaces: in the order given, or the one that faces
    /// the camera most squarely.
    /// </summary>
    public enum ConstraintSurfaceSelectionType
    {
        InputOrder,
        ClosestToView
    }

    /// <summary>
    /// The surface the cursor is held to in a 3D view: the points picked so far and the planes they
    /// give.
    /// </summary>
    public class CursorConstraintSurface
    {
        public List<Vector3DStruct> InputPoints { get; } = new List<Vector3DStruct>();

        /// <summary>
        /// Whether the third input point locks the cursor to the input points' plane.
        /// </summary>
        public bool RestrictSurfaceToInputPoints { get; set; }

        public CursorContraintSetType ContraintSetType { get; set; }

        public Daldaren.Shared.Graphics3D.Plane3DStruct[] ConstraintPlanes { get; set; }

        public int ActiveConstraintPlaneIndex { get; set; }

        /// <summary>
        /// Set when the surface changed and the view must take it again.
        /// </summary>
        public bool IsChanged { get; set; }

        /// <summary>
        /// Whether the view leaves the surface undrawn (part 134).
        /// </summary>
        public bool IsHidden { get; set; }

        /// <summary>
        /// The number of constraint planes.
        /// </summary>
        public int ConstraintPlaneCount
        {
            get { return ConstraintPlanes == null ? 0 : ConstraintPlanes.Length; }
        }

        /// <summary>
        /// The plane the cursor is held to: the active one of the constraint planes (Empty with none).
        /// </summary>
        public Daldaren.Shared.Graphics3D.Plane3DStruct ActiveConstraintPlane
        {
            get
            {
                if (ConstraintPlanes == null || ActiveConstraintPlaneIndex < 0 || ActiveConstraintPlaneIndex >= ConstraintPlanes.Length)
                    return Daldaren.Shared.Graphics3D.Plane3DStruct.Empty;
                return ConstraintPlanes[ActiveConstraintPlaneIndex];
            }
        }

        /// <summary>
        /// Whether the planes of the world axes are offered besides the surface's own.
        /// </summary>
        public bool AllowCardinalAxes { get; set; }

        /// <summary>
        /// How the view picks among the candidate surfaces.
        /// </summary>
        public ConstraintSurfaceSelectionType SurfaceSelectionType { get; set; }

        /// <summary>
        /// Takes the settings, input points and planes of another surface (the view's copy of a
        /// command's surface).
        /// </summary>
        public void UpdateFromContraintSurface(CursorConstraintSurface source)
        {
            if (source == null || ReferenceEquals(source, this))
                return;
            InputPoints.Clear();
            InputPoints.AddRange(source.InputPoints);
            RestrictSurfaceToInputPoints = source.RestrictSurfaceToInputPoints;
            ContraintSetType = source.ContraintSetType;
            ConstraintPlanes = source.ConstraintPlanes == null ? null : (Daldaren.Shared.Graphics3D.Plane3DStruct[])source.ConstraintPlanes.Clone();
            ActiveConstraintPlaneIndex = source.ActiveConstraintPlaneIndex;
            IsChanged = source.IsChanged;
            IsHidden = source.IsHidden;
            AllowCardinalAxes = source.AllowCardinalAxes;
            SurfaceSelectionType = source.SurfaceSelectionType;
        }
    }

    /// <summary>
    /// The cursor of a view: where it starts and ends, what it snaps to, how it is drawn and the
    /// primitives the running command adds to it.
    /// </summary>
    public class InteractiveCursorPrimitive
    {
        /// <summary>
        /// How the cursor is drawn.
        /// </summary>
        public enum DrawType
        {
            None,
            Normal,
            Cross,
            Point,
            Line,
            Linear,
            OrthogonalLine,
            LinesFor2D,
            Arc,
            Area,
            Moving,
            Construction,
            Highlight,
            InputStart,
            OutlineRectangle,
            SolidRectangle,
            EntryStartFrame,
            StraightStartFrame,
            JointStartPoint,
            OpponentStartPoint,
            Box,
            Circle,
            // Part 020's drawing view cursor: a cross with rings round it, lines from the anchor
            // points, a rectangle (plain, held to positive sizes, or from anchor points), the
            // command's stretch lines, an ellipse and an arc of fixed angle.
            dtHalo,
            dtAnchoredLine,
            dtopAnchoredLines,
            dtRectangle,
            dtDiagonalRectangle,
            dtAnchoredRectangle,
            dtCustomStretchLines,
            dtStretchLinesFromAnchoredPoint,
            dtEllipse,
            dtAnchoredFixedAngle,
            // Part 020's 3D views: a grip being dragged (a cross on both the cursor and the grip),
            // and a line dragged from the start (drawn with its dimensions).
            CrossBoth,
            Drag,
            // A line stretched from the first point to the cursor, with the full-view cross hair (part 212).
            STRETCH_FULL_CURSOR,
            // Part 134: the command's own primitives alone, and a box round the cursor's axes.
            CustomPrimitives,
            AxisBox,
            // Part 020's main frame: the cursors that carry a start point (the status bar shows the
            // position relative to it): a special point with the window panning, the command's
            // interactive points, a range of the mouse, a point, a point with a slope, a point held
            // orthogonal, and a point with an angle.
            SpecialPointWithWindowPan,
            UseInteractivePoints,
            AllowRngMouse,
            HasPoint,
            HasPointSlope,
            HasPointOrthoMode,
            HasPointAndAngle,
            // Part 324's gusset line type command: the pick box (a box round the cursor) and the
            // plain arrow.
            PickBox = Box,
            Arrow = Normal,
        }

        /// <summary>
        /// The windows cursor a view shows (part 020's view maps these; CUSTOM is part 088's name for
        /// the cursor the command draws).
        /// </summary>
        public enum HardwareCursorType
        {
            Default,
            Arrow,
            Hand,
            SizeAll,
            Wait,
            No,
            CUSTOM,
        // No hardware cursor: the view draws it (part 088).
        NoHardwareCursor = CUSTOM + 1
        }

        /// <summary>
        /// How the cursor's movement is held.
        /// </summary>
        public enum ConstraintType
        {
            None,
            NoConstraint,
            // Part 196: a dimension's cursor moves along the X axis only.
            Horizontal,
            // Part 020's drawing view: the end is held to the line through ConstraintStartPoint and
            // ConstraintEndPoint (AxialSnap and SnappedAxis also snap along it; Midpoint holds it
            // only while Shift is down).
            Axis,
            AxialSnap,
            SnappedAxis,
            Midpoint
        }

        /// <summary>
        /// The sections of primitives that commands add to the cursor.
        /// </summary>
        public enum CustomPrimitiveSection
        {
            Assistant,
            Highlight
        }

        private readonly Dictionary<CustomPrimitiveSection, PrimitiveBuffer> customSections = new Dictionary<CustomPrimitiveSection, PrimitiveBuffer>();

        // The cursor's state; part 020's drawing view cursor (a subclass) copies it field by field.
        protected DrawType type;
        protected bool isVisible;
        protected bool isSnapped;
        protected bool doSnapToGrid = true;
        protected Primitive.SnapType snapTypeCursor;
        protected List<GripPoint> gripPoints = new List<GripPoint>();
        protected Vector3DStruct wpStart;
        protected Vector3DStruct wpEnd;
        protected FPoint wpMid = new FPoint();
        protected FPoint wpSnapOrig = new FPoint();
        protected int pointIndexMember = -1;
        protected int haloCount;
        protected float haloRadius;

        /// <summary>
        /// The start in plan (the X and Y of WorldPointStart3D; setting it keeps the Z).
        /// </summary>
        public FPoint WorldPointStart
        {
            get { return new FPoint(wpStart.X, wpStart.Y); }
            set { wpStart = value == null ? Vector3DStruct.Empty : new Vector3DStruct(value.X, value.Y, wpStart.Z); }
        }

        /// <summary>
        /// The windows cursor the view shows with it (part 020's view maps it; part 088's managers set it).
        /// </summary>
        public HardwareCursorType WindowsCursor { get; set; }

        /// <summary>
        /// The end in plan (the X and Y of WorldPointEnd3D; setting it keeps the Z).
        /// </summary>
        public FPoint WorldPointEnd
        {
            get { return new FPoint(wpEnd.X, wpEnd.Y); }
            set { wpEnd = value == null ? Vector3DStruct.Empty : new Vector3DStruct(value.X, value.Y, wpEnd.Z); }
        }

        public Vector3DStruct WorldPointStart3D
        {
            get { return wpStart; }
            set { wpStart = value; }
        }

        public Vector3DStruct WorldPointEnd3D
        {
            get { return wpEnd; }
            set { wpEnd = value; }
        }

        /// <summary>
        /// The middle point of a three-point input (an arc's or an ellipse's first axis end).
        /// </summary>
        public FPoint WorldPointMid
        {
            get { return wpMid; }
            set { wpMid = value ?? new FPoint(); }
        }

        /// <summary>
        /// The point the cursor snapped to.
        /// </summary>
        public FPoint WorldSnapOrig
        {
            get { return wpSnapOrig; }
            set { wpSnapOrig = value ?? new FPoint(); }
        }

        public bool Snapped
        {
            get { return isSnapped; }
            set { isSnapped = value; }
        }

        /// <summary>
        /// Whether the cursor snaps to the view's grid.
        /// </summary>
        public bool SnapToGrid
        {
            get { return doSnapToGrid; }
            set { doSnapToGrid = value; }
        }

        /// <summary>
        /// Which of the nine anchor points (corners, edge middles, centre) a rectangle is stretched
        /// from; -1 for none.
        /// </summary>
        public int PointIndex
        {
            get { return pointIndexMember; }
            set { pointIndexMember = value; }
        }

        /// <summary>
        /// The line a constrained move is held to.
        /// </summary>
        public FPoint ConstraintStartPoint { get; set; } = new FPoint();

        public FPoint ConstraintEndPoint { get; set; } = new FPoint();

        /// <summary>
        /// The fixed length the cursor's line is held to (0: none).
        /// </summary>
        public float ConstraintsLength { get; set; }

        /// <summary>
        /// Set by a command when its custom primitives changed and the view must repaint; the view
        /// clears it once it took the change.
        /// </summary>
        public bool CustomChange { get; set; }

        /// <summary>
        /// Whether the custom primitives move with the cursor (else they are drawn where they are).
        /// </summary>
        public bool TransformCustomPrimitives { get; set; }

        /// <summary>
        /// The lines a command stretches with the cursor (each keeps its first point).
        /// </summary>
        public LineSeg[] CustomStretchLines { get; set; }

        /// <summary>
        /// The sections of primitives commands added to the cursor.
        /// </summary>
        public Dictionary<CustomPrimitiveSection, PrimitiveBuffer> CustomPrimitiveSections
        {
            get { return customSections; }
        }

        /// <summary>
        /// Holds the end to the fixed length from the start, along the line to it. Returns false
        /// (end unchanged) when no length is set or the end is on the start.
        /// </summary>
        public bool GetConstraintLength(FPoint startPoint, ref FPoint endPoint)
        {
            if (ConstraintsLength <= 0 || startPoint == null || endPoint == null)
                return false;
            float dx = endPoint.X - startPoint.X;
            float dy = endPoint.Y - startPoint.Y;
            double length = Math.Sqrt(dx * dx + dy * dy);
            if (length == 0)
                return false;
            float factor = (float)(ConstraintsLength / length);
            endPoint = new FPoint(startPoint.X + dx * factor, startPoint.Y + dy * factor);
            return true;
        }

        /// <summary>
        /// Takes the sections of another cursor (the same primitive buffers) in place of its own.
        /// </summary>
        protected void CopyCustomPrimitiveSections(Dictionary<CustomPrimitiveSection, PrimitiveBuffer> sections)
        {
            customSections.Clear();
            if (sections == null)
                return;
            foreach (KeyValuePair<CustomPrimitiveSection, PrimitiveBuffer> pair in sections)
                customSections[pair.Key] = pair.Value;
        }

        public bool WantSnapping { get; set; }

        /// <summary>
        /// Whether the cursor snaps whatever the snapping settings say (part 134).
        /// </summary>
        public bool ForceSnapping { get; set; }

        public bool Visible
        {
            get { return isVisible; }
            set { isVisible = value; }
        }

        public DrawType CursorType
        {
            get { return type; }
            set { type = value; }
        }

        public ConstraintType MoveConstraint { get; set; }

        /// <summary>
        /// The kinds of points the cursor shows a snap for.
        /// </summary>
        public Primitive.SnapType SnapTypeCursor
        {
            get { return snapTypeCursor; }
            set { snapTypeCursor = value; }
        }

        /// <summary>
        /// Points the cursor snaps to besides the model's, or null.
        /// </summary>
        public FPoint[] DefinedAnchorPoints { get; set; }

        /// <summary>
        /// The grips shown on the entity being edited.
        /// </summary>
        public List<GripPoint> GripPoints
        {
            get { return gripPoints; }
        }

        /// <summary>
        /// The object being dragged, or null.
        /// </summary>
        public object DragObject { get; set; }

        public CursorConstraintSurface ConstraintSurface { get; } = new CursorConstraintSurface();

        /// <summary>
        /// The values typed at the cursor (the heads-up display).
        /// </summary>
        public HeadsUpDisplayInfo HeadsUpInfo { get; set; } = new HeadsUpDisplayInfo(false, HeadsUpDisplayInfo.ValueType.Length);

        /// <summary>
        /// The rings drawn round the cursor (none with 0) and their radius.
        /// </summary>
        public int HaloCount
        {
            get { return haloCount; }
            set { haloCount = value; }
        }

        public float HaloRadius
        {
            get { return haloRadius; }
            set { haloRadius = value; }
        }

        /// <summary>
        /// Whether a command added primitives to the cursor.
        /// </summary>
        public bool HasCustomPrimitives => customSections.Count > 0;

        /// <summary>
        /// The primitives a command adds to the cursor (its assistant section); null clears them.
        /// </summary>
        public PrimitiveBuffer CustomCursorPrimitives
        {
            get { return GetCustomPrimitiveSection(CustomPrimitiveSection.Assistant); }
            set { SetCustomPrimitiveSection(CustomPrimitiveSection.Assistant, value); }
        }

        /// <summary>
        /// Clears every section of primitives commands added.
        /// </summary>
        public void ClearCustomPrimitiveSections()
        {
            customSections.Clear();
        }

        /// <summary>
        /// Sets (or, with null, clears) a section of primitives the cursor draws.
        /// </summary>
        public void SetCustomPrimitiveSection(CustomPrimitiveSection section, PrimitiveBuffer primitives)
        {
            if (primitives == null)
                customSections.Remove(section);
            else
                customSections[section] = primitives;
        }

        /// <summary>
        /// The primitives of a section, or null when none is set.
        /// </summary>
        public PrimitiveBuffer GetCustomPrimitiveSection(CustomPrimitiveSection section)
        {
            PrimitiveBuffer primitives;
            return customSections.TryGetValue(section, out primitives) ? primitives : null;
        }
    }

    /// <summary>
    /// Where the cursor starts for a simulated pick.
    /// </summary>
    public class InteractiveCursorSettings
    {
        public InteractiveCursorSettings(PointF position, InteractiveCursorPrimitive.DrawType drawType)
        {
            Position = position;
            DrawType = drawType;
        }

        public PointF Position { get; }

        public InteractiveCursorPrimitive.DrawType DrawType { get; }

        public bool SnapToGrid { get; set; } = true;

        public bool WantSnapping { get; set; } = true;

        public bool Visible { get; set; } = true;
    }
}
