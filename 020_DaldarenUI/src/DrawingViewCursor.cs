/*
 * Draws an interactive overlay cursor on a DrawingView. It covers rubber-band lines, selection
 * boxes, circles, ellipses, arcs, anchored rectangles, halo markers, snap markers and heads-up
 * dimension popups. UpdateCursor copies a source InteractiveCursorPrimitive's state into this
 * instance, sets the hardware cursor, prepares custom primitives and their animation, and
 * invalidates the view when visibility, heads-up state or a custom-change flag differ. Draw turns
 * the stored world points into display points through the parent view, applies grid snap and move
 * constraints, and dispatches by draw type to helpers that share lazily created static pens and
 * brushes. A mouse-move handler and a 100 ms timer keep the pointer, Shift state and animated
 * groups current.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Resources;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using static Daldaren.Interfaces.EntityInfo;
using Daldaren.Shared;
using Daldaren.Interfaces.PanelInterface;
using Daldaren.Interfaces.WallInterface;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.ServiceInterfaces;
using Daldaren.Interfaces.CADPath;

namespace Daldaren.UI
{
    using Math = System.Math; // parts 185/186 hold a namespace Daldaren.Math, which would hide System.Math here
    using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here
    /// <summary>
    /// An interactive cursor on the DrawingView.
    /// </summary>
    public class DrawingViewCursor : InteractiveCursorPrimitive, IDisposable
    {
        /// <summary>
        /// Selects which preloaded fast pan/zoom cursor UpdateCursor(DrawingViewCursor) shows;
        /// CustomCursorOff and any value without a case map to Cursors.Default.
        /// </summary>
        public CustomCursorImage CustomCursor
        {
            get
            {
                return this.customCursor;
            }
            set
            {
                this.customCursor = value;
            }
        }

        #region Constructors

        /// <summary>
        /// The parent must be non-null, since its MouseMove event is subscribed right away and
        /// every drawing call goes through it for world/display conversion.
        /// </summary>
        public DrawingViewCursor(DrawingView parent)
        {
            this.parentView = parent;
            // Keeps prevMousePt and shiftState current; Draw reads prevMousePt, not its own
            // position argument, so without this subscription the overlay would not follow the
            // mouse.
            this.parentView.MouseMove += MouseMoveHandler;
            this.animatedPrimitives = new List<AnimatedGroupInfo>();
            // A Windows Forms timer ticks on the UI thread and starts disabled; only
            // SetAnimationStatus turns it on, and only when animated group primitives were found.
            this.animationTimer = new Timer();
            this.animationTimer.Interval = 100;
            this.animationTimer.Tick += AnimationTimer_Tick;
        }
        /// <summary>
        /// destructor
        /// </summary>
        ~DrawingViewCursor()
        {
            // The finalizer passes false, so the managed event unsubscription is skipped on this
            // path and nothing else is released.
            Dispose(false);
        }
        /// <summary>
        /// Dispose of the cursor
        /// </summary>
        public void Dispose()
        {
            // Unsubscribes from the view, then suppresses finalization because no further cleanup
            // remains.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private void Dispose(bool disposing)
        {
            // After this runs parentView is null, so the instance must not be drawn or updated
            // again; the animation tick checks for the null and stops the timer.
            if (disposing)
            {
                if (this.parentView != null)
                {
                    this.parentView.MouseMove -= MouseMoveHandler;
                    // Nulling the view makes a second Dispose call a no-op, because the null check
                    // then skips the unsubscription.
                    this.parentView = null;
                }
            }
        }

        #endregion

        /// <summary>
        /// clear any custom pens.
        /// this should be done whenever equipment codes change.
        /// </summary>
        public static void ClearCustomPens()
        {
            // Each static pen and brush is disposed and nulled, so the next getter access rebuilds
            // it from RuntimeDrawingDataManager. The statics are shared by every instance, so this
            // affects all cursors. customPrimitiveDefaultColorStyle is captured per instance when
            // it is constructed and keeps the colour it read then.
            if (DrawingViewCursor.defaultPen != null)
            {
                DrawingViewCursor.defaultPen.Dispose();
                DrawingViewCursor.defaultPen = null;
            }
            if (DrawingViewCursor.snapPen != null)
            {
                DrawingViewCursor.snapPen.Dispose();
                DrawingViewCursor.snapPen = null;
            }
            if (DrawingViewCursor.crossingBoxPen != null)
            {
                DrawingViewCursor.crossingBoxPen.Dispose();
                DrawingViewCursor.crossingBoxPen = null;
            }
            if (DrawingViewCursor.crossingBoxBrush != null)
            {
                DrawingViewCursor.crossingBoxBrush.Dispose();
                DrawingViewCursor.crossingBoxBrush = null;
            }
            if (DrawingViewCursor.inclusiveBoxPen != null)
            {
                DrawingViewCursor.inclusiveBoxPen.Dispose();
                DrawingViewCursor.inclusiveBoxPen = null;
            }
            if (DrawingViewCursor.inclusiveBoxBrush != null)
            {
                DrawingViewCursor.inclusiveBoxBrush.Dispose();
                DrawingViewCursor.inclusiveBoxBrush = null;
            }
            if (DrawingViewCursor.stretchyLinePen != null)
            {
                DrawingViewCursor.stretchyLinePen.Dispose();
                DrawingViewCursor.stretchyLinePen = null;
            }
            if (DrawingViewCursor.headsUpDisplayDimensionPen != null)
            {
                DrawingViewCursor.headsUpDisplayDimensionPen.Dispose();
                DrawingViewCursor.headsUpDisplayDimensionPen = null;
            }
        }

        #region Public Methods

        /// <summary>
        /// Sets the WireCAD interactive cursor display using the windows hardware cursor
        /// </summary>
        public void UpdateCursor(InteractiveCursorPrimitive src)
        {
            // Maps the source's hardware cursor type onto a standard Windows Forms cursor; any
            // type without a case, including unknown values, yields Cursors.Default.
            Cursor GetHardwareCursor()
            {
                switch (src.WindowsCursor)
                {
                    case InteractiveCursorPrimitive.HardwareCursorType.Hand:
                        return Cursors.Hand;
                    case InteractiveCursorPrimitive.HardwareCursorType.SizeAll:
                        return Cursors.SizeAll;
                    case InteractiveCursorPrimitive.HardwareCursorType.Wait:
                        return Cursors.WaitCursor;
                    case InteractiveCursorPrimitive.HardwareCursorType.No:
                        return Cursors.No;
                    case InteractiveCursorPrimitive.HardwareCursorType.Arrow:
                        return Cursors.Arrow;
                    default:
                        return Cursors.Default;
                }
            }
            // All state copying happens in the two-argument overload; this overload only chooses
            // the system cursor.
            UpdateCursor(src, GetHardwareCursor());
        }

        /// <summary>
        /// Sets the WireCAD interactive cursor display using custom cursor images.
        /// </summary>
        public void UpdateCursor(DrawingViewCursor src)
        {
            // Picks one of the five cursors loaded by the static constructor; CustomCursorOff
            // falls through to Cursors.Default.
            Cursor GetCustomCursor()
            {
                switch (src.CustomCursor)
                {
                    case CustomCursorImage.FastPanZoomOff:
                        return cursorFastPanZoomOff;
                    case CustomCursorImage.FastPanZoomLow:
                        return cursorFastPanZoomLow;
                    case CustomCursorImage.FastPanZoomMedium:
                        return cursorFastPanZoomMedium;
                    case CustomCursorImage.FastPanZoomHigh:
                        return cursorFastPanZoomHigh;
                    case CustomCursorImage.FastPanZoomUltraHigh:
                        return cursorFastPanZoomUltraHigh;
                    default:
                        return Cursors.Default;
                }
            }
            // Because DrawingViewCursor is the more specific type, a one-argument call with a
            // DrawingViewCursor binds to this overload rather than the hardware-cursor one.
            UpdateCursor((InteractiveCursorPrimitive)src, GetCustomCursor());
        }

        /// <summary>
        /// Sets the WireCAD interactive cursor display
        /// </summary>
        /// <param name="cursor">The cursor definition to use when drawing the cursor on top of layout graphics.</param>
        public void UpdateCursor(InteractiveCursorPrimitive src, Cursor cursor)
        {
            // The hardware cursor is set before anything else; the overlay drawn by Draw appears
            // on top of it.
            this.parentView.Cursor = cursor;
            this.type = src.CursorType;
            this.snapTypeCursor = src.SnapTypeCursor;
            this.DragObject = src.DragObject;
            // Cleared on every update so a previous diagonal-rectangle mode never leaks into a
            // later cursor type.
            this.postiveOnlyRectangle = false;
            // A diagonal rectangle is stored as an ordinary rectangle plus the positive-only flag;
            // Draw then clamps the end point so it never lies left of or above the start.
            if (this.type == InteractiveCursorPrimitive.DrawType.dtDiagonalRectangle)
            {
                this.type = InteractiveCursorPrimitive.DrawType.dtRectangle;
                this.postiveOnlyRectangle = true;
            }
            this.isSnapped = src.Snapped;
            this.ForceSnapping = src.ForceSnapping;
            // Both change flags compare old and new values, so they must be computed before
            // isVisible and HeadsUpInfo are overwritten below; moving them later would make them
            // always false and suppress the redraw.
            bool flag = this.isVisible != src.Visible;
            bool flag2 = this.HeadsUpInfo.IsOn != src.HeadsUpInfo.IsOn;
            // A new list is built from the source's grip points, so later additions or removals on
            // the source's list do not alter this cursor.
            this.gripPoints = new List<GripPoint>(src.GripPoints);
            this.isVisible = src.Visible;
            this.HeadsUpInfo = new HeadsUpDisplayInfo(src.HeadsUpInfo);
            this.wpStart = src.WorldPointStart3D;
            this.wpEnd = src.WorldPointEnd3D;
            this.wpMid = src.WorldPointMid;
            this.wpSnapOrig = src.WorldSnapOrig;
            this.doSnapToGrid = src.SnapToGrid;
            this.pointIndexMember = src.PointIndex;
            this.MoveConstraint = src.MoveConstraint;
            this.ConstraintStartPoint = src.ConstraintStartPoint;
            this.ConstraintEndPoint = src.ConstraintEndPoint;
            this.ConstraintsLength = src.ConstraintsLength;
            this.HaloCount = src.HaloCount;
            this.HaloRadius = src.HaloRadius;
            // The flag is copied and then cleared on the source, so one change triggers one
            // invalidate; calling again with the same source does not repeat it for this reason.
            this.CustomChange = src.CustomChange;
            src.CustomChange = false;

            //custom primitive information
            ClearCustomPrimitiveSections();
            // Custom primitives, their transform flag and the animation list are reset on every
            // update, so a hidden cursor or a source without custom primitives leaves none behind
            // and the timer stopped.
            this.TransformCustomPrimitives = false;
            animatedPrimitives.Clear();
            SetAnimationStatus(false);
            // Custom primitives are only copied for a visible cursor; a hidden update keeps the
            // cleared state from above.
            if (src.HasCustomPrimitives && this.isVisible)
            {
                CopyCustomPrimitiveSections(src.CustomPrimitiveSections);
                this.TransformCustomPrimitives = src.TransformCustomPrimitives;

                // Walks the copied sections to give unmasked primitives the default style and to
                // collect animated groups into animatedPrimitives.
                InitializeCustomPrimitiveSections(this.CustomPrimitiveSections);

                // The timer runs only when at least one AnimatedGroupPrimitive was collected;
                // SetAnimationStatus also restamps the start time.
                SetAnimationStatus((animatedPrimitives.Count > 0));
            }

            //defined anchor points - not all cursors will define anchor points - defines used by rectanges.
            if (src.DefinedAnchorPoints != null)
            {
                // A null on the source keeps the previously stored anchor points instead of
                // clearing them, so stale anchors remain until a source supplies new ones.
                this.DefinedAnchorPoints = src.DefinedAnchorPoints;
            }
            //defined anchor points - not all cursors will define anchor points - defines used by rectanges.
            if (src.CustomStretchLines != null)
            {
                // Same rule as the anchors: a null source value leaves the earlier stretch lines
                // in place.
                this.CustomStretchLines = src.CustomStretchLines;
            }

            //alert the view that the cursor's characteristics have changed and we need to redraw because of it
            if (flag || flag2 || this.CustomChange)
            {
                // Only visibility, heads-up on/off or a flagged custom change force a repaint
                // here; pointer movement repaints through MouseMoveHandler instead.
                this.parentView.Invalidate();
            }
        }

        /// <summary>
        /// Null and empty buffers are skipped; each remaining section is handled recursively by
        /// InitializeCustomPrimitives.
        /// </summary>
        private void InitializeCustomPrimitiveSections(Dictionary<CustomPrimitiveSection, PrimitiveBuffer> customPrimitiveSections)
        {
            foreach (KeyValuePair<CustomPrimitiveSection, PrimitiveBuffer> pair in customPrimitiveSections)
            {
                if (pair.Value != null && pair.Value.Count > 0)
                {
                    InitializeCustomPrimitives(pair.Value);
                }
            }
        }

        /// <summary>
        /// Recurses into groups before registering them, so nested animated groups are added to
        /// animatedPrimitives before the group that contains them, each starting with an
        /// accumulated count of zero.
        /// </summary>
        private void InitializeCustomPrimitives(PrimitiveBuffer buffer)
        {
            foreach (Primitive p in buffer)
            {
                //group primitive
                if (p is GroupPrimitive)
                {
                    InitializeCustomPrimitives(((GroupPrimitive)p).Primitives);

                    if (p is AnimatedGroupPrimitive)
                    {
                        AnimatedGroupPrimitive animatedGroupPrimitive = (AnimatedGroupPrimitive)p;
                        animatedPrimitives.Add(new AnimatedGroupInfo(animatedGroupPrimitive, 0));
                    }
                }
                else
                {
                    // Only leaf primitives whose mask is zero are changed: they get the mask
                    // converted from -1 and this cursor's default colour style. Primitives that
                    // already have a mask keep their own mask and style.
                    if (p.Mask.IsZero)
                    {
                        p.Mask = (Mask)(-1);
                        p.ColorLineStyle = customPrimitiveDefaultColorStyle;
                    }
                }
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Created on first use from the CursorDefault line id with an opaque 1-pixel DrawingInfo,
        /// then shared by all instances until ClearCustomPens disposes it.
        /// </summary>
        private static Pen DefaultPen
        {
            get
            {
                if (DrawingViewCursor.defaultPen == null)
                {
                    DrawingViewCursor.defaultPen = RuntimeDrawingDataManager.GetPen(InteractiveLineID.CursorDefault, DrawingViewCursor.DefaultPenDrawingInfo);
                }
                return DrawingViewCursor.defaultPen;
            }
        }

        /// <summary>
        /// Internal so other classes in the assembly can draw snap markers with the same pen;
        /// lazily built like the other pens.
        /// </summary>
        internal static Pen SnapPen
        {
            get
            {
                if (DrawingViewCursor.snapPen == null)
                {
                    DrawingViewCursor.snapPen = RuntimeDrawingDataManager.GetPen(InteractiveLineID.CursorSnap, DrawingViewCursor.DefaultPenDrawingInfo);
                }
                return DrawingViewCursor.snapPen;
            }
        }
        /// <summary>
        /// Crossing-box outline, used by DrawBox when the drag goes upward on screen and inclusive
        /// boxes are not forced.
        /// </summary>
        private static Pen CrossingBoxPen
        {
            get
            {
                if (DrawingViewCursor.crossingBoxPen == null)
                {
                    DrawingViewCursor.crossingBoxPen = RuntimeDrawingDataManager.GetPen(InteractiveLineID.CursorCrossingBox, DrawingViewCursor.DefaultPenDrawingInfo);
                }
                return DrawingViewCursor.crossingBoxPen;
            }
        }
        /// <summary>
        /// Fill for the crossing box; it comes from the same line id as its pen through GetBrush.
        /// </summary>
        private static Brush CrossingBoxBrush
        {
            get
            {
                if (DrawingViewCursor.crossingBoxBrush == null)
                {
                    DrawingViewCursor.crossingBoxBrush = RuntimeDrawingDataManager.GetBrush(InteractiveLineID.CursorCrossingBox, DrawingViewCursor.DefaultPenDrawingInfo);
                }
                return DrawingViewCursor.crossingBoxBrush;
            }
        }
        private static Pen InclusiveBoxPen
        {
            get
            {
                if (DrawingViewCursor.inclusiveBoxPen == null)
                {
                    DrawingViewCursor.inclusiveBoxPen = RuntimeDrawingDataManager.GetPen(InteractiveLineID.CursorInclusiveBox, DrawingViewCursor.DefaultPenDrawingInfo);
                }
                return DrawingViewCursor.inclusiveBoxPen;
            }
        }
        private static Brush InclusiveBoxBrush
        {
            get
            {
                if (DrawingViewCursor.inclusiveBoxBrush == null)
                {
                    DrawingViewCursor.inclusiveBoxBrush = RuntimeDrawingDataManager.GetBrush(InteractiveLineID.CursorInclusiveBox, DrawingViewCursor.DefaultPenDrawingInfo);
                }
                return DrawingViewCursor.inclusiveBoxBrush;
            }
        }

        /// <summary>
        /// Used for rubber-band lines, the master anchored line and custom stretch lines.
        /// </summary>
        internal static Pen StretchyLinePen
        {
            get
            {
                if (DrawingViewCursor.stretchyLinePen == null)
                {
                    DrawingViewCursor.stretchyLinePen = RuntimeDrawingDataManager.GetPen(InteractiveLineID.CursorStretchy, DrawingViewCursor.DefaultPenDrawingInfo);
                }
                return DrawingViewCursor.stretchyLinePen;
            }
        }

        private static Pen HeadsUpDisplayDimensionPen
        {
            get
            {
                if (DrawingViewCursor.headsUpDisplayDimensionPen == null)
                {
                    // Not taken from RuntimeDrawingDataManager: it copies DefaultPen's colour at
                    // creation time, with width 1 and a dash pattern of 3 on and 3 off. The dash
                    // lengths scale with pen width, so they are 3 pixels.
                    DrawingViewCursor.headsUpDisplayDimensionPen = new Pen(DefaultPen.Color)
                    {
                        DashPattern = new float[] { 3, 3}
                    };
                }
                return DrawingViewCursor.headsUpDisplayDimensionPen;
            }
        }

        /// <summary>
        /// A new DrawingInfo is returned on every access, so each pen request gets its own settings
        /// object.
        /// </summary>
        private static DrawingInfo DefaultPenDrawingInfo
        {
            get
            {
                DrawingInfo di = new DrawingInfo();
                di.DrawFlags = DrawingInfo.DrawModifiers.Opaque;
                di.PixelSize = 1.0f;
                return di;
            }
        }

        /// <summary>
        /// When true, DrawBox always uses the inclusive pen and brush, whatever the drag direction.
        /// </summary>
        internal bool ShowOnlyInclusiveBoxes
        {
            get { return showOnlyInclusiveBoxes; }
            set { showOnlyInclusiveBoxes = value; }
        }

        #endregion

        #region Private Cursor Type Members

        /// <summary>
        /// Runs once before the type is first used and loads five cursors from embedded resource
        /// bytes; if any resource cannot be read as a cursor, the type initializer fails and the
        /// class cannot be used.
        /// </summary>
        static DrawingViewCursor()
        {
            // Each cursor is read from a MemoryStream over a resource byte array.
            cursorFastPanZoomOff = new Cursor(new System.IO.MemoryStream(Daldaren.UI.Properties.Resources.FastPanZoom_Off));
            cursorFastPanZoomLow = new Cursor(new System.IO.MemoryStream(Daldaren.UI.Properties.Resources.FastPanZoom_Low));
            cursorFastPanZoomMedium = new Cursor(new System.IO.MemoryStream(Daldaren.UI.Properties.Resources.FastPanZoom_Medium));
            cursorFastPanZoomHigh = new Cursor(new System.IO.MemoryStream(Daldaren.UI.Properties.Resources.FastPanZoom_High));
            cursorFastPanZoomUltraHigh = new Cursor(new System.IO.MemoryStream(Daldaren.UI.Properties.Resources.FastPanZoom_UltraHigh));
        }

        // The view this object belongs to
        private DrawingView parentView;

        // forces the rectangle to be postive only
        private bool postiveOnlyRectangle;

        // The default graphics brushes
        private static Brush brushDefault = Brushes.Gray;
        /// <summary>
        /// White background for every heads-up popup; brushDefault paints the small dots at
        /// dimension-line corners.
        /// </summary>
        private static Brush brushPopupBackground = Brushes.White;
        private CustomCursorImage customCursor;

        /// <summary>
        /// The order of these values is only used by the switch in UpdateCursor(DrawingViewCursor);
        /// CustomCursorOff has no image and yields the default cursor.
        /// </summary>
        public enum CustomCursorImage
        {
            CustomCursorOff,
            FastPanZoomOff,
            FastPanZoomLow,
            FastPanZoomMedium,
            FastPanZoomHigh,
            FastPanZoomUltraHigh
        }

        // The default windows cursors
        private static Cursor cursorFastPanZoomOff;
        private static Cursor cursorFastPanZoomLow;
        private static Cursor cursorFastPanZoomMedium;
        private static Cursor cursorFastPanZoomHigh;
        private static Cursor cursorFastPanZoomUltraHigh;

        // The default pens
        private static Pen defaultPen;
        private static Pen snapPen;
        private static Pen crossingBoxPen;
        private static Brush crossingBoxBrush;
        private static Pen inclusiveBoxPen;
        private static Brush inclusiveBoxBrush;
        private static Pen stretchyLinePen;
        private static Pen headsUpDisplayDimensionPen;

        //if set to true, force only inclusive boxes even in cases where a crossing box should be displayed
        //this flag is reset to false after a cursor draw changes.
        private bool showOnlyInclusiveBoxes;

        //animation support
        private class AnimatedGroupInfo
        {
            /// <summary>
            /// The group being animated; its Interval is compared against UpdateCount in the timer
            /// tick.
            /// </summary>
            public AnimatedGroupPrimitive Primitive;
            /// <summary>
            /// Milliseconds accumulated since this group was last updated; reset to zero after each
            /// Update call.
            /// </summary>
            public int UpdateCount;

            public AnimatedGroupInfo(AnimatedGroupPrimitive groupPrimitive, int initialCount)
            {
                Primitive = groupPrimitive;
                UpdateCount = initialCount;
            }
        }
        /// <summary>
        /// Filled by InitializeCustomPrimitives and cleared on every UpdateCursor; the timer walks
        /// it in order.
        /// </summary>
        private List<AnimatedGroupInfo> animatedPrimitives;
        /// <summary>
        /// Drives AnimationTimer_Tick every 100 ms while enabled.
        /// </summary>
        private Timer animationTimer;
        /// <summary>
        /// Environment.TickCount at the previous tick or at enabling; zero is treated as not yet
        /// started.
        /// </summary>
        private int lastAnimationUpdate;
        /// <summary>
        /// True when Shift alone was held at the last pointer movement; it enables Midpoint
        /// constraining and disables grid snap in Draw.
        /// </summary>
        private bool shiftState;
        /// <summary>
        /// Last pointer location in display coordinates. Draw uses it as the cursor position, and
        /// the heads-up routines use it to choose which side of a line the dimension goes on.
        /// </summary>
        private Point prevMousePt;

        /// <summary>
        /// Evaluated when the instance is constructed, so it reads DefaultPen (creating it if
        /// needed) and keeps that colour for unmasked custom primitives even after ClearCustomPens.
        /// </summary>
        private ColorLineStyleInfo customPrimitiveDefaultColorStyle = new ColorLineStyleInfo(Color.Transparent, DefaultPen.Color, 1.0f, 1.0f, null);

        #endregion

        /// <summary>
        /// Draws the cursor to the back buffer of the display
        /// </summary>
        /// <param name="grfx"></param>
        /// <param name="position"></param>
        public void Draw(Graphics grfx, Point position)
        {
            // A hidden cursor draws nothing, including snap markers and heads-up popups.
            if (!base.Visible)
            {
                return;
            }

            // The drawn position is the last location recorded by MouseMoveHandler, not the
            // argument, so the overlay matches the latest pointer movement.
            position = prevMousePt;

            // Convert the cursor world points to display points
            if (base.MoveConstraint != ConstraintType.Midpoint || !shiftState)
            {
                // Grid snap is skipped only in Midpoint mode with Shift held; in that mode
                // ConstrainEndPoint projects onto the constraint line and applies grid snap itself
                // afterwards.
                position = AdjustForGridSnapDP(position);
            }

            // The start point always comes from the stored world start, so it tracks pans and
            // zooms.
            Point startPoint = this.parentView.WPtoDP(base.WorldPointStart);
            // When object-snapped, the end and the snap marker sit on the stored world snap
            // points; otherwise both follow the grid-adjusted pointer.
            Point endPoint = base.Snapped ? this.parentView.WPtoDP(base.WorldPointEnd) : position;
            Point snapPoint = base.Snapped ? this.parentView.WPtoDP(base.WorldSnapOrig) : position;
            Point midPoint = this.parentView.WPtoDP(base.WorldPointMid);

            // Convert the world point to a window point
            if (this.postiveOnlyRectangle)
            {
                // Clamps each coordinate of the end to be at least the start's. For example, start
                // (100,50) and pointer (80,120) give end (100,120), a zero-width box.
                int x = Math.Max(endPoint.X, startPoint.X);
                int y = Math.Max(endPoint.Y, startPoint.Y);
                endPoint = new Point(x, y);
            }
            // Fixed-angle arcs always follow the grid-adjusted pointer, even when an object snap
            // is active.
            if (base.CursorType == InteractiveCursorPrimitive.DrawType.dtAnchoredFixedAngle)
            {
                endPoint = position;
            }
            int radius = 0;
            if (base.CursorType == InteractiveCursorPrimitive.DrawType.dtHalo && haloCount != 0)
            {
                // Converts a world point offset by haloRadius in both axes and takes the X pixel
                // difference. At 4 pixels per world unit, a halo radius of 5 gives a radius of 20
                // pixels; with haloCount 0 the radius stays 0.
                Point haloRadiusPoint = this.parentView.WPtoDP(new PointF(base.WorldPointStart.X + this.haloRadius, base.WorldPointStart.Y + this.haloRadius));
                radius = Math.Abs(haloRadiusPoint.X - startPoint.X);
            }
            // Convert defined anchor points to display
            Point[] anchorPts;
            // Anchor points are converted on every draw so they follow pan and zoom.
            if (base.DefinedAnchorPoints != null)
            {
                anchorPts = new Point[base.DefinedAnchorPoints.Length];
                for (int i = 0; i < base.DefinedAnchorPoints.Length; i++)
                {
                    anchorPts[i] = this.parentView.WPtoDP(base.DefinedAnchorPoints[i]);
                }
            }
            else
            {
                // An empty array rather than null lets the helpers index and count without a null
                // check.
                anchorPts = new Point[0];
            }
            // Draw the appropriate cursor for the type
            if (!InternalDrawConstraintLength(grfx, position, startPoint, endPoint))
            {
                // A length-constrained line takes priority: when it is drawn, InternalDraw is
                // skipped, so neither the shape, the custom primitives nor the heads-up line list
                // are drawn in that frame.
                InternalDraw(grfx, base.CursorType, startPoint, endPoint, anchorPts, radius, midPoint);
            }

            // Draw the snap cursor if appropriate
            if (isSnapped && ShowSnapCursorForDrawType(base.CursorType))
            {
                // The snap marker is drawn last so it stays on top, and only for the draw types
                // accepted by ShowSnapCursorForDrawType.
                this.InternalDrawSnapType(grfx, base.SnapTypeCursor, startPoint, snapPoint);
            }
        }

        /// <summary>
        /// Works on its own copy of the end point, since Point is a struct, so Draw's end point is
        /// unchanged when the length constraint declines and InternalDraw runs instead.
        /// </summary>
        private bool InternalDrawConstraintLength(Graphics grfx, Point position, Point start, Point end)
        {
            FPoint startPoint = (FPoint)base.WorldPointStart;

            // The end is projected onto the move constraint first, so the length check sees the
            // same point a constrained line would use.
            ConstrainEndPoint(ref end);

            FPoint endPoint = (FPoint)parentView.DPtoWP(end);
            // GetConstraintLength may move endPoint through the ref parameter; the line and its
            // heads-up display then use that adjusted world point.
            if (base.GetConstraintLength(startPoint, ref endPoint))
            {
                DrawLine(grfx, start, parentView.WPtoDP((PointF)endPoint));
                DrawHeadsUpDisplay_Line(grfx, startPoint, endPoint);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Restamping the time when enabling or disabling keeps the first tick from counting time
        /// that passed before animation started.
        /// </summary>
        private void SetAnimationStatus(bool enable)
        {
            //if time has passed (because of initialization perhaps) then reset
            lastAnimationUpdate = Environment.TickCount;
            // Disabling here is how UpdateCursor stops animation whenever no animated groups
            // remain.
            animationTimer.Enabled = enable;
        }

        private void AnimationTimer_Tick(object sender, EventArgs args)
        {
            // The timer stops itself once the cursor is hidden or disposed, so ticks do not keep
            // running in the background.
            if (!isVisible || parentView == null)
            {
                animationTimer.Enabled = false;
                return;
            }

            // A zero stamp means SetAnimationStatus has not run, so the tick does nothing.
            if (lastAnimationUpdate == 0)
            {
                return;
            }

            bool needsRefresh = false;
            int ticks = Environment.TickCount;
            // Every group receives the same elapsed milliseconds since the previous tick.
            int add = ticks - lastAnimationUpdate;
            for (int i = 0; i < animatedPrimitives.Count; i++)
            {
                AnimatedGroupInfo info = animatedPrimitives[i];
                // For a group with Interval 250 and ticks 100 ms apart, the count goes 100, 200,
                // then 300, which reaches the interval and triggers an update.
                int test = info.UpdateCount + add;
                if (test >= info.Primitive.Interval)
                {
                    //update the primtiive
                    float elapsed = test / 1000f;
                    // Update receives the accumulated time in seconds, 0.3 in that example, so the
                    // overshoot past the interval is passed to that update.
                    info.Primitive.Update(elapsed);
                    // After an update the count restarts at zero, so time beyond the interval is
                    // not carried into the next cycle.
                    test = 0;
                    needsRefresh = true;
                }
                info.UpdateCount = test;
            }
            // Stored after the loop so all groups measure from the same tick.
            lastAnimationUpdate = ticks;

            if (needsRefresh)
            {
                // Refresh repaints synchronously, and only when at least one group advanced.
                parentView.Refresh();
            }
        }

        /// <summary>
        /// Repaints only when the pointer actually moved while visible; a hidden cursor still
        /// records the location so the next Draw starts from the current point.
        /// </summary>
        private void MouseMoveHandler(object sender, MouseEventArgs e)
        {
            if (base.Visible)
            {
                // Repeated events at the same location do not cause a repaint.
                bool moved = e.Location != prevMousePt;
                prevMousePt = e.Location;
                if (moved)
                {
                    // Shift must be the only modifier: Shift+Ctrl yields false and so does not
                    // enable Midpoint constraining.
                    shiftState = (Control.ModifierKeys == Keys.Shift);
                    parentView.Refresh();
                }
            }
            else
            {
                prevMousePt = e.Location;
            }
        }


        /// <summary>
        /// Performs magnetic grid snap at a display point to the nearest grid intersection.
        /// </summary>
        public Point AdjustForGridSnapDP(Point originalPoint)
        {
            // The snap flags are read from the view's InteractiveCursor, not from this instance. A
            // zero grid size, an active object snap or grid snap switched off returns the point
            // unchanged.
            float gridSnapSize = parentView.ViewRouter.GridSnapSize;
            if (gridSnapSize != 0 && !parentView.InteractiveCursor.Snapped && parentView.InteractiveCursor.SnapToGrid)
            {
                PointF wPoint = this.parentView.DPtoWP(originalPoint);
                // Rounds to the nearest multiple of the grid size with banker's rounding. With
                // grid 10, x = 23 gives 20, 27 gives 30, and 25 gives 20 because 2.5 rounds to 2.
                float x = (float)Math.Round(wPoint.X / gridSnapSize, 0) * gridSnapSize;
                float y = (float)Math.Round(wPoint.Y / gridSnapSize, 0) * gridSnapSize;
                wPoint = this.parentView.WPtoDP(new PointF(x, y));
                // The display coordinates are truncated to int, so a snapped point can sit up to
                // one pixel short of the exact grid line.
                return new Point((int)wPoint.X, (int)wPoint.Y);
            }
            return originalPoint;
        }
        /// <summary>
        /// Performs magnetic grid snap at a world point to the nearest grid intersection.
        /// </summary>
        public PointF AdjustForGridSnapWP(PointF originalPoint)
        {
            // Same snap rule and conditions as the display version, without the conversion to and
            // from display coordinates.
            float gridSnapSize = parentView.ViewRouter.GridSnapSize;
            if (gridSnapSize != 0 && !parentView.InteractiveCursor.Snapped && parentView.InteractiveCursor.SnapToGrid)
            {
                float x = (float)Math.Round(originalPoint.X / gridSnapSize, 0) * gridSnapSize;
                float y = (float)Math.Round(originalPoint.Y / gridSnapSize, 0) * gridSnapSize;
                return new PointF(x, y);
            }
            return originalPoint;
        }

        /// <summary>
        /// Every draw type without a case here returns false, so dtAnchoredRectangle and
        /// dtDiagonalRectangle, for example, never show a snap marker.
        /// </summary>
        private bool ShowSnapCursorForDrawType(DrawType drawType)
        {
            switch (drawType)
            {
                case DrawType.None:
                case DrawType.dtHalo:
                case DrawType.Line:
                case DrawType.dtAnchoredLine:
                case DrawType.dtopAnchoredLines:
                case DrawType.dtRectangle:
                case DrawType.dtCustomStretchLines:
                case DrawType.dtEllipse:
                case DrawType.Circle:
                case DrawType.OrthogonalLine:
                case DrawType.dtStretchLinesFromAnchoredPoint:
                case DrawType.dtAnchoredFixedAngle:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Fills in the arc for the fixed-angle cursor: a display centre, a pixel radius, and start
        /// and sweep angles in degrees, which DrawArc lays out as a bounding square. It returns
        /// false when no arc can be formed, and InternalDraw then draws nothing for this type.
        /// </summary>
        private bool CalcuateArcPoints(Point endPoint, ref Point StartPoint, ref float startAngle, ref float sweepAngle, ref float arcRadius)
        {
            // Convert reference points to doubles to prevent wraparound errors on last point calculation
            FPoint wpStart = (FPoint)base.WorldPointStart;
            FPoint wpMid = (FPoint)base.WorldPointMid;
            FPoint wpEnd = (FPoint)base.WorldPointEnd;
            FPoint constraintStartPoint = (FPoint)base.ConstraintStartPoint;
            FPoint worldEndPoint = (FPoint)this.parentView.DPtoWP(endPoint);

            // Try and load the circle equation for the three points.  If the three points are not collinear
            // this should succeed.  Use that circle to draw a nice smooth arc of of the points.  If the
            // three points are collinear it means they are two hypotenuses of the same triangle, with the bottom
            // or side lengths missing.  In this case attempt to solve for the arc using line segments instead.
            // It's important for wall panels to ensure that the diagonal dimensions are exactly equal to the
            // diagonal dimension of the wall, or else it will not fit.
            CircleEq circleEquation = null;
            // In Axis mode the circle passes through the world start, the world end and the
            // pointer; otherwise the stored mid point replaces the world end.
            if (MoveConstraint == ConstraintType.Axis)
            {
                circleEquation = CircleEq.FromThreePoints(wpStart, wpEnd, worldEndPoint);
            }
            else
            {
                circleEquation = CircleEq.FromThreePoints(wpStart, wpMid, worldEndPoint);
            }
            // A null circle means the three points did not define one, and control goes to the
            // line-segment fallback below.
            if (circleEquation != null)
            {
                ArcSeg arc = null;

                if (MoveConstraint == ConstraintType.Axis)
                {
                    // The Axis arc uses the pointer as one of its three points.
                    arc = new ArcSeg(wpStart, worldEndPoint, wpEnd);
                }
                else if (MoveConstraint == ConstraintType.Midpoint)
                {
                    // In Midpoint mode the radius is the pixel distance from the constraint start
                    // to the mid point, so it stays fixed while the pointer moves.
                    Point constraintStartPointDP = this.parentView.WPtoDP((PointF)new FPoint(constraintStartPoint.X, constraintStartPoint.Y));
                    Point wpMidDP = this.parentView.WPtoDP((PointF)new FPoint(wpMid.X, wpMid.Y));                    
                    arc = new ArcSeg(wpStart, wpMid, wpEnd);
                    // The centre output here is the pointer itself, converted to world and back,
                    // not the arc's centre; the method returns before the shared code below.
                    StartPoint = this.parentView.WPtoDP((PointF)new FPoint(worldEndPoint.X, worldEndPoint.Y));
                    arcRadius = (float)Math.Sqrt((constraintStartPointDP.X - wpMidDP.X) * (constraintStartPointDP.X - wpMidDP.X) + (constraintStartPointDP.Y - wpMidDP.Y) * (constraintStartPointDP.Y - wpMidDP.Y));
                    startAngle = (float)-arc.StartAngle * 180.0f / (float)Math.PI;
                    sweepAngle = (float)-(arc.SweepAngle * 180.0f / (float)Math.PI);
                    return true;
                }
                else
                {
                    // In the remaining modes the arc passes through start and mid and ends at the
                    // pointer.
                    arc = new ArcSeg(wpStart, wpMid, worldEndPoint);
                }

                // The centre is the arc's world centre in display space, and the radius is the
                // pixel distance from it to the pointer.
                StartPoint = this.parentView.WPtoDP((PointF)new FPoint(arc.XCenter, arc.YCenter));
                // Calculate the radius based on how this function is being called
                arcRadius = (float)Math.Sqrt((StartPoint.X - endPoint.X) * (StartPoint.X - endPoint.X) + (StartPoint.Y - endPoint.Y) * (StartPoint.Y - endPoint.Y));

                // Calculate the starting angle based on how this function is being called
                startAngle = (float)-arc.StartAngle * 180.0f / (float)Math.PI;

                // Calculate the sweep angle based on how this function is being called
                sweepAngle = (float)-(arc.SweepAngle * 180.0f / (float)Math.PI);

                // The angles from ArcSeg are negated and converted from radians to degrees for
                // drawing.
                return true;
            }
            else if (MoveConstraint != ConstraintType.Axis)
            {
                // The fallback runs only outside Axis mode; an Axis cursor with no circle gets
                // false and no arc.
                LineSeg ls1 = new LineSeg(constraintStartPoint, wpStart);
                LineSeg ls2 = new LineSeg(constraintStartPoint, wpEnd);

                FPoint arcStart = null;
                FPoint arcMid = null;
                FPoint arcEnd = null;
                bool bMidIsBetter = false;

                // Find the best points to use to draw an approximation of an arc
                if (ls1.FindArcIntersectionPoints(worldEndPoint, ls2, ref arcStart, ref arcMid, ref arcEnd, ref bMidIsBetter))
                {
                    // Both helper segments start at the computed arc start, so their angles to the
                    // horizontal give the start and end directions of the approximation.
                    LineSeg ls4 = new LineSeg(arcStart, arcMid);
                    ls2 = new LineSeg(arcStart, arcEnd);

                    StartPoint = this.parentView.WPtoDP((PointF)constraintStartPoint);

                    // Calculate the starting angle based on how this function is being called
                    float angleOfStart = ls4.FindAngleToHorizontal();
                    float angleOfSweep = ls2.FindAngleToHorizontal();

                    // The sweep is the difference of the two angles in degrees, wrapped to be
                    // non-negative. For example, end direction 90 and start direction 30 give
                    // start 90 and sweep 60. The radius computed below is truncated to whole
                    // pixels.
                    startAngle = angleOfSweep * 180.0f / (float)Math.PI;
                    sweepAngle = startAngle - angleOfStart * 180.0f / (float)Math.PI;
                    if (sweepAngle < 0)
                    {
                        // After wrapping, the start angle is mirrored to 360 minus itself, so the
                        // example's start of 90 becomes 270.
                        sweepAngle = 360 + sweepAngle;
                    }

                    // Calculate the starting angle based on how this function is being called
                    startAngle = 360.0f - startAngle;

                    // Calculate the radius based on how this function is being called
                    arcRadius = (int)Math.Sqrt((StartPoint.X - endPoint.X) * (StartPoint.X - endPoint.X) + (StartPoint.Y - endPoint.Y) * (StartPoint.Y - endPoint.Y));
                    return true;
                }
            }

            // Reached when the circle failed in Axis mode or FindArcIntersectionPoints found no
            // points.
            return false;
        }

        /// <summary>
        /// Changes the point only for Axis, AxialSnap, SnappedAxis, or Midpoint with Shift held; in
        /// every other mode the point stays as given. Callers receive the result through the ref
        /// parameter.
        /// </summary>
        private void ConstrainEndPoint(ref Point endPoint)
        {
            if (base.MoveConstraint == ConstraintType.Axis
                || base.MoveConstraint == ConstraintType.AxialSnap
                || base.MoveConstraint == ConstraintType.SnappedAxis
                || (base.MoveConstraint == ConstraintType.Midpoint && shiftState))
            {
                // The constraint line is built in display space, so the projection happens in
                // pixels at the current zoom.
                Point constraintStartPointDP = this.parentView.WPtoDP(base.ConstraintStartPoint);
                Point constraintEndPointDP = this.parentView.WPtoDP(base.ConstraintEndPoint);
                LineSeg ls = new LineSeg(
                    new FPoint((float)constraintStartPointDP.X, (float)constraintStartPointDP.Y),
                    new FPoint((float)constraintEndPointDP.X, (float)constraintEndPointDP.Y));
                // The flag passed is true only for AxialSnap and SnappedAxis; ConstrainPoint
                // decides what it does with it.
                FPoint constrainedEndPoint = ls.ConstrainPoint(
                    new FPoint((float)endPoint.X, (float)endPoint.Y),
                    base.MoveConstraint == ConstraintType.AxialSnap || base.MoveConstraint == ConstraintType.SnappedAxis);
                // Coordinates are truncated and then grid-snapped, so a constrained point can
                // still jump to a grid intersection off the constraint line.
                endPoint.X = (int)constrainedEndPoint.X;
                endPoint.Y = (int)constrainedEndPoint.Y;
                endPoint = AdjustForGridSnapDP(endPoint);
            }
        }

        /// <summary>
        /// Draws custom primitives first, then the shape for the draw type, then any extra heads-up
        /// lines. firstAxisPoint is the display position of the world mid point passed by Draw.
        /// </summary>
        private void InternalDraw(Graphics grfx, InteractiveCursorPrimitive.DrawType ct, Point startPoint, 
            Point endPoint, Point[] anchorPts, int radius, Point firstAxisPoint)
        {
            // Custom primitives go down first, so the standard shapes drawn after them appear on
            // top.
            this.DrawCustom(grfx, startPoint, endPoint); // Draw the custom primitives on top of thong else.

            switch (ct)
            {
                // A halo always shows a cross at the end point; the extra outline depends on
                // haloCount.
                case InteractiveCursorPrimitive.DrawType.dtHalo:
                    DrawCross(grfx, endPoint);
                    // More than 2 draws a regular polygon with haloCount sides, exactly 2 the
                    // anchored rectangle, a negative count a circle, and 1 only the cross.
                    if (haloCount > 2)
                    {
                        DrawPolygon(grfx, endPoint, radius);
                    }
                    else if (haloCount > 1)
                    {
                        DrawRectangle(grfx, anchorPts, startPoint, endPoint);
                    }
                    else if (haloCount < 0)
                    {
                        DrawCircle(grfx, endPoint, radius);
                    }
                    break;
                // A plain line is constrained first, so both the drawn segment and its dimension
                // use the projected end.
                case InteractiveCursorPrimitive.DrawType.Line:
                    ConstrainEndPoint(ref endPoint);
                    DrawLine(grfx, startPoint, endPoint);
                    DrawHeadsUpDisplay_Line(grfx, startPoint, endPoint);
                    break;
                // No move constraint is applied to orthogonal lines.
                case InteractiveCursorPrimitive.DrawType.OrthogonalLine:
                    DrawOrthogonalLine(grfx, startPoint, endPoint);
                    break;
                // Every anchor line uses the default pen and none gets a heads-up display, because
                // drawFirstAsMaster is false.
                case InteractiveCursorPrimitive.DrawType.dtAnchoredLine:
                    ConstrainEndPoint(ref endPoint);
                    DrawAnchoredLines(grfx, anchorPts, endPoint, false);
                    break;
                // The first anchor is the master line drawn with the stretchy pen and dimensioned;
                // this type is not constrained.
                case InteractiveCursorPrimitive.DrawType.dtopAnchoredLines:
                    DrawAnchoredLines(grfx, anchorPts, endPoint, true);
                    break;
                // Diagonal rectangles set through UpdateCursor arrive as dtRectangle with the
                // positive-only clamp already applied in Draw.
                case InteractiveCursorPrimitive.DrawType.dtDiagonalRectangle:
                case InteractiveCursorPrimitive.DrawType.dtRectangle:
                    ConstrainEndPoint(ref endPoint);
                    DrawBox(grfx, startPoint, endPoint);
                    break;
                // Stretch lines apply the constraint inside their own helper, to both start and
                // end.
                case InteractiveCursorPrimitive.DrawType.dtCustomStretchLines:
                    DrawCustomStretchLines(grfx, startPoint, endPoint);
                    break;
                // Draws nothing when CalcuateArcPoints returns false.
                case DrawType.dtAnchoredFixedAngle:
                    float startAngle = 0;
                    float sweepAngle = 0;
                    Point StartPoint = new Point(0, 0);
                    float arcRadius = 0;
                    if (CalcuateArcPoints(endPoint, ref StartPoint, ref startAngle, ref sweepAngle, ref arcRadius))
                    {
                        // Computed for every move constraint, though only the non-Axis,
                        // non-Midpoint branch draws from it.
                        Point midPointDP = this.parentView.WPtoDP(WorldPointMid);
                        DrawArc(grfx, StartPoint, arcRadius, startAngle, sweepAngle);
                        // Axis draws a radius line from the arc centre to the pointer; Midpoint
                        // draws only the arc; every other mode draws from the world mid point to
                        // the pointer.
                        if (MoveConstraint == ConstraintType.Axis)
                        {
                            DrawLine(grfx, StartPoint, endPoint);
                            DrawHeadsUpDisplay_Line(grfx, (FPoint)this.parentView.DPtoWP(StartPoint), (FPoint)this.parentView.DPtoWP(endPoint));
                        }
                        else if (MoveConstraint != ConstraintType.Midpoint)
                        {
                            DrawLine(grfx, midPointDP, endPoint);
                            DrawHeadsUpDisplay_Line(grfx, (FPoint)WorldPointMid, (FPoint)this.parentView.DPtoWP(endPoint));
                        }
                    }
                    break;
                // The radius is the pixel distance from the start to the constrained end.
                case DrawType.Circle:
                    ConstrainEndPoint(ref endPoint);
                    DrawCircle(grfx, startPoint, endPoint);
                    break;
                // Ellipses are constrained first, and then the shape is chosen by whether a
                // separate first axis point exists.
                case InteractiveCursorPrimitive.DrawType.dtEllipse:
                    ConstrainEndPoint(ref endPoint);
                    if ((startPoint.X != firstAxisPoint.X) || (startPoint.Y != firstAxisPoint.Y))
                    {
                        // A mid point that differs from the start in display space gives a rotated
                        // ellipse; otherwise an axis-aligned ellipse is drawn.
                        DrawEllipse(grfx, startPoint, firstAxisPoint, endPoint);
                    }
                    else
                    {
                        DrawEllipse(grfx, startPoint, endPoint);
                    }
                    break;
                // Needs exactly nine anchor points and a PointIndex from 0 to 8, or DrawRectangle
                // draws nothing.
                case DrawType.dtAnchoredRectangle:
                    ConstrainEndPoint(ref endPoint);
                    DrawRectangle(grfx, anchorPts, startPoint, endPoint);
                    break;
                // Draws nothing unless there are anchor points and exactly two custom stretch
                // lines per anchor.
                case DrawType.dtStretchLinesFromAnchoredPoint:
                    // Shrink the bounds of the object if necessary
                    DrawStretchLinesFromAnchoredPoint(grfx, anchorPts, endPoint);
                    break;
            }

            if (HeadsUpInfo != null && HeadsUpInfo.HeadsUpDisplayLines != null)
            {
                // Angular mode pairs each line with the one before it: lines L0, L1 and L2 give
                // two angle displays, (L0, L1) and (L1, L2). Each display uses the previous line's
                // end, its start as the vertex, and the current line's end.
                if (HeadsUpInfo.HeadsUpDisplayType == HeadsUpDisplayInfo.Type.Angular)
                {
                    LineSeg prevLine = HeadsUpInfo.HeadsUpDisplayLines[0];
                    for (int i = 1; i < HeadsUpInfo.HeadsUpDisplayLines.Length; i++)
                    {
                        LineSeg curLine = HeadsUpInfo.HeadsUpDisplayLines[i];
                        DrawHeadsUpDisplay_Angle(grfx, prevLine.EndPoint, prevLine.StartPoint, curLine.EndPoint);
                        prevLine = curLine;
                    }
                }
                else
                {
                    // Any other display type gives each supplied line its own distance dimension,
                    // with the side chosen from the pointer.
                    foreach (LineSeg l in HeadsUpInfo.HeadsUpDisplayLines)
                    {
                        DrawHeadsUpDisplay_Line(grfx, l.StartPoint, l.EndPoint);
                    }
                }
            }
        }

        /// <summary>
        /// Snap types without a case draw no marker. The marker is centred on the point passed as
        /// endPoint, which Draw sets to the snap point.
        /// </summary>
        private void InternalDrawSnapType(Graphics grfx, Primitive.SnapType st, Point startPoint, Point endPoint)
        {
            switch (st)
            {
                case Primitive.SnapType.EndPointSnap:
                    DrawEndPointSnap(grfx, endPoint);
                    break;
                case Primitive.SnapType.IntersectionPointSnap:
                    DrawIntersectionPointSnap(grfx, endPoint);
                    break;
                case Primitive.SnapType.PerpendicularSnap:
                    DrawPerpPointSnap(grfx, endPoint);
                    break;
                case Primitive.SnapType.MidpointSnap:
                    DrawMidPointSnap(grfx, endPoint);
                    break;
                case Primitive.SnapType.Center:
                    DrawCenterPointSnap(grfx, endPoint);
                    break;
            }
        }


        #region Helper Methods to Draw Each Type of Cursor

        /// <summary>
        /// A 20×20 square centred on the point marks an end-point snap.
        /// </summary>
        private void DrawEndPointSnap(Graphics grfx, Point startPoint)
        {
            grfx.DrawRectangle(SnapPen, startPoint.X - 10, startPoint.Y - 10, 20, 20);
        }
        /// <summary>
        /// Two 20-pixel strokes meet at (x-5, y+5) to form an L, and two 5-pixel strokes from the
        /// point close a small square in its corner, giving a right-angle symbol.
        /// </summary>
        private void DrawPerpPointSnap(Graphics grfx, Point startPoint)
        {
            //Right angle cursor
            Point A = new Point(startPoint.X, startPoint.Y);
            Point Al = new Point(startPoint.X - 5, startPoint.Y - 15);
            Point Ad = new Point(startPoint.X - 5, startPoint.Y + 5);
            Point Bl = new Point(startPoint.X - 15, startPoint.Y + 5);
            Point Bd = new Point(startPoint.X + 5, startPoint.Y + 5);
            Point Cd = new Point(startPoint.X - 5, startPoint.Y);
            Point Dd = new Point(startPoint.X, startPoint.Y + 5);

            grfx.DrawLine(SnapPen, Al, Ad);
            grfx.DrawLine(SnapPen, Bl, Bd);
            grfx.DrawLine(SnapPen, A, Cd);
            grfx.DrawLine(SnapPen, A, Dd);
        }
        /// <summary>
        /// A triangle with its apex 10 pixels above the point and a 20-pixel base 10 pixels below.
        /// </summary>
        private void DrawMidPointSnap(Graphics grfx, Point startPoint)
        {
            //Triangle Cursor
            Point t1 = new Point(startPoint.X, startPoint.Y - 10);
            Point t2 = new Point(startPoint.X + 10, startPoint.Y + 10);
            Point t3 = new Point(startPoint.X - 10, startPoint.Y + 10);

            grfx.DrawLine(SnapPen, t1, t2);
            grfx.DrawLine(SnapPen, t2, t3);
            grfx.DrawLine(SnapPen, t3, t1);
        }
        /// <summary>
        /// A 20-pixel circle centred on the point marks a centre snap.
        /// </summary>
        private void DrawCenterPointSnap(Graphics grfx, Point startPoint)
        {
            grfx.DrawEllipse(SnapPen, startPoint.X - 10, startPoint.Y - 10, 20, 20);
        }

        /// <summary>
        /// A diagonal X spanning 20×20 pixels marks an intersection snap.
        /// </summary>
        private void DrawIntersectionPointSnap(Graphics grfx, Point startPoint)
        {
            Point t1 = new Point(startPoint.X + 10, startPoint.Y - 10);
            Point t2 = new Point(startPoint.X - 10, startPoint.Y - 10);
            Point t3 = new Point(startPoint.X - 10, startPoint.Y + 10);
            Point t4 = new Point(startPoint.X + 10, startPoint.Y + 10);
            grfx.DrawLine(SnapPen, t1, t3);
            grfx.DrawLine(SnapPen, t2, t4);
        }

        /// <summary>
        /// A 20-pixel plus sign in the default pen, used as the halo centre.
        /// </summary>
        private void DrawCross(Graphics grfx, Point startPoint)
        {
            Point h1 = new Point(startPoint.X - 10, startPoint.Y);
            Point h2 = new Point(startPoint.X + 10, startPoint.Y);
            Point v1 = new Point(startPoint.X, startPoint.Y - 10);
            Point v2 = new Point(startPoint.X, startPoint.Y + 10);

            grfx.DrawLine(DefaultPen, h1, h2);
            grfx.DrawLine(DefaultPen, v1, v2);
        }
        /// <summary>
        /// Every rubber-band line shares the stretchy pen, so its colour and style come from the
        /// CursorStretchy setting.
        /// </summary>
        private void DrawLine(Graphics grfx, Point startPoint, Point endPoint)
        {
            grfx.DrawLine(StretchyLinePen, startPoint, endPoint);
        }
        /// <summary>
        /// Draws only the first leg of an L-shaped route, from the start to the corner.
        /// </summary>
        private void DrawOrthogonalLine(Graphics grfx, Point startPoint, Point endPoint)
        {
            Point corner;
            // The leg follows the axis with the larger change. For example, start (0,0) and end
            // (30,100) give corner (0,100), a vertical leg; end (100,30) gives corner (100,0).
            if (Math.Abs(startPoint.X - endPoint.X) < Math.Abs(startPoint.Y - endPoint.Y))
            {
                corner = new Point(startPoint.X, endPoint.Y);
            }
            else
            {
                corner = new Point(endPoint.X, startPoint.Y);
            }

            // The second leg, from corner to end, is not drawn.
            grfx.DrawLine(StretchyLinePen, startPoint, corner);
        }
        /// <summary>
        /// A null array draws nothing; an empty one simply loops zero times.
        /// </summary>
        private void DrawAnchoredLines(Graphics grfx, Point[] anchorPts, Point endPoint, bool drawFirstAsMaster)
        {
            if (anchorPts == null)
            {
                return;
            }

            // Every anchor connects to the same end point.
            for (int i = 0; i < anchorPts.Length; i++)
            {
                bool drawAsMaster = (drawFirstAsMaster && (i == 0));
                Pen pen = drawAsMaster ? StretchyLinePen: DefaultPen;
                grfx.DrawLine(pen, anchorPts[i], endPoint);
                if (drawAsMaster)
                {
                    DrawHeadsUpDisplay_Line(grfx, anchorPts[i], endPoint);
                }
            }
        }

        /// <summary>
        /// Pairs each anchor with two consecutive custom stretch lines: the even one is slid so it
        /// stays parallel-tracked to the pointer, and the odd one connects to the pointer.
        /// </summary>
        private void DrawStretchLinesFromAnchoredPoint(Graphics grfx, Point[] anchorPts, Point endPoint)
        {
            // Ensure we have a matching number of anchor points to stretch lines
            if (anchorPts == null || anchorPts.Length == 0)
            {
                return;
            }

            // Anything other than exactly two lines per anchor draws nothing. For example, 3
            // anchors need 6 lines.
            if (CustomStretchLines.Length != anchorPts.Length * 2)
            {
                return;
            }

            // The pointer is needed in world units to build the parallel tracking line.
            PointF WpEnd = this.parentView.DPtoWP(endPoint);
            for (int i = 0; i < anchorPts.Length; i++)
            {
                Point anchorPt = anchorPts[i];
                int lineIdx = i * 2;
                FPoint startPoint = CustomStretchLines[lineIdx].StartPoint;
                for (int j = lineIdx; j < CustomStretchLines.Length && j < lineIdx + 2; j++)
                {
                    Point trackingEnd;
                    // Odd lines run from the previous drawn point to the pointer; even lines run
                    // from the anchor to a computed intersection.
                    if (j % 2 == 1)
                    {
                        //edge linesconnect to the "master" endpoint
                        trackingEnd = endPoint;

                        //if there is a setback then adjust the anchor point at the back
                        float dist = CustomStretchLines[j].StartPoint.Distance(CustomStretchLines[j - 1].EndPoint);
                        // A gap between the odd line's start and the even line's end larger than
                        // the tolerance counts as a setback.
                        if (dist > Units.ToleranceDistance)
                        {
                            LineSeg line = new LineSeg(startPoint, (FPoint)WpEnd);
                            // With a setback, the odd line starts at a point FindPointDistFromEnd
                            // returns for the negated gap on the line from the even line's
                            // computed intersection to the pointer, not at the end of the previous
                            // drawn line.
                            anchorPt = parentView.WPtoDP(line.FindPointDistFromEnd(-dist, 0));
                        }
                    }
                    else
                    {
                        // Shrink to the smallest bounds; x = horizontal bounding offset, y = vertical bounding offset ; y = m(x-x1)
                        LineEq refLine = new LineEq(CustomStretchLines[j]);
                        // The next line is moved parallel through the pointer, and its crossing
                        // with the even line's infinite extension becomes the new corner.
                        LineEq trackingLine = new LineEq(CustomStretchLines[j + 1]);
                        trackingLine = trackingLine.ParallelPoint((FPoint)WpEnd);
                        // Parallel lines have no crossing, so the even line's own end is used
                        // instead. The out parameter also updates startPoint for the following odd
                        // line.
                        if (!refLine.Intersect(trackingLine, out startPoint))
                        {
                            startPoint = CustomStretchLines[j].EndPoint;
                        }
                        trackingEnd = (this.parentView.WPtoDP(startPoint));
                    }

                    // Each drawn end becomes the next start, so the two segments form a connected
                    // path.
                    grfx.DrawLine(StretchyLinePen, anchorPt, trackingEnd);
                    anchorPt = trackingEnd;
                }
            }
        }

        /// <summary>
        /// Draws a filled selection box and, when the heads-up display is on, dimensions its two
        /// edges that meet at the end point.
        /// </summary>
        private void DrawBox(Graphics grfx, Point startPoint, Point endPoint)
        {
            int minX = Math.Min(startPoint.X, endPoint.X);
            int maxX = Math.Max(startPoint.X, endPoint.X);
            int minY = Math.Min(startPoint.Y, endPoint.Y);
            int maxY = Math.Max(startPoint.Y, endPoint.Y);
            // Normalising the corners keeps the rectangle's width and height positive whichever
            // way the user drags.
            Rectangle selectRect = Rectangle.FromLTRB(minX, minY, maxX, maxY);

            // zoom out to fit for incluse boxes; zoom to area for those that intercect
            if (this.ShowOnlyInclusiveBoxes || startPoint.Y < endPoint.Y)
            {
                // Draw the rectangle
                grfx.DrawRectangle(InclusiveBoxPen, selectRect);
                // A downward drag on screen, start Y below end Y, or the forcing flag gives the
                // inclusive style. For example, start (10,10) to end (50,40) is inclusive, and to
                // end (50,5) is crossing.
                grfx.FillRectangle(InclusiveBoxBrush, selectRect);
            }
            else
            {
                // Draw the rectangle
                grfx.DrawRectangle(CrossingBoxPen, selectRect);
                // The fill is painted after the outline, over the same rectangle.
                grfx.FillRectangle(CrossingBoxBrush, selectRect);
            }
            
            // HUDs
            if (base.HeadsUpInfo.IsOn)
            {
                // The end uses the snapped world point when snapped, so the dimensions match the
                // snapped box corner.
                FPoint wpStart = (FPoint)base.WorldPointStart;
                FPoint wpEnd = (FPoint)(base.Snapped ? base.WorldPointEnd : parentView.DPtoWP(endPoint));

                // The drag direction per axis becomes the side on which each edge's dimension is
                // offset; a zero difference leaves the side to the pointer rule in the heads-up
                // routine.
                float dirY = Math.Sign(wpEnd.Y - wpStart.Y);
                float dirX = Math.Sign(wpEnd.X - wpStart.X);

                // These two edges both meet at the end point; edges shorter than the distance
                // tolerance are skipped by the heads-up routine.
                DrawHeadsUpDisplay_Line(grfx, new FPoint(wpStart.X, wpEnd.Y), wpEnd, dirY);
                DrawHeadsUpDisplay_Line(grfx, new FPoint(wpEnd.X, wpStart.Y), wpEnd, dirX);
            }
        }
        /// <summary>
        /// Draws a regular polygon with haloCount vertices on a circle of the given pixel radius
        /// around the point.
        /// </summary>
        private void DrawPolygon(Graphics grfx, Point startPoint, int radius)
        {
            int x = startPoint.X;
            int y = startPoint.Y;
            // Radii of 0 or 1 pixel draw nothing.
            if (radius > 1)
            {
                // The step between vertices is 2π divided by the vertex count.
                double delta = Math.PI / haloCount;
                double alpha = delta + delta;
                Point[] poly = new Point[haloCount];
                double xc, yc;
                // The first vertex sits half a step past straight down the Y axis. For 4 vertices
                // the step is 90° and the vertices fall at 135°, 225°, 315° and 45°, giving a
                // square with axis-aligned edges.
                double angle = alpha / 2 + Math.PI / 2;
            for (int i = 0; i < haloCount; i++)
                {
                    xc = radius * Math.Cos(angle) + x;
                    yc = radius * Math.Sin(angle) + y;
                    poly[i] = new Point((int)xc, (int)yc);
                    angle += alpha;
                }
                // Vertex coordinates are truncated to whole pixels before drawing.
                grfx.DrawPolygon(DefaultPen, poly);
            }
        }
        /// <summary>
        /// The radius is the truncated pixel distance to the end point, so the circle passes
        /// through it to within one pixel.
        /// </summary>
        private void DrawCircle(Graphics grfx, Point startPoint, Point endPoint)
        {
            int radius = (int)Math.Sqrt(SquaredDistance(startPoint, endPoint));
            grfx.DrawEllipse(DefaultPen, startPoint.X - radius, startPoint.Y - radius, radius * 2, radius * 2);
        }
        private void DrawCircle(Graphics grfx, Point startPoint, int radius)
        {
            grfx.DrawEllipse(DefaultPen, startPoint.X - radius, startPoint.Y - radius, radius * 2, radius * 2);
        }
        /// <summary>
        /// The origin is the arc centre; the arc is laid out in the square circumscribing that
        /// circle.
        /// </summary>
        private void DrawArc(Graphics grfx, Point originPoint, float radius, float startAngle, float sweepAngle)
        {
            Primitive.DrawArc(grfx, DefaultPen, originPoint.X - radius, originPoint.Y - radius, radius * 2, radius * 2, startAngle, sweepAngle);
        }
        /// <summary>
        /// Draws an ellipse rotated so its first radius points at firstAxisPoint, with the second
        /// radius equal to the distance to secondAxisPoint.
        /// </summary>
        private void DrawEllipse(Graphics grfx, Point centerPoint, Point firstAxisPoint, Point secondAxisPoint)
        {
            //rotate the ellipse along the axis points
            FPoint origin = new FPoint(firstAxisPoint.X - centerPoint.X, firstAxisPoint.Y - centerPoint.Y);
            origin = origin.NormalizedVector();
            // The axis direction is converted to degrees for RotateTransform.
            float angle = (float)Math.Atan2(origin.Y, origin.X);
            angle = (float)(angle / Math.PI * 180.0);

            GraphicsState resetState = grfx.Save();

            // Both transforms are prepended, so the ellipse drawn around the origin is first
            // rotated and then moved to the centre; the saved state is restored afterwards.
            grfx.TranslateTransform(centerPoint.X, centerPoint.Y, MatrixOrder.Prepend);
            grfx.RotateTransform(angle, MatrixOrder.Prepend);
            // Radii are truncated pixel distances from the centre to each axis point.
            int xRadius = (int)Math.Sqrt(SquaredDistance(centerPoint, firstAxisPoint));
            int yRadius = (int)Math.Sqrt(SquaredDistance(centerPoint, secondAxisPoint));

            //pivot about center.
            grfx.DrawEllipse(DefaultPen, -xRadius, -yRadius, xRadius * 2, yRadius * 2);

            grfx.Restore(resetState);
        }
        /// <summary>
        /// Despite the names, centerPoint is the top-left of the bounding box and axisPoint its
        /// opposite corner, so the ellipse is inscribed in the rectangle between them.
        /// </summary>
        private void DrawEllipse(Graphics grfx, Point centerPoint, Point axisPoint)
        {
            int width = axisPoint.X - centerPoint.X;
            int height = axisPoint.Y - centerPoint.Y;
            grfx.DrawEllipse(DefaultPen, centerPoint.X, centerPoint.Y, width, height);
        }

        /// <summary>
        /// The anchor layout the code relies on: index 0 is the centre, the odd indexes 1, 3, 5 and
        /// 7 are the corners, and the even indexes are the edge points between them. PointIndex
        /// selects the anchor being dragged.
        /// </summary>
        private void DrawRectangle(Graphics grfx, Point[] anchorPts, Point startPoint, Point endPoint)
        {
            // Any other anchor count or index draws nothing.
            if ((anchorPts.Length != 9) || (base.PointIndex < 0) || (base.PointIndex > 8))
            {
                return;
            }

            Point P1;
            Point P2;
            Point P3;
            Point P4;
            switch (base.PointIndex)
            {
                // Dragging the centre moves all four corners by the pointer's offset from it.
                case 0:
                    {
                        int offsetX = endPoint.X - anchorPts[base.PointIndex].X;
                        int offsetY = endPoint.Y - anchorPts[base.PointIndex].Y;
                        P1 = new Point(anchorPts[1].X + offsetX, anchorPts[1].Y + offsetY);
                        P2 = new Point(anchorPts[3].X + offsetX, anchorPts[3].Y + offsetY);
                        P3 = new Point(anchorPts[5].X + offsetX, anchorPts[5].Y + offsetY);
                        P4 = new Point(anchorPts[7].X + offsetX, anchorPts[7].Y + offsetY);
                        break;
                    }
                // Dragging a corner projects the pointer onto the centre-to-edge directions on
                // each side of that corner, then rebuilds a rectangle symmetric about the centre.
                case 1:
                    {
                        Point scaledAz = ScalePoint(anchorPts[0], anchorPts[8], anchorPts[1], endPoint);
                        Point scaledBz = ScalePoint(anchorPts[0], anchorPts[2], anchorPts[1], endPoint);
                        CreateCornerPoints(anchorPts[0], scaledAz, scaledBz, out P1, out P2, out P3, out P4);
                        break;
                    }
                // Dragging an edge point moves two corners by the offset and the opposite two by
                // its negative, so the shape changes symmetrically about the centre.
                case 2:
                    {
                        int offsetX = endPoint.X - anchorPts[base.PointIndex].X;
                        int offsetY = endPoint.Y - anchorPts[base.PointIndex].Y;
                        P1 = new Point(anchorPts[1].X + offsetX, anchorPts[1].Y + offsetY);
                        P2 = new Point(anchorPts[3].X + offsetX, anchorPts[3].Y + offsetY);
                        P3 = new Point(anchorPts[5].X - offsetX, anchorPts[5].Y - offsetY);
                        P4 = new Point(anchorPts[7].X - offsetX, anchorPts[7].Y - offsetY);
                        break;
                    }
                case 3:
                    {
                        Point scaledAz = ScalePoint(anchorPts[0], anchorPts[2], anchorPts[3], endPoint);
                        Point scaledBz = ScalePoint(anchorPts[0], anchorPts[4], anchorPts[3], endPoint);
                        CreateCornerPoints(anchorPts[0], scaledAz, scaledBz, out P1, out P2, out P3, out P4);
                        break;
                    }
                case 4:
                    {
                        int offsetX = endPoint.X - anchorPts[base.PointIndex].X;
                        int offsetY = endPoint.Y - anchorPts[base.PointIndex].Y;
                        P1 = new Point(anchorPts[1].X - offsetX, anchorPts[1].Y - offsetY);
                        P2 = new Point(anchorPts[3].X + offsetX, anchorPts[3].Y + offsetY);
                        P3 = new Point(anchorPts[5].X + offsetX, anchorPts[5].Y + offsetY);
                        P4 = new Point(anchorPts[7].X - offsetX, anchorPts[7].Y - offsetY);
                        break;
                    }
                case 5:
                    {
                        Point scaledAz = ScalePoint(anchorPts[0], anchorPts[4], anchorPts[5], endPoint);
                        Point scaledBz = ScalePoint(anchorPts[0], anchorPts[6], anchorPts[5], endPoint);
                        CreateCornerPoints(anchorPts[0], scaledAz, scaledBz, out P1, out P2, out P3, out P4);
                        break;
                    }
                case 6:
                    {
                        int offsetX = endPoint.X - anchorPts[base.PointIndex].X;
                        int offsetY = endPoint.Y - anchorPts[base.PointIndex].Y;
                        P1 = new Point(anchorPts[1].X - offsetX, anchorPts[1].Y - offsetY);
                        P2 = new Point(anchorPts[3].X - offsetX, anchorPts[3].Y - offsetY);
                        P3 = new Point(anchorPts[5].X + offsetX, anchorPts[5].Y + offsetY);
                        P4 = new Point(anchorPts[7].X + offsetX, anchorPts[7].Y + offsetY);
                        break;
                    }
                case 7:
                    {
                        Point scaledAz = ScalePoint(anchorPts[0], anchorPts[6], anchorPts[7], endPoint);
                        Point scaledBz = ScalePoint(anchorPts[0], anchorPts[8], anchorPts[7], endPoint);
                        CreateCornerPoints(anchorPts[0], scaledAz, scaledBz, out P1, out P2, out P3, out P4);
                        break;
                    }
                case 8:
                    {
                        int offsetX = endPoint.X - anchorPts[base.PointIndex].X;
                        int offsetY = endPoint.Y - anchorPts[base.PointIndex].Y;
                        P1 = new Point(anchorPts[1].X + offsetX, anchorPts[1].Y + offsetY);
                        P2 = new Point(anchorPts[3].X - offsetX, anchorPts[3].Y - offsetY);
                        P3 = new Point(anchorPts[5].X - offsetX, anchorPts[5].Y - offsetY);
                        P4 = new Point(anchorPts[7].X + offsetX, anchorPts[7].Y + offsetY);
                        break;
                    }
                default:
                    return;
            }

            // Corners are joined in the order P1, P2, P3, P4 and back, so the helpers must return
            // them in perimeter order.
            grfx.DrawLine(DefaultPen, P1, P2);
            grfx.DrawLine(DefaultPen, P2, P3);
            grfx.DrawLine(DefaultPen, P3, P4);
            grfx.DrawLine(DefaultPen, P4, P1);
        }


        /// <summary>
        /// Returns the projection of d onto the line through a and b; the c argument is not used.
        /// </summary>
        private Point ScalePoint(Point a, Point b, Point c, Point d)
        {
            int distanceA_B = SquaredDistance(a, b);
            int distanceA_D = SquaredDistance(a, d);
            int distanceB_D = SquaredDistance(b, d);

            // k is the projection parameter along a→b. For a (0,0), b (10,0) and d (4,7): the
            // squared distances are 65, 85 and 100, so k = (1 − 20/100)/2 = 0.4 and the result is
            // (4,0).
            double k = (1.0 + ((double)(distanceA_D - distanceB_D) / distanceA_B)) / 2.0;
            return new Point(a.X + (int)(k * (b.X - a.X)), a.Y + (int)(k * (b.Y - a.Y)));
        }
        /// <summary>
        /// Integer squared pixel distance, shared by the circle, ellipse and projection helpers.
        /// </summary>
        private int SquaredDistance(Point p1, Point p2)
        {
            int dx = p2.X - p1.X;
            int dy = p2.Y - p1.Y;
            return dx * dx + dy * dy;
        }

        /// <summary>
        /// Builds the four corners of a rectangle centred at o whose half-axes point from o to a
        /// and from o to b.
        /// </summary>
        private void CreateCornerPoints(Point o, Point a, Point b, out Point c1, out Point c2, out Point c3, out Point c4)
        {
            int x1 = a.X - o.X;
            int y1 = a.Y - o.Y;
            int x2 = b.X - o.X;
            int y2 = b.Y - o.Y;
            Point ta = new Point(o.X - x1, o.Y - y1);
            Point tb = new Point(o.X - x2, o.Y - y2);
            // With o (0,0), a (10,0) and b (0,5) the corners are (10,5), (−10,5), (−10,−5) and
            // (10,−5), which is perimeter order.
            c1 = new Point(b.X + x1, b.Y + y1);
            c2 = new Point(ta.X + x2, ta.Y + y2);
            c3 = new Point(tb.X - x1, tb.Y - y1);
            c4 = new Point(a.X - x2, a.Y - y2);
        }

        /// <summary>
        /// Draws the custom primitive sections in world space, shifted by the world distance from
        /// start to end, so the preview moves with the cursor while keeping the view's zoom.
        /// </summary>
        private void DrawCustom(Graphics grfx, Point startPoint, Point endPoint)
        {
            // Ensure that there are custom primitives to draw
            if (HasCustomPrimitives)
            {
                // Without transformation both points are the same, so the shift below is zero and
                // the primitives stay at their own coordinates.
                if (!TransformCustomPrimitives)
                {
                    // Keep the same zoom, but draw it at the 0, 0 point.
                    startPoint = Point.Empty;
                    endPoint = Point.Empty;
                }

                // Both points are projected onto the constraint line in display space; when they
                // start equal, as above, they stay equal and the shift stays zero.
                if (MoveConstraint != ConstraintType.None)
                {
                    Point constraintStartPointDP = this.parentView.WPtoDP(ConstraintStartPoint);
                    Point constraintEndPointDP = this.parentView.WPtoDP(ConstraintEndPoint);

                    LineSeg ls = new LineSeg(
                        new FPoint((float)constraintStartPointDP.X, (float)constraintStartPointDP.Y),
                        new FPoint((float)constraintEndPointDP.X, (float)constraintEndPointDP.Y));

                    FPoint startPt = ls.ConstrainPoint(
                        new FPoint((float)startPoint.X, (float)startPoint.Y),
                        MoveConstraint == ConstraintType.AxialSnap ||
                        MoveConstraint == ConstraintType.SnappedAxis);

                    FPoint endPt = ls.ConstrainPoint(
                        new FPoint((float)endPoint.X, (float)endPoint.Y),
                        MoveConstraint == ConstraintType.AxialSnap ||
                        MoveConstraint == ConstraintType.SnappedAxis);

                    startPoint.X = (int)startPt.X;
                    startPoint.Y = (int)startPt.Y;
                    endPoint.X = (int)endPt.X;
                    endPoint.Y = (int)endPt.Y;
                }

                // Draw primitives into target graphics
                DrawingInfo di = new DrawingInfo(this.parentView.BackColor);
                di.Grfx = grfx;
                // Visibility is delegated to the view's checker, so custom primitives follow the
                // same visibility rules as the drawing.
                di.VisibilityCheckCallback = delegate(Primitive p, CheckVisibilityArgs a)
                {
                    return parentView.ViewVisibilityChecker.IsVisible(p, a.VisibilityModifier);
                };
                // Opaque drawing, as with the cursor pens.
                di.DrawFlags = DrawingInfo.DrawModifiers.Opaque;

                //custom cursor images are designed for a standard zoom of 1. In cases where we are zooming the view then the custom
                //cursor should scale accordingly.
                GraphicsState resetState = grfx.Save();
                // The view's full world-to-screen transforms are applied first, so the custom
                // primitives scale with the zoom.
                parentView.Screen_SetupAllTransforms(grfx);

                //the primitives are drawn transformed with the tail point of the cursor as the origin. need to translate it to the drop
                //point in the drawing view.

                //calculate our tranform offset in display coodinates. Make sure it does not get effected by zoom level though, and leave it
                //connected to only snappoints.
                PointF dpointStart = this.parentView.DPtoWP(startPoint);
                PointF dpointEnd = this.parentView.DPtoWP(endPoint);
                // The offset is measured in world units because the translation below is
                // prepended, which puts it in world coordinates before the view transform.
                float dX = dpointEnd.X - dpointStart.X;
                float dY = dpointEnd.Y - dpointStart.Y;

                //translate by the difference.
                grfx.TranslateTransform(dX, dY, MatrixOrder.Prepend);

                // An exception from any buffer ends drawing of the remaining buffers for this
                // frame; the graphics state is still restored afterwards.
                try
                {
                    foreach (PrimitiveBuffer buffer in CustomPrimitiveSections.Values)
                    {
                        DrawingBuffer.Draw(buffer, di);
                    }
                }
                catch (Exception)
                {

                }

                //reset the graphics back to the original state
                grfx.Restore(resetState);
            }
        }

        /// <summary>
        /// Draws each custom stretch line with its first point fixed and its second point shifted
        /// by the drag distance in pixels.
        /// </summary>
        private void DrawCustomStretchLines(Graphics grfx, Point startPoint, Point endPoint)
        {
            if (CustomStretchLines != null)
            {
                if (MoveConstraint != ConstraintType.None)
                {
                    Point constraintStartPointDP = this.parentView.WPtoDP(ConstraintStartPoint);
                    Point constraintEndPointDP = this.parentView.WPtoDP(ConstraintEndPoint);

                    LineSeg ls = new LineSeg(
                        new FPoint((float)constraintStartPointDP.X, (float)constraintStartPointDP.Y),
                        new FPoint((float)constraintEndPointDP.X, (float)constraintEndPointDP.Y));

                    FPoint startPt = ls.ConstrainPoint(
                        new FPoint((float)startPoint.X, (float)startPoint.Y),
                        MoveConstraint == ConstraintType.AxialSnap ||
                        MoveConstraint == ConstraintType.SnappedAxis);

                    FPoint endPt = ls.ConstrainPoint(
                        new FPoint((float)endPoint.X, (float)endPoint.Y),
                        MoveConstraint == ConstraintType.AxialSnap ||
                        MoveConstraint == ConstraintType.SnappedAxis);

                    startPoint.X = (int)startPt.X;
                    startPoint.Y = (int)startPt.Y;
                    endPoint.X = (int)endPt.X;
                    endPoint.Y = (int)endPt.Y;
                }

                // Draw primitives into target graphics
                int xChange = endPoint.X - startPoint.X;
                int yChange = endPoint.Y - startPoint.Y;
                // For example, a start of (100,100) and an end of (130,90) move every second
                // endpoint by +30, −10 pixels, while every first endpoint stays where its world
                // point maps.
                foreach (LineSeg seg in CustomStretchLines)
                {
                    Point p1 = this.parentView.WPtoDP((PointF)seg[0]);
                    Point p2 = this.parentView.WPtoDP((PointF)seg[1]);
                    // The shift is added after the world-to-display conversion, so it is in pixels
                    // and independent of zoom.
                    p2.X += xChange;
                    p2.Y += yChange;
                    grfx.DrawLine(StretchyLinePen, p1, p2);
                }
            }
        }

        #region TextBox

        /// <summary>
        /// Draws the heads up display for a distance dimension
        /// </summary>
        /// <param name="grfx">The Graphics object to draw into</param>
        /// <param name="startPoint">The starting point of the measurement</param>
        /// <param name="endPoint">The ending point of the measurement</param>
        private void DrawHeadsUpDisplay_Line(Graphics grfx, Point startPoint, Point endPoint)
        {
            // The dimension always measures from the stored world start rather than the startPoint
            // argument, and the end comes from the snapped world point when snapped.
            FPoint worldStart = (FPoint)base.WorldPointStart;
            FPoint worldEnd = (FPoint)(base.Snapped ? base.WorldPointEnd : parentView.DPtoWP(endPoint));
            DrawHeadsUpDisplay_Line(grfx, worldStart, worldEnd);
        }

        /// <summary>
        /// Draws a distance dimension for a line: a dashed bracket offset 40 screen pixels to one
        /// side with a distance popup. When both pixel deltas are non-zero it also draws horizontal
        /// and vertical legs with their own labels and an angle arc. fSign picks the side; zero
        /// means the side nearest the pointer.
        /// </summary>
        private void DrawHeadsUpDisplay_Line(Graphics grfx, FPoint worldStart, FPoint worldEnd, float fSign = 0)
        {
            // Nothing is drawn while the heads-up display is off.
            if (!HeadsUpInfo.IsOn)
            {
                return;
            }

            Point startPoint = this.parentView.WPtoDP(worldStart);
            Point endPoint = this.parentView.WPtoDP(worldEnd);

            // Lengths within the distance tolerance produce no dimension.
            float distance = Math.Abs(worldStart.Distance(worldEnd));
            if (Math.Abs(distance) <= Units.ToleranceDistance)
            {
                return;
            }

            Units units = ((IJobInformationProvider)parentView.ViewRouter).Units;
            float deltaX = worldEnd.X - worldStart.X;
            float deltaY = worldEnd.Y - worldStart.Y;
            // Uses absolute deltas, so the angle lies between 0 and π/2 whatever the drag
            // direction.
            float distAngle = (float)Math.Atan2(Math.Abs(deltaY), Math.Abs(deltaX));

            string deltaXString;
            string deltaYString;
            string angleString;

            // use internal values for debugging
            if (Daldaren.Security.SecurityChecker.IsSystemTrace &&(Control.ModifierKeys == Keys.Control))
            {
                // With system tracing on and Ctrl alone held, raw internal values are shown
                // instead of formatted units.
                deltaXString = Math.Abs(deltaX).ToString();
                deltaYString = Math.Abs(deltaY).ToString();
                angleString = Math.Abs(distAngle).ToString();
            }
            else
            {
                // Normal display formats both deltas as distances, and the angle as a slope or an
                // angle depending on ShowAngleAsASlope.
                deltaXString = units.InternalToDisplayString(Math.Abs(deltaX), Units.Type.Distance, true);
                deltaYString = units.InternalToDisplayString(Math.Abs(deltaY), Units.Type.Distance, true);
                Units.Type type = HeadsUpInfo.ShowAngleAsASlope ? Units.Type.Slope : Units.Type.Angle;
                angleString = units.InternalToDisplayString(distAngle, type, true);
            }

            // The comparisons below treat maxPoint.Y as the bottom edge and minPoint.Y as the top,
            // so world Y grows upward on screen.
            Rectangle visibleBounds = parentView.GetClientRectangle();
            FPoint maxPoint = (FPoint)parentView.DPtoWP(new Point(visibleBounds.Right, visibleBounds.Bottom));
            FPoint minPoint = (FPoint)parentView.DPtoWP(new Point(visibleBounds.Left, visibleBounds.Top));

            //Check if any out-of-screen containments have occured, if so then clip them against the visible bounds.
            if ((worldStart.X < minPoint.X) || (worldStart.X > maxPoint.X) || (worldStart.Y < maxPoint.Y) || (worldStart.Y > this.parentView.TopLeft.Y))
            {
                // When the start lies off screen, the segment is clipped against the four screen
                // edges so the dimension begins inside the view.
                Polygon4 boundary = new Polygon4(minPoint.X, maxPoint.Y, maxPoint.X, maxPoint.Y, maxPoint.X, minPoint.Y, minPoint.X, minPoint.Y);
                LineSeg ls = new LineSeg(worldStart, worldEnd);
                for (int i = 0; i < 4; ++i)
                {
                    LineSeg border = boundary.Side(i);
                    FPoint outter = null;
                    if (ls.Intersect(border, ref outter, true))
                    {
                        // Only the first crossing found is used, and the end point is never
                        // clipped.
                        worldStart = outter;
                        startPoint = this.parentView.WPtoDP(worldStart);
                        break;
                    }
                }
            }


            PointF d1 = (PointF)parentView.DPtoWP(new Point(0, 0));
            PointF d2 = (PointF)parentView.DPtoWP(new Point(0, 40));
            // The offset distance is the world length of 40 vertical pixels, so the bracket sits
            // the same distance from the line on screen at any zoom.
            float fDistOffsetDelta = Math.Abs(d2.Y - d1.Y);

            // if it wasn't initialized then set it to it's default.
            LineEq eqRef = new LineEq(worldStart, worldEnd);
            // For an unset side, the pointer's side of the line decides: a value below the angle
            // tolerance gives 1, anything else −1.
            if (fSign.IsZero(Units.ToleranceAngle))
            {
                fSign = eqRef.Fsign((FPoint)parentView.DPtoWP(prevMousePt)) < Units.ToleranceAngle? 1 : -1;
            }

            // The popup sits on the offset parallel line, at the projection of the segment's
            // midpoint.
            LineEq eqOffsetTop = eqRef.ParallelDis(fDistOffsetDelta * fSign);
            FPoint popUpLocation = ((FPoint)eqOffsetTop.Project(worldStart.Average(worldEnd)));

            // If that spot is off screen, the opposite side is used instead, and the bracket below
            // follows it.
            if ((popUpLocation.Y < maxPoint.Y) || (popUpLocation.Y > minPoint.Y) || (popUpLocation.X < minPoint.X) || (popUpLocation.X > maxPoint.X))
            {
                eqOffsetTop = eqRef.ParallelDis(fDistOffsetDelta * -fSign);
                popUpLocation = ((FPoint)eqOffsetTop.Project(worldStart.Average(worldEnd)));
            }


            // The bracket's outer corners are the two ends projected onto the same offset line.
            FPoint X_OffsetTop = (FPoint)eqOffsetTop.Project(worldStart);
            FPoint Y_OffsetTop = (FPoint)eqOffsetTop.Project(worldEnd);

            string distString;
            // DistanceText, when non-empty, replaces the measured distance in both normal and
            // trace display.
            if (Security.SecurityChecker.IsSystemTrace && (Control.ModifierKeys == Keys.Control))
            {
                if (HeadsUpInfo.DistanceText.Length > 0)
                {
                    distString = units.DisplayStringToInternal(HeadsUpInfo.DistanceText, Units.Type.Distance).ToString();
                }
                else
                {
                    distString = distance.ToString();
                }
            }
            else
            {
                distString = (HeadsUpInfo.DistanceText.Length > 0) ? HeadsUpInfo.DistanceText : units.InternalToDisplayString(distance, Units.Type.Distance, true);
            }

            // HeadsUpInfo is already dereferenced above this point, so in practice only the flags
            // decide what is drawn.
            if(HeadsUpInfo == null || HeadsUpInfo.DisplayedValueTypes.HasFlag(HeadsUpDisplayInfo.ValueType.Distance))
            {
                Point X_Screen = parentView.WPtoDP(X_OffsetTop);
                Point Y_Screen = parentView.WPtoDP(Y_OffsetTop);

                Point[] boundBoxLines;
                boundBoxLines = new Point[] { startPoint, X_Screen, Y_Screen, endPoint };
                // Dashed path from the start out to the offset line, along it, and back to the
                // end; 4-pixel dots mark the two outer corners.
                grfx.DrawLines(HeadsUpDisplayDimensionPen, boundBoxLines);

                grfx.FillEllipse(brushDefault, X_Screen.X - 2, X_Screen.Y - 2, 4, 4);
                grfx.FillEllipse(brushDefault, Y_Screen.X - 2, Y_Screen.Y - 2, 4, 4);

                // The popup is highlighted when distance is the value currently being edited.
                DrawPopup(grfx, HeadsUpInfo != null && HeadsUpInfo.CurrentEditValueType == HeadsUpDisplayInfo.ValueType.Distance, distString, popUpLocation, brushPopupBackground);
            }

            if (HeadsUpInfo == null || HeadsUpInfo.DrawDimensionDetails)
            {
                // Horizontal or vertical lines in display space skip the leg and angle details,
                // since one leg would have zero length.
                if (Math.Abs(startPoint.X - endPoint.X) > 0 && Math.Abs(startPoint.Y - endPoint.Y) > 0)
                {
                    // Decides whether to swap the ends, based on the line direction's Y and the
                    // chosen side.
                    bool flipTheWorld = false;
                    if(fSign < 0)
                    {
                        flipTheWorld = eqRef.LineDirection.Y.IsGreaterThan(0, Units.ToleranceAngle); 
                    }
                    else
                    {
                        flipTheWorld =  eqRef.LineDirection.Y.IsLessThan(0, Units.ToleranceAngle); 
                    }

                    if (flipTheWorld)
                    {
                        // Display and world copies are swapped together so the legs and labels
                        // stay consistent with each other.
                        GenericUtilities.Swap(ref startPoint, ref endPoint);
                        GenericUtilities.Swap(ref worldStart, ref worldEnd);
                    }

                    // The horizontal leg runs from the start to the corner (end X, start Y), and
                    // the vertical leg from the end to the same corner.
                    LineEq eqRightAngle = new LineEq(worldStart, new FPoint(worldEnd.X, worldStart.Y));
                    LineEq eqOppRightAngle = new LineEq(worldEnd, new FPoint(worldEnd.X, worldStart.Y));
                    //rotated point
                    FPoint right = eqOppRightAngle.Intersect(eqRightAngle);

                    // The horizontal leg's dimension is offset to the side opposite the main
                    // bracket.
                    LineEq eqOffset = eqRightAngle.ParallelDis(fDistOffsetDelta * -fSign);
                    FPoint X_Offset = (FPoint)eqOffset.Project(worldStart);
                    FPoint Y_Offset = (FPoint)eqOffset.Project(worldEnd);

                    // The vertical leg's offset is chosen from which side of that leg the
                    // horizontal offset fell on.
                    float reversedState = eqOppRightAngle.Fsign(X_Offset);
                    LineEq eqOppOffset = eqOppRightAngle.ParallelDis(fDistOffsetDelta * -reversedState);
                    FPoint right_X_Offset = (FPoint)eqOppOffset.Project(worldStart);
                    FPoint right_Y_Offset = (FPoint)eqOppOffset.Project(worldEnd);

                    // An offset falling above or below the screen is mirrored across its leg so
                    // the label stays visible.
                    if ((X_Offset.Y < maxPoint.Y) || (X_Offset.Y > minPoint.Y))
                    {
                        X_Offset = (FPoint)eqRightAngle.GetMirrorPoint(X_Offset);
                        Y_Offset = (FPoint)eqRightAngle.GetMirrorPoint(Y_Offset);
                    }

                    // The same mirroring is applied horizontally for the vertical leg's offset.
                    if ((right_X_Offset.X < minPoint.X) || (right_X_Offset.X > maxPoint.X))
                    {
                        right_X_Offset = (FPoint)eqOppRightAngle.GetMirrorPoint(right_X_Offset);
                        right_Y_Offset = (FPoint)eqOppRightAngle.GetMirrorPoint(right_Y_Offset);
                    }


                    Point right_Screen = parentView.WPtoDP(right);
                    Point X_Screen = parentView.WPtoDP(X_Offset);
                    Point Y_Screen = parentView.WPtoDP(Y_Offset);
                    Point right_X_Screen = parentView.WPtoDP(right_X_Offset);
                    Point right_Y_Screen = parentView.WPtoDP(right_Y_Offset);

                    // The Height flag controls the horizontal leg, labelled with the X difference.
                    if (HeadsUpInfo == null || HeadsUpInfo.DisplayedValueTypes.HasFlag(HeadsUpDisplayInfo.ValueType.Height))
                    {
                        grfx.DrawLines(DefaultPen, new Point[] { startPoint, right_Screen });
                        grfx.DrawLines(HeadsUpDisplayDimensionPen, new Point[] { startPoint, X_Screen, Y_Screen, right_Screen });

                        grfx.FillEllipse(brushDefault, X_Screen.X - 2, X_Screen.Y - 2, 4, 4);
                        grfx.FillEllipse(brushDefault, Y_Screen.X - 2, Y_Screen.Y - 2, 4, 4);

                        FPoint deltaX_location = X_Offset.Average(Y_Offset);
                        DrawPopup(grfx, false, deltaXString, deltaX_location, brushPopupBackground);
                    }

                    // The Width flag controls the vertical leg, labelled with the Y difference.
                    if (HeadsUpInfo == null || HeadsUpInfo.DisplayedValueTypes.HasFlag(HeadsUpDisplayInfo.ValueType.Width))
                    {
                        grfx.DrawLines(DefaultPen, new Point[] { right_Screen, endPoint });
                        grfx.DrawLines(HeadsUpDisplayDimensionPen, new Point[] { right_Screen, right_X_Screen, right_Y_Screen, endPoint });

                        grfx.FillEllipse(brushDefault, right_X_Screen.X - 2, right_X_Screen.Y - 2, 4, 4);
                        grfx.FillEllipse(brushDefault, right_Y_Screen.X - 2, right_Y_Screen.Y - 2, 4, 4);
                        FPoint deltaY_location = right_X_Offset.Average(right_Y_Offset);
                        DrawPopup(grfx, false, deltaYString, deltaY_location, brushPopupBackground);
                    }

                    #region drawing measured angle values

                    // Calculate the bounding box so the graphics drawing won't explode at certain floating point point values
                    float boundBoxWidth = (Math.Abs(endPoint.X - startPoint.X) * 1.5f);
                    // The angle arc's box is 1.5 times the pixel extents and centred on the start.
                    // For example, a 100×40 pixel line gives a 150×60 box.
                    float boundBoxHeight = (Math.Abs(endPoint.Y - startPoint.Y) * 1.5f);

                    // Determines the bounding box the angle control point is tracking it muse off
                    float boundBoxLeft = (startPoint.X - boundBoxWidth * 0.5f);
                    float boundBoxTop = (startPoint.Y - boundBoxHeight * 0.5f);

                    // The arc starts at 0° or 180°, depending on which way the offset horizontal
                    // line points.
                    float angleOfStart = (eqOffset.LineDirection.X > 0) ? (0) : ((float)Math.PI);

                    // The sweep's sign comes from the product of the direction's X and Y signs, so
                    // the arc turns toward the line whichever quadrant it lies in.
                    float curSign = (float)(Math.Sign(eqRef.LineDirection.X) * Math.Sign(eqRef.LineDirection.Y));

                    float sa = units.ConvertUnit(angleOfStart, Units.AngleUnits.Radians, Units.AngleUnits.Degrees);
                    // The sweep is the line's angle from horizontal, in degrees, with that sign
                    // flipped.
                    float sw = units.ConvertUnit(distAngle * -curSign, Units.AngleUnits.Radians, Units.AngleUnits.Degrees);

                    if (HeadsUpInfo == null || HeadsUpInfo.DisplayedValueTypes.HasFlag(HeadsUpDisplayInfo.ValueType.Angle))
                    {
                        Primitive.DrawArc(grfx, HeadsUpDisplayDimensionPen,
                                    boundBoxLeft, boundBoxTop, boundBoxWidth, boundBoxHeight,
                                    sa,
                                    sw);

                        // The angle label sits at the centroid of the start, the corner and the
                        // end.
                        PointF popUpLocation2 = new PointF(
                            (worldStart.X + right.X + worldEnd.X) / 3,
                            (worldStart.Y + right.Y + worldEnd.Y) / 3);

                        DrawPopup(grfx, false, angleString,
                            (FPoint)popUpLocation2, brushPopupBackground);
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// Converts display points to world points for the main angle routine; centerPoint is the
        /// vertex.
        /// </summary>
        private void DrawHeadsUpDisplay_Angle(Graphics grfx, Point startPoint, Point centerPoint, Point endPoint)
        {
            FPoint worldStart = (FPoint)parentView.DPtoWP(startPoint);
            FPoint worldCenter = (FPoint)parentView.DPtoWP(centerPoint);
            FPoint worldEnd = (FPoint)parentView.DPtoWP(endPoint);
            DrawHeadsUpDisplay_Angle(grfx, worldStart, worldCenter, worldEnd);
        }

        /// <summary>
        /// Draws an angle dimension at worldCenter between the rays to worldStart and worldEnd,
        /// plus horizontal and vertical legs and a distance bracket for the centre-to-end segment.
        /// The bracket's side is always chosen from the pointer.
        /// </summary>
        private void DrawHeadsUpDisplay_Angle(Graphics grfx, FPoint worldStart, FPoint worldCenter, FPoint worldEnd)
        {
            if (!HeadsUpInfo.IsOn)
            {
                return;
            }

            Point startPoint = this.parentView.WPtoDP(worldStart);
            Point centerPoint = this.parentView.WPtoDP(worldCenter);
            Point endPoint = this.parentView.WPtoDP(worldEnd);

            // Distance is measured from the vertex to the end, not from the start.
            float distance = Math.Abs(worldCenter.Distance(worldEnd));
            if (Math.Abs(distance) <= Units.ToleranceDistance)
            {
                return;
            }

            Units units = ((IJobInformationProvider)parentView.ViewRouter).Units;
            float deltaX = worldEnd.X - worldCenter.X;
            float deltaY = worldEnd.Y - worldCenter.Y;

            string deltaXString;
            string deltaYString;
            // use internal values for debugging
            if (Daldaren.Security.SecurityChecker.IsSystemTrace && (Control.ModifierKeys == Keys.Control))
            {
                deltaXString = Math.Abs(deltaX).ToString();
                deltaYString = Math.Abs(deltaY).ToString();
            }
            else
            {
                deltaXString = units.InternalToDisplayString(Math.Abs(deltaX), Units.Type.Distance, true);
                deltaYString = units.InternalToDisplayString(Math.Abs(deltaY), Units.Type.Distance, true);
            }
            
            Rectangle visibleBounds = parentView.GetClientRectangle();
            FPoint maxPoint = (FPoint)parentView.DPtoWP(new Point(visibleBounds.Right, visibleBounds.Bottom));
            FPoint minPoint = (FPoint)parentView.DPtoWP(new Point(visibleBounds.Left, visibleBounds.Top));

            //Check if any out-of-screen containments have occured, if so then clip them against the visible bounds.
            if ((worldStart.X < minPoint.X) || (worldStart.X > maxPoint.X) || (worldStart.Y < maxPoint.Y) || (worldStart.Y > this.parentView.TopLeft.Y))
            {
                Polygon4 boundary = new Polygon4(minPoint.X, maxPoint.Y, maxPoint.X, maxPoint.Y, maxPoint.X, minPoint.Y, minPoint.X, minPoint.Y);
                LineSeg ls = new LineSeg(worldStart, worldEnd);
                for (int i = 0; i < 4; ++i)
                {
                    LineSeg border = boundary.Side(i);
                    FPoint outter = null;
                    if (ls.Intersect(border, ref outter, true))
                    {
                        worldStart = outter;
                        startPoint = this.parentView.WPtoDP(worldStart);
                        break;
                    }
                }
            }

            PointF d1 = (PointF)parentView.DPtoWP(new Point(0, 0));
            PointF d2 = (PointF)parentView.DPtoWP(new Point(0, 40));
            // Same 40-pixel offset as the line dimension, measured in world units at the current
            // zoom.
            float fDistOffsetDelta = Math.Abs(d2.Y - d1.Y);

            // if it wasn't initialized then set it to it's default.
            float fSign = 0;
            LineEq eqRef = new LineEq(worldCenter, worldEnd);
            if (fSign.IsZero(Units.ToleranceAngle))
            {
                // The side is always chosen from the pointer's position relative to the
                // centre-to-end line.
                fSign = eqRef.Fsign((FPoint)parentView.DPtoWP(prevMousePt)) < Units.ToleranceAngle? 1 : -1;
            }


            // As with line dimensions, legs, bracket and angle are drawn only when the start and
            // end differ in both display axes.
            if (Math.Abs(startPoint.X - endPoint.X) > 0 && Math.Abs(startPoint.Y - endPoint.Y) > 0)
            {
                // The legs are built from the vertex, with the corner at (end X, centre Y).
                LineEq eqRightAngle = new LineEq(worldCenter, new FPoint(worldEnd.X, worldCenter.Y));
                LineEq eqOppRightAngle = new LineEq(worldEnd, new FPoint(worldEnd.X, worldCenter.Y));
                //rotated point
                FPoint right = eqOppRightAngle.Intersect(eqRightAngle);

                LineEq eqOffset = eqRightAngle.ParallelDis(fDistOffsetDelta * -fSign);
                FPoint X_Offset = (FPoint)eqOffset.Project(worldCenter);
                FPoint Y_Offset = (FPoint)eqOffset.Project(worldEnd);

                float reversedState = eqOppRightAngle.Fsign(X_Offset);
                LineEq eqOppOffset = eqOppRightAngle.ParallelDis(fDistOffsetDelta * -reversedState);
                FPoint right_X_Offset = (FPoint)eqOppOffset.Project(worldCenter);
                FPoint right_Y_Offset = (FPoint)eqOppOffset.Project(worldEnd);

                if ((X_Offset.Y < maxPoint.Y) || (X_Offset.Y > minPoint.Y))
                {
                    X_Offset = (FPoint)eqRightAngle.GetMirrorPoint(X_Offset);
                    Y_Offset = (FPoint)eqRightAngle.GetMirrorPoint(Y_Offset);
                }

                if ((right_X_Offset.X < minPoint.X) || (right_X_Offset.X > maxPoint.X))
                {
                    right_X_Offset = (FPoint)eqOppRightAngle.GetMirrorPoint(right_X_Offset);
                    right_Y_Offset = (FPoint)eqOppRightAngle.GetMirrorPoint(right_Y_Offset);
                }

                Point right_Screen = parentView.WPtoDP(right);

                Point X_Screen = parentView.WPtoDP(X_Offset);
                Point Y_Screen = parentView.WPtoDP(Y_Offset);
                Point right_X_Screen = parentView.WPtoDP(right_X_Offset);
                Point right_Y_Screen = parentView.WPtoDP(right_Y_Offset);

                if (HeadsUpInfo == null || HeadsUpInfo.DisplayedValueTypes.HasFlag(HeadsUpDisplayInfo.ValueType.Height))
                {
                    grfx.DrawLines(DefaultPen, new Point[] { centerPoint, right_Screen });
                    grfx.DrawLines(HeadsUpDisplayDimensionPen, new Point[] { centerPoint, X_Screen, Y_Screen, right_Screen });

                    grfx.FillEllipse(brushDefault, X_Screen.X - 2, X_Screen.Y - 2, 4, 4);
                    grfx.FillEllipse(brushDefault, Y_Screen.X - 2, Y_Screen.Y - 2, 4, 4);

                    FPoint deltaX_location = X_Offset.Average(Y_Offset);
                    DrawPopup(grfx, false, deltaXString, deltaX_location, brushPopupBackground);
                }

                if (HeadsUpInfo == null || HeadsUpInfo.DisplayedValueTypes.HasFlag(HeadsUpDisplayInfo.ValueType.Width))
                {
                    grfx.DrawLines(DefaultPen, new Point[] { right_Screen, endPoint });
                    grfx.DrawLines(HeadsUpDisplayDimensionPen, new Point[] { right_Screen, right_X_Screen, right_Y_Screen, endPoint });

                    grfx.FillEllipse(brushDefault, right_X_Screen.X - 2, right_X_Screen.Y - 2, 4, 4);
                    grfx.FillEllipse(brushDefault, right_Y_Screen.X - 2, right_Y_Screen.Y - 2, 4, 4);
                    FPoint deltaY_location = right_X_Offset.Average(right_Y_Offset);
                    DrawPopup(grfx, false, deltaYString, deltaY_location, brushPopupBackground);
                }

                // The distance bracket and popup follow the centre-to-end segment and switch sides
                // if the popup would fall off screen.
                LineEq eqOffsetDistTop = eqRef.ParallelDis(fDistOffsetDelta * fSign);
                FPoint locationDistPopup = ((FPoint)eqOffsetDistTop.Project(worldCenter.Average(worldEnd)));

                if ((locationDistPopup.Y < maxPoint.Y) || (locationDistPopup.Y > minPoint.Y) || (locationDistPopup.X < minPoint.X) || (locationDistPopup.X > maxPoint.X))
                {
                    eqOffsetDistTop = eqRef.ParallelDis(fDistOffsetDelta * -fSign);
                    locationDistPopup = ((FPoint)eqOffsetDistTop.Project(worldCenter.Average(worldEnd)));
                }

                FPoint X_OffsetTop = (FPoint)eqOffsetDistTop.Project(worldCenter);
                FPoint Y_OffsetTop = (FPoint)eqOffsetDistTop.Project(worldEnd);
                Point distXLocation = parentView.WPtoDP(X_OffsetTop);
                Point distYLocation = parentView.WPtoDP(Y_OffsetTop);
                Point[] boundBoxLines = new Point[] { centerPoint, distXLocation, distYLocation, endPoint };

                string strDist;
                if (Security.SecurityChecker.IsSystemTrace && (Control.ModifierKeys == Keys.Control))
                {
                    if (HeadsUpInfo.DistanceText.Length > 0)
                    {
                        float temp = units.DisplayStringToInternal(HeadsUpInfo.DistanceText, Units.Type.Distance);
                        strDist = temp.ToString();
                    }
                    else
                    {
                        strDist = distance.ToString();
                    }
                }
                else
                {
                    // DistanceText, when non-empty, replaces the measured length.
                    strDist = (HeadsUpInfo.DistanceText.Length > 0) ? HeadsUpInfo.DistanceText : units.InternalToDisplayString(distance, Units.Type.Distance, true);
                }

                if (HeadsUpInfo == null || HeadsUpInfo.DisplayedValueTypes.HasFlag(HeadsUpDisplayInfo.ValueType.Distance))
                {
                    grfx.DrawLines(HeadsUpDisplayDimensionPen, boundBoxLines);

                    grfx.FillEllipse(brushDefault, distXLocation.X - 2, distXLocation.Y - 2, 4, 4);
                    grfx.FillEllipse(brushDefault, distYLocation.X - 2, distYLocation.Y - 2, 4, 4);
                    DrawPopup(grfx, HeadsUpInfo != null && HeadsUpInfo.CurrentEditValueType == HeadsUpDisplayInfo.ValueType.Distance, strDist, locationDistPopup, brushPopupBackground);
                }

                if (HeadsUpInfo != null)
                {
                    #region drawing measured angle values

                    float angle;
                    // ClockwiseAngle reverses both segments and their order before
                    // AngleBetweenSegments measures them.
                    if (HeadsUpInfo.ClockwiseAngle)
                    {
                        LineSeg a = new LineSeg(worldEnd, worldCenter);
                        LineSeg b = new LineSeg(worldCenter, worldStart);
                        angle = a.AngleBetweenSegments(b);
                    }
                    else
                    {
                        LineSeg a = new LineSeg(worldStart, worldCenter);
                        LineSeg b = new LineSeg(worldCenter, worldEnd);
                        angle = a.AngleBetweenSegments(b);
                    }

                    string strAngle;
                    if (Security.SecurityChecker.IsSystemTrace && (Control.ModifierKeys == Keys.Control))
                    {
                        if (HeadsUpInfo.AngleText.Length > 0)
                        {
                            angle = units.DisplayStringToInternal(HeadsUpInfo.AngleText, Units.Type.Angle);
                            strAngle = angle.ToString();
                        }
                        else
                        {
                            strAngle = Math.Abs(angle).ToString();
                        }
                    }
                    else
                    {
                        // AngleText, when non-empty, replaces the measured angle; otherwise the
                        // angle is formatted as an angle unit.
                        strAngle = (HeadsUpInfo.AngleText.Length > 0) ? HeadsUpInfo.AngleText : units.InternalToDisplayString(angle, Units.Type.Angle, true);
                    }

                    // Dashed rays from the vertex to the start and to the end are always drawn
                    // when this block runs.
                    grfx.DrawLines(HeadsUpDisplayDimensionPen, new Point[] { centerPoint, startPoint, centerPoint, endPoint });

                    if (HeadsUpInfo.DisplayedValueTypes.HasFlag(HeadsUpDisplayInfo.ValueType.Angle))
                    {
                        // The angle label sits at the centroid of the three points and is
                        // highlighted when angle is the value being edited.
                        PointF popUpLocation = new PointF(
                            (worldStart.X + worldCenter.X + worldEnd.X) / 3,
                            (worldStart.Y + worldCenter.Y + worldEnd.Y) / 3);

                        DrawPopup(grfx, HeadsUpInfo != null && HeadsUpInfo.CurrentEditValueType == HeadsUpDisplayInfo.ValueType.Angle, strAngle,
                            (FPoint)popUpLocation, brushPopupBackground);
                    }

                    #endregion
                }
            }
        }

        #endregion

        /// <summary>
        /// Draws one label at a world location; isActive switches to the system highlight colours
        /// to mark the value being edited.
        /// </summary>
        private void DrawPopup(Graphics grfx, bool isActive, string text, FPoint location, Brush brushBackground)
        {
            // The popup is aligned with UseBoundsSmart; its Location is converted to display
            // coordinates after construction.
            EntityInfoPopUp popUpInfo = new EntityInfoPopUp(text, (PointF)location,
                PopUpAlignment.UseBoundsSmart);
            // Convert the world point to a window point
            PointF p = (PointF)this.parentView.WPtoDP(popUpInfo.Location);
            // Both variants use DefaultPen for the border and pass the view width to the drawing
            // helper.
            if (isActive)
            {
                DrawPopupHelper.PopUpDraw(grfx, popUpInfo, p, false, DefaultPen, brushBackground, SystemBrushes.HighlightText, SystemBrushes.Highlight, parentView.Width);
            }
            else
            {
                DrawPopupHelper.PopUpDraw(grfx, popUpInfo, p, false, DefaultPen, brushBackground, parentView.Width);
            }
        }

        #endregion
    }
}
