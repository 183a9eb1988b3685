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
        Fixed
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
            // A line stretched from the first point to the cursor, with the full-view cross hair (part 212).
            STRETCH_FULL_CURSOR,
            // Part 134: the command's own primitives alone, and a box round the cursor's axes.
            CustomPrimitives,
            AxisBox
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
            Horizontal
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

        public FPoint WorldPointStart { get; set; }

        /// <summary>
        /// The windows cursor the view shows with it (part 020's view maps it; part 088's managers set it).
        /// </summary>
        public HardwareCursorType WindowsCursor { get; set; }

        public FPoint WorldPointEnd { get; set; }

        public Vector3DStruct WorldPointStart3D { get; set; }

        public Vector3DStruct WorldPointEnd3D { get; set; }

        /// <summary>
        /// The point the cursor snapped to.
        /// </summary>
        public FPoint WorldSnapOrig { get; set; }

        public bool Snapped { get; set; }

        public bool WantSnapping { get; set; }

        /// <summary>
        /// Whether the cursor snaps whatever the snapping settings say (part 134).
        /// </summary>
        public bool ForceSnapping { get; set; }

        public bool Visible { get; set; }

        public DrawType CursorType { get; set; }

        public ConstraintType MoveConstraint { get; set; }

        /// <summary>
        /// The kinds of points the cursor shows a snap for.
        /// </summary>
        public Primitive.SnapType SnapTypeCursor { get; set; }

        /// <summary>
        /// Points the cursor snaps to besides the model's, or null.
        /// </summary>
        public List<FPoint> DefinedAnchorPoints { get; set; }

        /// <summary>
        /// The grips shown on the entity being edited.
        /// </summary>
        public List<FPoint> GripPoints { get; } = new List<FPoint>();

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
        public int HaloCount { get; set; }

        public float HaloRadius { get; set; }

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

        /// <summary>
        /// The snap marks the cursor draws at its point (part 020's drawing view cursor): end,
        /// intersection, perpendicular, mid and centre point.
        /// </summary>
        public enum SnapType
        {
            stEndPoint,
            stIntersectionPoint,
            stPerpPoint,
            stMidPoint,
            stCenterPoint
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
