/*
 * Runs an MDI child form that draws primitives supplied by a view router and handles panning,
 * zooming, scrolling, hovering and clicks in world coordinates. On idle passes,
 * UpdateDrawingBuffer merges router changes into drawingbuffer, tracks group primitives by entity
 * ID, recomputes the combined mask and flags the switch tree for rebuilding. DoRefresh marks the
 * back buffer dirty, and OnPaint fits the scale, redraws primitives through _setupAllTransforms,
 * adds popups and the cursor on a fore buffer, then renders it. currentScale, currentZoomValue,
 * currentPanPosition and worldBounds define that transform for every conversion. With fast drawing
 * on, a background task prerenders a bitmap that is shown while panning or zooming.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.Remoting.Lifetime;

using Daldaren;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.UI;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.DraftMode;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.Graphics2D;
using Daldaren.Shared.DebugTools;
using Daldaren.Shared.DesignedDialogs;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.GraphicsCache;
using Daldaren.Shared.UI;
using static Daldaren.Shared.Units;
using Daldaren.Security;
using Daldaren.Utilities;

// Object Model
using Daldaren.Interfaces;

using LormeNix.Utilities;
using ProgramSettings = LormeNix.DisplayProperties.ProgramSettings;


namespace Daldaren.UI
{
    using Math = System.Math; // parts 185/186 hold a namespace Daldaren.Math, which would hide System.Math here
    public abstract partial class DrawingView : BaseView, Daldaren.Interfaces.IGraphicalView, Daldaren.ServiceInterfaces.IView, Daldaren.Interfaces.IViewEx, IDraftModeStatusChangeObserver, IViewPropertiesUpdate
    {
        protected const bool debugViewPaint = false;

        /// <summary>
        /// Initializes the lifetime service for this object.
        /// </summary>
        public override Object InitializeLifetimeService()
        {
            // we choose to live for at least 5 minutes
            // if not used after 5 minutes then we the sponsor will release
            // There is no reason why someone should hold a reference to this object
            // for more that 5 mins.
            lease = (ILease)base.InitializeLifetimeService();
            // Lease properties may only be changed while the lease is still in its Initial state,
            // so the five-minute setup and the sponsor registration happen once, on the first
            // call.
            if (lease.CurrentState == LeaseState.Initial)
            {
                TimeSpan ts = new TimeSpan(0, 5, 0);
                lease.InitialLeaseTime = ts;
                // The sponsor renews the lease by the same five minutes each time the lease
                // manager asks it, so the view stays reachable while the sponsor stays registered;
                // OnClosing unregisters it.
                viewSponsor.RenewalTime = ts;
                lease.Register(viewSponsor);
            }
            // The base lease object is returned whether or not it was configured here.
            return lease;
        }
        /// <summary>
        /// Kept so OnClosing can unregister viewSponsor from it; it stays null if remoting never
        /// asked for a lifetime service.
        /// </summary>
        private ILease lease;
        private ClientSponsor viewSponsor = new ClientSponsor();


        #region Properties

        /// <summary>
        /// True while the view should keep tracking the best fit: OnPaint refits on every paint
        /// while it is set. Zooming, panning and SetScale clear it; ScaleForBestFit and a bookmark
        /// with BestFit set turn it back on.
        /// </summary>
        protected bool ScaleIsBestfit = true;

        /// <summary>
        /// True only while DrawOverlays runs, so IsBigEnoughToDraw can drop primitives that are not
        /// VisibleWhenTiny inside the small overlay drawings.
        /// </summary>
        protected bool CurrentlyDrawingOverlays { get { return currentlyDrawingOverlays; } }
        private bool currentlyDrawingOverlays;

        /// <summary>
        /// Becomes true only after AddEditorForms found at least one form from the router. While it
        /// is false, each activation asks the router again.
        /// </summary>
        private bool editorFormsLoaded         = false;
        /// <summary>
        /// Holds per-view copies of the router's editor forms; Dispose disposes those whose
        /// ParentView is this view.
        /// </summary>
        private List<Daldaren.Shared.DesignedDialogs.BaseEditorForm> baseEditFormCollection = new List<Daldaren.Shared.DesignedDialogs.BaseEditorForm> ();  

        /// <summary>
        /// World coordinates of the client area's top-left and bottom-right corners, captured by
        /// PaintDrawingView when not panning and passed to each overlay's Draw.
        /// </summary>
        private System.Drawing.PointF topLeft;
        private System.Drawing.PointF bottomRight;
        public System.Drawing.PointF TopLeft { get { return topLeft; } }
        public System.Drawing.PointF BottomRight { get { return bottomRight; } }

        /// <summary>
        /// The view's current switch tree data. It is dropped on close and can be swapped for
        /// savedSwitchData by RestoreSwitchTreeData.
        /// </summary>
        protected SwitchTreeData switchData;
        /// <summary>
        /// A single snapshot from SaveSwitchTreeData; a second save is ignored until
        /// RestoreSwitchTreeData consumes and clears it.
        /// </summary>
        private SwitchTreeData savedSwitchData;
        public SwitchTreeData VisibilitySwitchData { get { return switchData; } set { switchData = value; } }

        protected Dictionary<SwitchCategory, MultiStateTreeNode.CheckStatus> EntityNodeStatus { get { return entityNodeStatus; } }
        /// <summary>
        /// Status per entity category root node in the switch tree; GetEntityNodeStatus reports
        /// Indeterminate for categories that were never set.
        /// </summary>
        private Dictionary<SwitchCategory, MultiStateTreeNode.CheckStatus> entityNodeStatus =
                    new Dictionary<SwitchCategory, MultiStateTreeNode.CheckStatus>();

        public VisibilityChecker ViewVisibilityChecker { get { return visibilityChecker; } }
        /// <summary>
        /// Decides primitive visibility from the overall mask, per-entity switches and user
        /// overrides; drawing, hit preview and export all consult it.
        /// </summary>
        protected VisibilityChecker visibilityChecker = new VisibilityChecker();

        // accelerated display
        protected LockablePanZoomBitmap PanZoomBitmap => _panZoomBitmap;
        /// <summary>
        /// Shared between the UI thread, which stretches it onto the screen, and background tasks
        /// that render into it; access goes through LockedObject.
        /// </summary>
        private readonly LockablePanZoomBitmap _panZoomBitmap = new LockablePanZoomBitmap();
        /// <summary>
        /// World rectangle the pan/zoom bitmap covers, set by GenerateImage and used by
        /// DrawBackground as the bitmap's destination under the current transform.
        /// </summary>
        private RectangleF _panZoomWorldBounds = RectangleF.Empty;
        /// <summary>
        /// Pixel length of the bitmap's longer side for the configured detail level; an
        /// unrecognised level falls back to the medium size. For example, a 400 by 100 world at
        /// Medium gives an 8192 by 2048 bitmap.
        /// </summary>
        private int PanZoomPixelCount { get {
                switch (ProgramSettings.PanZoomProperties.DetailLevel) {
                    case PanZoomProperties.PanZoomDetailLevel.Low:       return _panZoomPixelCountLow;
                    case PanZoomProperties.PanZoomDetailLevel.Medium:    return _panZoomPixelCountMedium;
                    case PanZoomProperties.PanZoomDetailLevel.High:      return _panZoomPixelCountHigh;
                    case PanZoomProperties.PanZoomDetailLevel.UltraHigh: return _panZoomPixelCountUltraHigh;
                    default:                                             return _panZoomPixelCountMedium;
                }
            }
        }
        private readonly int _panZoomPixelCountLow = 4096;
        private readonly int _panZoomPixelCountMedium = 8192;
        private readonly int _panZoomPixelCountHigh = 12288;
        private readonly int _panZoomPixelCountUltraHigh = 20480;

        /// <summary>
        /// World distance that counts as a hit when selecting. PaintDrawingView sets it on every
        /// paint from the aperture size.
        /// </summary>
        public float WorldPointSelectionTolerance
        {
            get { return worldPointSelectionTolerance; }
            set { 
                worldPointSelectionTolerance = value;
                // The value is also pushed into HitTestDetail, so hit tests that read it from
                // there follow this view's latest paint.
                Daldaren.ServiceInterfaces.HitTestDetail.InternalSetTolerance(value);
            }
        }
        private float worldPointSelectionTolerance;

        /// <summary>
        /// Created on first access. Dispose disposes it and clears the field, so a later access
        /// builds a new one.
        /// </summary>
        public DrawingViewCursor InteractiveCursor
        {
            get
            {
                if (cursor == null)
                    cursor = new DrawingViewCursor(this);

                return cursor;
            }
        }
        private DrawingViewCursor cursor;

        internal VisualShortcutHandler VisualShortcutHandler { get { return visualShortcutHandler; } }
        private VisualShortcutHandler visualShortcutHandler;

        /// <summary>
        /// Control whose client area and Graphics serve all world/device conversions; the
        /// constructor sets it to the form itself.
        /// </summary>
        public System.Windows.Forms.Control DrawingSurface
        {
            get { return drawingSurface; }
            set { drawingSurface = value; }
        }
        private System.Windows.Forms.Control drawingSurface;

        /// <summary>
        /// During normal drawing every primitive passes; while overlays are being drawn only
        /// primitives flagged VisibleWhenTiny pass, which keeps the miniature overlay drawings
        /// uncluttered.
        /// </summary>
        protected virtual bool IsBigEnoughToDraw(Primitive prim) { return !currentlyDrawingOverlays || prim.VisibleWhenTiny; }

        /// <summary>
        /// Degrees of rotation applied by _setupAllTransforms after scaling, and stored in
        /// bookmarks.
        /// </summary>
        public float ViewRotation
        {
            get { return _viewRotation; }
            set { _viewRotation = value; }
        }
        private float _viewRotation;

        public System.Drawing.PointF ViewSign
        {
            // -1 or 1, default is 1
            set { _viewSign = value; }
            get { return _viewSign; }
        }
        /// <summary>
        /// Starts as (1, -1): X is kept and Y is negated, so world Y grows upward on screen. A Y
        /// value other than -1 makes DrawBuffer report a mirrored view, and with -1 the vertical
        /// scroll bar runs inverted.
        /// </summary>
        private System.Drawing.PointF _viewSign = new System.Drawing.PointF(1, -1);

        /// <summary>
        /// Sealed so that subclasses cannot change the view type this view reports.
        /// </summary>
        public sealed override ViewType ViewType { get { return base.ViewType; } }

        /// <summary>
        /// Copy of the constructor's enableDoubleBufferedDrawing flag. When it is false, the
        /// buffered graphics are never allocated and OnPaint draws straight onto the screen.
        /// </summary>
        private bool dbDrawing;
        private bool hasBeenActivated;
        /// <summary>
        /// Set by AreVisibilitySwitchesStale. The next idle pass that has buffer changes rebuilds
        /// only the level switch nodes and clears it, unless a full tree rebuild is also pending.
        /// </summary>
        protected bool areSwitchesStale;
        private bool needsPaint;
        /// <summary>
        /// Set by InvalidateView; the next UpdateBuffer empties both the buffer and the group
        /// lookup table before applying router changes, so the router's changes rebuild the drawing
        /// from scratch.
        /// </summary>
        private bool _flushPrimitivesBeforeNextUpdate;
        /// <summary>
        /// World rectangle of the drawing, refreshed from the buffer by idle updates, best-fit
        /// calculations and scroll bar updates. The transform's vertical translation uses its
        /// height.
        /// </summary>
        protected RectangleF worldBounds;
        /// <summary>
        /// Pixels per world unit before zoom. Best fit takes the smaller of the two axis ratios, so
        /// the whole drawing fits in the view.
        /// </summary>
        protected float currentScale;
        /// <summary>
        /// World point drawn at the centre of the view. Scroll bars, panning and zoom-about-mouse
        /// move it; bookmarks save it as the look-at point.
        /// </summary>
        protected PointF currentPanPosition;
        protected PointF currentLookAtPoint;
        private bool bestFitScaleRequested;
        internal HScrollBar hScrollBar;
        internal VScrollBar vScrollBar;
        /// <summary>
        /// True while a scroll bar drag or window pan is in progress. It skips overlays and the UCS
        /// symbol in PaintDrawingView and allows the bitmap fast path.
        /// </summary>
        private bool panningImage;
        /// <summary>
        /// World point under the cursor when window panning began; OnMouseMove shifts the pan so
        /// that this world point stays under the cursor.
        /// </summary>
        private PointF panningPrevious;
        /// <summary>
        /// Entity information shown as hover popups and highlights; mouse down or movement beyond
        /// the aperture clears it to null.
        /// </summary>
        private EntityInfo currentHoverOverInfo = EntityInfo.Empty;
        /// <summary>
        /// Time of the last wheel event that asked to change pan/zoom detail, used to ignore wheel
        /// events that arrive in quick succession.
        /// </summary>
        private DateTime _lastFastPanZoomChanged = DateTime.Now;

        #endregion

        #region Construction
        /// <summary>
        /// Defaults to double-buffered drawing.
        /// </summary>
        protected DrawingView(MainFrame parent, IViewRouter viewRouter, ViewType viewType, int tabOrderArg)
            : this(parent, viewRouter, viewType, tabOrderArg, true)
        {
        }

        /// <summary>
        /// Throws when the router is null or already serves another view, because one router feeds
        /// exactly one view.
        /// </summary>
        protected DrawingView(MainFrame parent, IViewRouter viewRouter, ViewType viewType, int tabOrderArg, bool enableDoubleBufferedDrawing)
            : base(parent, viewType, tabOrderArg, true)
        {
            if (viewRouter == null)
                throw new ArgumentNullException("viewRouter");
            // The message names both the new view's type and the type of the view already
            // subscribed to the router.
            if (viewRouter.IsSubscribed)
                throw new ArgumentException(
                    "When Constructing '" + this.GetType().Name + "': viewRouter was already subscribed to a view. The otherview is '" +
                    viewRouter.View?.GetType().Name + "'.");

            // Only sets a sizable border; styles and scroll bars are handled elsewhere.
            InitializeComponent();

            // Subscribing early lets the base class take router events before the form is shown;
            // SubscribeToViewRouter also flags a switch tree rebuild.
            SubscribeToViewRouter(viewRouter);

            MdiParent = null;
            MdiParent = parent;

            // Lets the main frame register the new view before its window state is decided.
            parent.ChildViewCreated(this);

            // Deactivation releases the pan/zoom bitmap memory, see SelectedView_Deactivate.
            Deactivate += new EventHandler(SelectedView_Deactivate);

            // A new view starts maximized unless another DrawingView already exists, in which case
            // it takes that view's window state, so the MDI children stay consistent.
            FormWindowState wstate = FormWindowState.Maximized;
            //The following if condition is used set the initial WindowState for the newly created window.
            //When the first window is opened the MdiChildren.Length will be 0, lateral window is going to be opened with initial window status as Maximized.
            //When a second window is opened the MdiChildren.Length will be the length of the opened windows.
            //Loop trough all the windows and find the first instance of the DrawingView that is not same as this form. This means the DrawingView is not currently opened or being opened.
            //Assign the found form windows windowstate to new form to be opened.
            if (parent.MdiChildren.Length != 0)
                for (int i = 0; i < parent.MdiChildren.Length; i++)
                {
                    if (parent.MdiChildren[i] is DrawingView && parent.MdiChildren[i] != this)
                    {
                        wstate = parent.MdiChildren[i].WindowState;
                        break;
                    }
                }

            WindowState = wstate;

            // The form draws onto itself; DrawingSurface can be pointed at another control later.
            drawingSurface = this;
            dbDrawing = enableDoubleBufferedDrawing;

            // Prevent extra Double Buffering because we manage our double buffering. All Painting To be Done In WmPaint. 
            // If this is not set the view will always flicker even if we successfully handle to remove flicker in our own way. 
            this.SetStyle(ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, false);
            // UserPaint sends all drawing through OnPaint, Opaque stops the background from being
            // erased first, and AllPaintingInWmPaint keeps painting inside WM_PAINT; together they
            // prevent a blank frame between paints.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);

            // visual icon shortcuts
            visualShortcutHandler = new VisualShortcutHandler(this);

            // Accelerated Display - Pan/Zoom Library
            CurrentDetailLevelAcceleratedDisplay = (
                ProgramSettings.PanZoomProperties.AcceleratedDisplay,
                ProgramSettings.PanZoomProperties.DetailLevel
            );
            // The settings tuple above goes through CurrentDetailLevelAcceleratedDisplay, which
            // starts a bitmap task or clears the bitmap only when a value differs from the field
            // defaults. The hotkeys are converted to Keys once here and again in
            // DisplayPropertiesUpdated.
            _acceleratedDisplayHotkey = KeysHelper.PanZoomHotkeyToKeys(ProgramSettings.PanZoomProperties.AcceleratedDisplayHotkey);
            _detailLevelHotkey = KeysHelper.PanZoomHotkeyToKeys(ProgramSettings.PanZoomProperties.DetailLevelHotkey);
        }
        /// <summary>
        /// While this key combination is held, DrawBuffer skips the bitmap fast path and draws full
        /// detail during pan or zoom.
        /// </summary>
        private Keys _acceleratedDisplayHotkey;
        /// <summary>
        /// While this key combination is held, wheel events change the pan/zoom detail level
        /// instead of zooming.
        /// </summary>
        private Keys _detailLevelHotkey;
        #endregion

        #region Drawing and Windows

        /// <summary>
        /// The cursor is released only when disposing managed state; scroll bars and editor forms
        /// are released on either path, and only if not already disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (cursor != null)
                {
                    cursor.Dispose();
                    cursor = null;
                }
            }
            if (hScrollBar != null && !hScrollBar.IsDisposed && !hScrollBar.Disposing)
                hScrollBar.Dispose();
            if (vScrollBar != null && !vScrollBar.IsDisposed && !vScrollBar.Disposing)
                vScrollBar.Dispose();

            // Walks the editor forms from the end and disposes only those parented to this view;
            // forms belonging to other views stay alive.
            if (editorFormsLoaded && baseEditFormCollection.Count > 0)
            {
                int index = baseEditFormCollection.Count - 1;

                while (index > -1)
                {
                    Form form = baseEditFormCollection[index];

                    if (form is Daldaren.Shared.DesignedDialogs.BaseEditorForm)
                    {
                        Daldaren.Shared.DesignedDialogs.BaseEditorForm editForm = form as Daldaren.Shared.DesignedDialogs.BaseEditorForm;

                        if (editForm.ParentView == this)
                            editForm.Dispose();
                    }

                    --index;
                }
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.FormBorderStyle = FormBorderStyle.Sizable; 
        }
        #endregion

        /// <summary>
        /// Static, so overlay visibility settings are shared by every drawing view; overlays are
        /// looked up in it by name.
        /// </summary>
        public static OverlaySettingsCollection OverlaySettingCollection     { get; set; } = new OverlaySettingsCollection();

        #region Drawing stuff
        // back/fore buffer for double buffered drawing

        protected bool DoubleBufferedDrawing
        {
            get { return dbDrawing; }
        }

        /// <summary>
        /// Marks the back buffer for a full repaint on the next OnPaint, and rebuilds both buffers
        /// when the client size (truncated to whole pixels) differs from the allocated size.
        /// Without double buffering it does nothing.
        /// </summary>
        protected void BackBufferInvalidate()
        {
            if (this.dbDrawing)
            {
                this._backBufferDirty = true;

                RectangleF drawingSpace = GetDrawingSpace();
                if (((int)drawingSpace.Width != _backBufferRect.Width) || ((int)drawingSpace.Height != _backBufferRect.Height))
                    BackBufferRecreate();
            }
        }

        /// <summary>
        /// Created on first use and only when double buffering is on, so single-buffered views
        /// never allocate one.
        /// </summary>
        private BufferedGraphicsContext BufferedDrawingContext
        {
            get
            {
                if (_bufferedDrawingContext == null && dbDrawing == true)
                    _bufferedDrawingContext = new BufferedGraphicsContext();
                return _bufferedDrawingContext;
            }
        }

        /// <summary>
        /// Disposes both buffers but keeps the context so it can allocate new buffers after a
        /// resize.
        /// </summary>
        private void BackBufferRelease()
        {
            if (_backBufferGraphics != null)
            {
                _backBufferGraphics.Dispose();
                _backBufferGraphics = null;
                
            }
            if (_foreBufferGraphics != null)
            {
                _foreBufferGraphics.Dispose();
                _foreBufferGraphics = null;
            }
        }

        /// <summary>
        /// Also disposes the context; OnClosing uses it for final cleanup.
        /// </summary>
        private void BackBufferDispose()
        {
            BackBufferRelease();

            if (_bufferedDrawingContext != null)
            {
                _bufferedDrawingContext.Dispose();
                _bufferedDrawingContext = null;
            }
        }

        /// <summary>
        /// Allocates a back buffer and a fore buffer matching the drawing space. A zero-sized area,
        /// for example a minimized window, leaves both null, and OnPaint then paints directly onto
        /// the screen.
        /// </summary>
        private void BackBufferRecreate()
        {
            if (dbDrawing)
            {
                BackBufferRelease();
               
                var rect = GetDrawingSpace();
                Rectangle rect2 = new Rectangle(0, 0, (int)rect.Width, (int)rect.Height);

                if (rect2.Width > 0 && rect2.Height > 0)
                {
                    // Remembered so BackBufferInvalidate can detect a size change by comparing
                    // against the drawing space.
                    _backBufferRect = rect2;

                    using (var baseGraph = this.CreateGraphics())
                    {
                        // NOTE: The DrawingContext.MaximumBufferSize must be increased by one to as the the rect has to be offset by one due to the vector2d calculations not working correctly.
                        // At the time of calling the Allocate method it attempts to create a bitmap of the Maximum Buffer Size, thus it is required that it be larger then the size of the graphics.
                        // If it is larger then the max size of the drawing context then and an IndexOutOfBounds is thrown in GraphicsUnsafeNativeMethods.DrawImage.
                        Size maxSize = new Size(rect2.Width + 1, rect2.Height + 1);

                        // Check that this is larger then the maximum buffer size. This must be done prior to calling _backBufferGraphics = BufferedDrawingContext.Allocate() as
                        // an error will be thrown if the maximum buffer size is increased after the allocation.
                        if (this.BufferedDrawingContext.MaximumBuffer != maxSize)
                            this.BufferedDrawingContext.MaximumBuffer = maxSize;

                        // The back buffer holds the expensive primitive drawing and is only
                        // repainted when dirty.
                        _backBufferGraphics = BufferedDrawingContext.Allocate(baseGraph, rect2);

                        // The fore buffer receives a copy of the back buffer on each paint plus
                        // the hover popups, cursor and shortcut images, so those can change
                        // without redrawing primitives.
                        _foreBufferGraphics = BufferedDrawingContext.Allocate(baseGraph, rect2);
                    }
                }
            }
        }

        /// <summary>
        /// Allocates lazily; null means double buffering is off or the window has no area.
        /// </summary>
        private BufferedGraphics BackBufferGraphics
        {
            get
            {
                if (_backBufferGraphics == null && dbDrawing == true)
                    BackBufferRecreate();
                return _backBufferGraphics;
            }
        }

        private BufferedGraphics ForeBufferGraphics
        {
            get
            {
                if (_foreBufferGraphics == null && dbDrawing == true)
                    BackBufferRecreate();
                return _foreBufferGraphics;
            }
        }

        /// <summary>
        /// Buffer state: the context owns the memory for both BufferedGraphics instances.
        /// _backBufferDirty starts true so the first paint draws the primitives.
        /// </summary>
        private BufferedGraphicsContext _bufferedDrawingContext = null;
        private Rectangle _backBufferRect;
        private BufferedGraphics _backBufferGraphics = null;
        private BufferedGraphics _foreBufferGraphics = null;
        private bool _backBufferDirty = true;

        /// <summary>
        /// Cleared at the start of every idle pass so UpdateBuffer asks the router for changes;
        /// OnPaint draws only while it is true.
        /// </summary>
        private bool isBufferUptodate = true;
        /// <summary>
        /// float.MinValue means the view has never been fitted; OnPaint then runs best fit, and
        /// DoZoom refuses to step from it because the sum stays out of range.
        /// </summary>
        protected float currentZoomValue = float.MinValue;

        /// <summary>
        /// Top-level primitives shown by this view; group primitives inside it are indexed by
        /// entity ID in alreadyFoundGroupPrimitives.
        /// </summary>
        protected Daldaren.Shared.DrawingPrimitives.DrawingBuffer drawingbuffer = new Daldaren.Shared.DrawingPrimitives.DrawingBuffer(Daldaren.Shared.DrawingPrimitives.PrimitiveBuffer.ContextType.View);

        /// <summary>
        /// Pulls pending primitive changes from the router when the view is visible and marked out
        /// of date. Returns true whenever the router reported at least one change, because
        /// UpdateDrawingBuffer returns true.
        /// </summary>
        protected virtual bool UpdateBuffer()
        {
            bool changed = false;

            if (this.Visible && !IsBufferUptodate)
            {

                if (_flushPrimitivesBeforeNextUpdate)
                {
                    // The lookup table is emptied together with the buffer; stale entries would
                    // otherwise make AddToDrawingBuffer treat re-added entities as changes to
                    // primitives no longer in the buffer.
                    alreadyFoundGroupPrimitives.Clear();
                    drawingbuffer.Clear();
                    _flushPrimitivesBeforeNextUpdate = false;
                }

                StatusListener.UpdateStatus(ViewType.ToString() + " update DrawingBuffer");

                IsBufferUptodate = true;

                if (ViewRouter != null)
                {
                    PrimitiveChangeBuffer changes = ViewRouter.GetDrawingBuffer();
                    if (changes.Count > 0)
                        changed = UpdateDrawingBuffer(changes);
                }
            }

            return changed;
        }

        /// <summary>
        /// Called on application idle. It forces a buffer poll, refreshes when the drawing changed,
        /// a refit was requested or visible overlays need updating, and then rebuilds switch tree
        /// nodes as needed.
        /// </summary>
        public override void OnAppIdleBufferUpdate()
        {
            isBufferUptodate = false;
            base.OnAppIdleBufferUpdate();

            bool changed = UpdateBuffer();
            if (changed || forceBestFitScaleUpdate || OverlaysExistAndShouldBeUpdated())
            {
                OverlaysRequireUpdate = false;
                RectangleF bounds = GetDrawingBufferWorldBounds();
                // worldBounds is replaced when the drawing's extent moved or a refit was forced;
                // the refit request is consumed here. The next OnPaint refits when ScaleIsBestfit
                // is set.
                if (worldBounds != bounds || forceBestFitScaleUpdate)
                {
                    worldBounds = bounds;
                    forceBestFitScaleUpdate = false;
                }
                DoRefresh();
            }

            if (changed || needSwitchTreeUpdate)
            {
                // Brackets the node changes so the switch tree is updated as one batch.
                MainFrm.SwitchTree.BeginUpdate();
                bool refreshNodes = false;
                // A full rebuild takes precedence; the level-only update runs only when no full
                // rebuild was pending.
                if (needSwitchTreeUpdate)
                {
                    needSwitchTreeUpdate = false;
                    UpdateSwitchesTree(false);
                    refreshNodes = true;
                }
                else if (areSwitchesStale)
                {
                    areSwitchesStale = false;
                    UpdateLevelSwitchNodes();
                    refreshNodes = true;
                }

                if (refreshNodes)
                    MainFrm.VisibilitySwitches.RefreshSwitchNodes();

                MainFrm.SwitchTree.EndUpdate();
            }
        }
        
        protected bool BestFitScaleRequested
        {
            get { return bestFitScaleRequested; }
            set { bestFitScaleRequested = value; }
        }

        /// <summary>
        /// The live buffer, not a copy; callers see later changes.
        /// </summary>
        public Daldaren.Shared.DrawingPrimitives.DrawingBuffer DrawingBuffer { get { return this.drawingbuffer; } }

        /// <summary>
        /// Draws either the prerendered pan/zoom bitmap or the full primitive buffer onto grfx,
        /// whose transforms must already be set. Nothing is drawn without a buffer or switch data.
        /// </summary>
        protected virtual void DrawBuffer(Graphics grfx)
        {
            // Stretches the pan/zoom bitmap over _panZoomWorldBounds in world coordinates, so it
            // follows the current pan and zoom without re-rendering.
            void DrawBackground()
            {
                CompositingMode savedCompositingMode = grfx.CompositingMode;
                InterpolationMode savedInterpolationMode = grfx.InterpolationMode;

                try {
                    // SourceCopy and nearest-neighbour sampling keep this stretch cheap while the
                    // user is dragging or zooming.
                    grfx.CompositingMode = CompositingMode.SourceCopy;
                    grfx.InterpolationMode = InterpolationMode.NearestNeighbor;
                    using (var imageAttributes = new ImageAttributes())
                    {
                        // TileFlipXY makes GDI+ sample mirrored pixels past the image edge, which
                        // avoids a faint border when the image is scaled.
                        imageAttributes.SetWrapMode(WrapMode.TileFlipXY);

                        PointF bitmapLeftUpCorner = new PointF(_panZoomWorldBounds.X, _panZoomWorldBounds.Y);
                        PointF bitmapRightUpCorner = new PointF(_panZoomWorldBounds.X + _panZoomWorldBounds.Width, _panZoomWorldBounds.Y);
                        PointF bitmapLeftDownCorner = new PointF(_panZoomWorldBounds.X, _panZoomWorldBounds.Y + _panZoomWorldBounds.Height);
                        // DrawImage takes the destination as upper-left, upper-right and
                        // lower-left corners; the fourth corner follows from these three.
                        PointF[] destinationPoints = new PointF[] { bitmapLeftUpCorner, bitmapRightUpCorner, bitmapLeftDownCorner };

                        // An OverflowException from drawing with extreme coordinates skips the
                        // bitmap for this frame only.
                        try {
                            using (var lockedBitmap = PanZoomBitmap.LockedObject) {
                                Bitmap bitmap = (Bitmap)lockedBitmap;
                                RectangleF srcRectangle = new RectangleF(0f, 0f, bitmap.Width, bitmap.Height);
                                grfx.DrawImage(bitmap, destinationPoints, srcRectangle, GraphicsUnit.Pixel, imageAttributes);
                            }
                        } catch (OverflowException) { }              
                    }
                } finally {
                    grfx.CompositingMode = savedCompositingMode;
                    grfx.InterpolationMode = savedInterpolationMode;
                }
            }

            // Full-detail path: draws every visible primitive, then resets the pen and brush
            // caches kept for the DrawingView target.
            void DrawForeground()
            {
                DrawingInfo drawInfo = new DrawingInfo(this.BackColor) { GraphicsTarget = GraphicsTarget.DrawingView };

                DrawBuffer(grfx, drawInfo);

                ResourceCache<Pen, CachedPenInfo, CachedPen, PenCache.Key, PenCache.KeyComparer>.ResetAndClearResources(drawInfo.GraphicsTarget);
                ResourceCache<Brush, CachedBrushInfo, CachedBrush, BrushCache.Key, BrushCache.KeyComparer>.ResetAndClearResources(drawInfo.GraphicsTarget);
            }

            // The bitmap is used only when the subclass enables fast drawing, a pan or zoom is in
            // progress, the accelerated-display hotkey is not held, the setting is on, and the
            // bitmap is finished and not in its default state; otherwise the full drawing is
            // produced.
            if (drawingbuffer != null && VisibilitySwitchData != null) {
                if (EnableFastDrawing) {
                    if ((panningImage || zoomingImage) && (_acceleratedDisplayHotkey == Keys.None || ModifierKeys != _acceleratedDisplayHotkey) && ProgramSettings.PanZoomProperties.AcceleratedDisplay && !PanZoomBitmap.IsDrawing && !PanZoomBitmap.IsDefault) {
                        DrawBackground();
                        return;
                    }
                }
                DrawForeground();
            }
        }

        /// <summary>
        /// Fills drawInfo with the target, visibility callback, flags, visible bounds, mirroring
        /// and rotation, then draws the buffer followed by the shortcut primitives. An exception
        /// thrown while drawing is discarded, leaving whatever was drawn so far.
        /// </summary>
        private void DrawBuffer(Graphics grfx, DrawingInfo drawInfo)
        {
            drawInfo.Grfx = grfx;
            drawInfo.VisibilityCheckCallback = IsVisible;
            drawInfo.Panning = panningImage;
            drawInfo.DrawFlags = DrawingInfo.DrawModifiers.CheckVisiblity | DrawingInfo.DrawModifiers.UpdateBoundingRect;
            drawInfo.VisibleBounds = grfx.VisibleClipBounds;
            // Mirrored exactly when the Y sign is not -1, because the default sign already flips Y
            // to make world Y point upward.
            drawInfo.MirrorView = _viewSign.Y != -1;
            drawInfo.ViewRotation = _viewRotation;

            try {              

                drawingbuffer.Draw(drawInfo);
                this.VisualShortcutHandler.DrawPrimitives(drawInfo);

            } catch {}
        }
        #endregion

        /// <summary>
        /// Renders the whole drawing at best fit into an image written to stream. The on-screen
        /// scale and pan stay as they are because local copies are used, but worldBounds is
        /// refreshed. Returns false when the view or buffer is gone or the metafile cannot be
        /// created.
        /// </summary>
        public virtual bool SaveImageToStream(Stream stream, ImageFormat frmt, Daldaren.Interfaces.ImageSize size)
        {
            if (this.IsDisposed || DrawingSurface.IsDisposed || drawingbuffer == null)
                return false;

            worldBounds = GetDrawingBufferWorldBounds();

            RectangleF clipBounds = new RectangleF(0, 0, 0, 0);

            // The longer side gets 4800 pixels for Max and 1024 otherwise, and the shorter side
            // keeps the world aspect ratio; a 300 by 100 world at the smaller size gives 1024 by
            // about 341.
            int resolution = size == Interfaces.ImageSize.Max ? 4800 : 1024;
            if (worldBounds.Width > worldBounds.Height)
            {
                clipBounds.Width = (float)resolution;
                clipBounds.Height = (float)((resolution * (worldBounds.Height / worldBounds.Width)));
            }
            else
            {
                clipBounds.Height = (float)resolution;
                clipBounds.Width = (float)((resolution * (worldBounds.Width / worldBounds.Height)));
            }
            System.Drawing.Image image = null;
            Graphics surfaceGraphics = DrawingSurface.CreateGraphics();
            if (frmt == ImageFormat.Emf)  // Corel Draw 10 can open .emfs
            {
                // The metafile is created against the screen device context so it gets that
                // device's resolution; the DC must be released on both paths before the Graphics
                // is disposed.
                IntPtr hdc = surfaceGraphics.GetHdc();
                // The result must be saved from the metafile and NOT image.
                try
                {
                    // A metafile bound to the stream records everything drawn into it straight to
                    // that stream, which is why the Save call further down is skipped for EMF.
                    image = new Metafile(stream, hdc);
                }
                catch (System.Runtime.InteropServices.ExternalException)
                {
                    // restore visibility switches.
                    ViewRouter.RestoreVisibilitySwitches(false);
                    System.Windows.Forms.MessageBox.Show("Could not construct Metafile successfully.\nPossible incompatibility with graphics display.\nTry a different resolution or mode.", "DaldaRen - SaveImage");
                    surfaceGraphics.ReleaseHdc(hdc);
                    surfaceGraphics.Dispose();
                    return false;
                }
                surfaceGraphics.ReleaseHdc(hdc);

            }
            else
                image = new Bitmap((int)clipBounds.Width, (int)clipBounds.Height);

            surfaceGraphics.Dispose();

            using (image)
            {
                using (Graphics grfx = Graphics.FromImage(image))
                {
                    grfx.PageUnit = GraphicsUnit.Pixel;

                    // The clip defines the off-screen visible area, which SetScaleForBestfit and
                    // _setupAllTransforms read from VisibleClipBounds.
                    grfx.SetClip(clipBounds);

                    float currentScaleLocal = 1f;
                    float currentZoomValueLocal = 0f;
                    PointF currentLookAtLocal = new PointF(0,0), currentPanPositionLocal = new PointF(0,0);

                    // Best fit against the image's clip, then transforms with the default 0.98
                    // factor, which leaves a small margin around the drawing.
                    SetScaleForBestfit(grfx, ref currentScaleLocal, ref currentZoomValueLocal, ref currentLookAtLocal, ref currentPanPositionLocal);

                    SetupAllTransforms(grfx, ref currentScaleLocal, ref currentZoomValueLocal, ref currentLookAtLocal, ref currentPanPositionLocal);

                    // White fill over the visible area, so exported images do not take the view's
                    // background colour.
                    grfx.FillRectangle(Brushes.White, grfx.VisibleClipBounds);

                    DrawBuffer(grfx);
                }

                if (frmt != ImageFormat.Emf)
                    image.Save(stream, frmt);
            }
            return true;
        }

        /// <summary>
        /// Exports the visible primitives to a DXF/DWG file through DXFObject, filtered by this
        /// view's visibility checker; nothing happens without a buffer.
        /// </summary>
        public virtual void SaveDXFDWG(SaveAsDXFArgs args)
        {
            if (drawingbuffer != null)
            {
                worldBounds = GetDrawingBufferWorldBounds();

                new Daldaren.DXFObject.DXFObject().SaveViewAs(args.FileName, drawingbuffer, ViewRouter, Daldaren.DXFObject.ExportSelectionType.Visible, ViewVisibilityChecker);
            }
        }

        private static readonly object _generateImageLock = new object();

        /// <summary>
        /// Waits for all earlier pan/zoom tasks. A cancelled task surfaces as TaskCanceledException
        /// inside the AggregateException and is not logged; other inner failures are traced; a
        /// disposed wait handle is ignored.
        /// </summary>
        internal static void WaitForTasks(Task[] tasks)
        {
            try
            {
                Task.WaitAll(tasks);
            }
            catch (ObjectDisposedException) { }
            catch (AggregateException ae)
            {
                foreach (Exception ie in ae.InnerExceptions.Where(ie => !(ie is TaskCanceledException)))
                    Trace.TraceError(ie.ToString());
            }
        }

        /// <summary>
        /// Runs on a thread-pool task. It sizes the pan/zoom bitmap to the drawing's aspect ratio,
        /// renders every primitive into it at best fit and flags the result as finished only if no
        /// cancellation arrives during drawing.
        /// </summary>
        private void GenerateImage(CancellationToken cancellationToken)
        {
            if (this.IsDisposed || DrawingSurface.IsDisposed || drawingbuffer == null) {
                return;
            }

            // A fresh bounds calculation. An empty result leaves the bitmap untouched and marks
            // nothing.
            _panZoomWorldBounds = CalcDrawingBufferWorldBounds();
            if (_panZoomWorldBounds.IsEmpty) {
                return;
            }

            // Gives the longer world side pixelCount pixels and scales the other side by the
            // aspect ratio; a 400 by 100 world with 8192 pixels gives 8192 by 2048.
            RectangleF GetClipBounds(RectangleF wb, int pixelCount) {
                RectangleF clipBounds = new RectangleF(0, 0, 0, 0);
                if (wb.Width > wb.Height) {
                    clipBounds.Width = pixelCount;
                    clipBounds.Height = pixelCount * (wb.Height / wb.Width);
                } else {
                    clipBounds.Height = pixelCount;
                    clipBounds.Width = pixelCount * (wb.Width / wb.Height);
                }
                return clipBounds;
            }

            // The bitmap lock is held for the whole render, so the UI thread's DrawBackground
            // cannot read a half-resized bitmap.
            using (var lockedBitmap = PanZoomBitmap.LockedObject) {
                RectangleF clipBounds = GetClipBounds(_panZoomWorldBounds, PanZoomPixelCount);
                PanZoomBitmap.ReSize(clipBounds.Width, clipBounds.Height);
                Bitmap bitmap = (Bitmap)lockedBitmap;
                using (var grfx = Graphics.FromImage(bitmap)) {
                    // IsDrawing keeps DrawBuffer on the full-detail path while this render runs;
                    // the finally block resets it even when returning early.
                    PanZoomBitmap.IsDrawing = true;
                    try {
                        grfx.PageUnit = GraphicsUnit.Pixel;
                        grfx.SmoothingMode = SmoothingMode.AntiAlias;
                        grfx.PageScale = 1f;
                        // Pixel units are set first for the resize, then model units so best fit
                        // measures the clip in the same units the screen uses.
                        grfx.PageUnit = drawingbuffer.ModelUnits;

                        float currentScaleLocal = 1f;
                        float currentZoomValueLocal = 0f;
                        PointF currentLookAtLocal = new PointF(0, 0), currentPanPositionLocal = new PointF(0, 0);

                        // forceCalculation makes best fit use freshly calculated bounds; the
                        // pan/zoom transforms use scale factor 1 and skip the Y flip, and
                        // DrawBackground's corner mapping puts the image back the right way on
                        // screen.
                        SetScaleForBestfit(grfx, ref currentScaleLocal, ref currentZoomValueLocal, ref currentLookAtLocal, ref currentPanPositionLocal, true);

                        SetupPanZoomTransforms(grfx, ref currentScaleLocal, ref currentZoomValueLocal, ref currentLookAtLocal, ref currentPanPositionLocal);

                        grfx.Clear(this.BackColor);
                        // IsDirty stays false while drawing; it turns true only after a complete,
                        // uncancelled draw, which is what CreatePanZoomBitmapTask's drawOnlyOnce
                        // check tests.
                        this.PanZoomBitmap.IsDirty = false;

                        if (cancellationToken.IsCancellationRequested)
                            return;

                        DrawingInfo info = new DrawingInfo(this.BackColor) { GraphicsTarget = GraphicsTarget.DrawingViewPanZoomBitmap };

                        DrawBuffer(grfx, info);

                        if (cancellationToken.IsCancellationRequested) {
                            // A cancelled draw is wiped so a partial image is not shown; the next
                            // task repaints it.
                            grfx.Clear(this.BackColor);
                            this.PanZoomBitmap.IsDirty = false;
                            return;
                        }

                        this.PanZoomBitmap.IsDirty = true;

                        ResourceCache<Pen, CachedPenInfo, CachedPen, PenCache.Key, PenCache.KeyComparer>.ResetAndClearResources(info.GraphicsTarget);
                        ResourceCache<Brush, CachedBrushInfo, CachedBrush, BrushCache.Key, BrushCache.KeyComparer>.ResetAndClearResources(info.GraphicsTarget);
                    } finally {
                        this.PanZoomBitmap.IsDrawing = false;
                    }
                }
            }
        }

        /// <summary>
        /// Serializes the cancel-and-queue sequence when several threads request a new bitmap at
        /// once.
        /// </summary>
        private readonly object _createPanZoomBitmapLock = new object();
        /// <summary>
        /// Token sources of tasks not yet cancelled; each new request cancels and drains all of
        /// them.
        /// </summary>
        private readonly ConcurrentQueue<CancellationTokenSource> _cancellationTokens = new ConcurrentQueue<CancellationTokenSource>();
        /// <summary>
        /// Tasks started so far; each new task waits for these before drawing, so renders into the
        /// bitmap run one after another.
        /// </summary>
        private readonly List<System.Threading.Tasks.Task> _previousTasks = new List<System.Threading.Tasks.Task>();

        /// <summary>
        /// Cancels any pending renders and starts a new one chained after them. It does nothing
        /// when fast drawing or accelerated display is off, and with drawOnlyOnce it also does
        /// nothing if a finished bitmap exists.
        /// </summary>
        private void CreatePanZoomBitmapTask(bool drawOnlyOnce = false)
        {
            if (!EnableFastDrawing || !CurrentAcceleratedDisplay) {
                return;
            }
            if (drawOnlyOnce && PanZoomBitmap.IsDirty) {
                return;
            }
            void CancelPreviousTasks() {
                while (_cancellationTokens.TryDequeue(out CancellationTokenSource cancelTokenSource)) {
                    try {
                        // A source whose task already finished has been disposed by that task;
                        // Cancel then throws ObjectDisposedException, which the catch absorbs.
                        cancelTokenSource.Cancel();
                        cancelTokenSource.Dispose();
                    } catch (ObjectDisposedException) {}
                }
            }

            lock (_createPanZoomBitmapLock) {
                CancelPreviousTasks();
                var cancellationSource = new CancellationTokenSource();
                _cancellationTokens.Enqueue(cancellationSource);
                // Snapshot of the earlier tasks for the new task to wait on; the list is then
                // reset so it holds only the new task.
                var previousTasks = _previousTasks.ToArray();
                _previousTasks.Clear();
                Action<CancellationTokenSource, System.Threading.Tasks.Task[]> generateImageAction = (cSource, pTasks) => {
                    // WaitForTasks does not throw for cancelled or failed earlier tasks, so this
                    // task still draws.
                    WaitForTasks(pTasks.ToArray());
                    try {
                        var cancellationToken = cSource.Token;
                        // A request arriving while this task waited has already cancelled its
                        // source, so only the newest request actually draws.
                        if (!cancellationToken.IsCancellationRequested) {
                            GenerateImage(cancellationToken);
                        }
                    } finally {
                        cSource.Dispose();
                    }
                };
                // Passing the token to Task.Run means a task cancelled before it starts never runs
                // its body.
                _previousTasks.Add(
                    System.Threading.Tasks.Task.Run(() => generateImageAction(cancellationSource, previousTasks), cancellationSource.Token)
                );
            }
        }

        /// <summary>
        /// Paints the full view into grfx: clears it, sets the screen transforms, draws primitives
        /// and, unless panning, overlays and the UCS symbol. Then it sets the selection tolerance
        /// to the world length of the aperture.
        /// </summary>
        protected virtual void PaintDrawingView(Graphics grfx)
        {
            grfx.Clear(this.BackColor);
            Screen_SetupAllTransforms(grfx);

            DrawBuffer(grfx);

            if (!panningImage)
            {
                // The client corners mapped back to world coordinates give the visible world
                // rectangle that overlays receive.
                PointF[] points = new PointF[] { new PointF(0, 0), new PointF(DrawingSurface.Width, DrawingSurface.Height) };

                TransformPoints(grfx, CoordinateSpace.World, points);

                topLeft = new PointF(points[0].X, points[0].Y);
                bottomRight = new PointF(points[1].X, points[1].Y);
                DrawOverlays(grfx);
                DrawUCSSymbol(grfx);
            }

            // Tolerance is the world distance between device points aperture pixels apart; with a
            // 10 pixel aperture at 2 pixels per world unit it is 5 world units.
            int aperatureSize = GetViewAperatureSize();

            PointF p1 = DPtoWP(grfx, new Point(0, 0));
            PointF p2 = DPtoWP(grfx, new Point(aperatureSize, 0));

            this.WorldPointSelectionTolerance = (float)Math.Sqrt(
                Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2));
        }

        /// <summary>
        /// Aperture in pixels from the main frame's view properties, or 10 when none are available.
        /// </summary>
        virtual protected int GetViewAperatureSize()
        {
            int result = 10;

            LormeNix.DisplayProperties.ViewProperties vp = base.MainFrm.ViewProperties;
            if (vp != null)
                result = vp.ApertureSize;

            return result;
        }

        public override void OnAppIdleUIUpdate()
        {
            base.OnAppIdleUIUpdate();
        }

        /// <summary>
        /// The client rectangle starts at (0, 0), so passing Right and Bottom as width and height
        /// gives the client size unchanged.
        /// </summary>
        protected virtual RectangleF GetDrawingSpace()
        {
            Rectangle rectangle = this.ClientRectangle;

            return new RectangleF(rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);
        }

        /// <summary>
        /// Uses the view's own scale, zoom and pan fields, so what is drawn matches DPtoWP, WPtoDP
        /// and the scroll bars.
        /// </summary>
        internal void Screen_SetupAllTransforms(Graphics grfx)
        {
            _setupAllTransforms(true, grfx, ref currentScale, ref currentZoomValue, ref currentLookAtPoint, ref currentPanPosition);
        }

        /// <summary>
        /// For off-screen targets; the centre comes from the target's clip rather than the window,
        /// with a 0.98 factor leaving a margin.
        /// </summary>
        private void SetupAllTransforms(Graphics grfx, ref float currentScale, ref float currentZoomValue, ref PointF currentLookAtPoint, ref PointF currentPanPosition, float scaleMult = 0.98f)
        {
            _setupAllTransforms(false, grfx, ref currentScale, ref currentZoomValue, ref currentLookAtPoint, ref currentPanPosition, scaleMult);
        }

        /// <summary>
        /// For the pan/zoom bitmap: no margin factor and no Y flip.
        /// </summary>
        private void SetupPanZoomTransforms(Graphics grfx, ref float currentScale, ref float currentZoomValue, ref PointF currentLookAtPoint, ref PointF currentPanPosition)
        {
            _setupAllTransforms(false, grfx, ref currentScale, ref currentZoomValue, ref currentLookAtPoint, ref currentPanPosition, 1.0f, true);
        }

        /// <summary>
        /// Builds the world-to-page transform: scale by currentScale times two to the power
        /// currentZoomValue times scaleMult, rotate, optionally flip, shift by the world height,
        /// then move the pan position to the target's centre. For example, scale 2 at zoom 1 with
        /// factor 0.98 gives 3.92 pixels per world unit.
        /// </summary>
        private void _setupAllTransforms(bool screenOnly, Graphics grfx, ref float currentScale, ref float currentZoomValue, ref PointF currentLookAtPoint, ref PointF currentPanPosition, float scaleMult = 0.98f, bool skipYAxisFlip = false)
        {
            // Clear all transformations, set page uni to the buffers
            grfx.ResetTransform();
            grfx.PageScale = 1;
            // Page units come from the buffer, so world units map straight onto the buffer's model
            // units.
            grfx.PageUnit = drawingbuffer.ModelUnits;

            // Target Screen center
            RectangleF boundaryBox = GetDrawingSpace();
            if (!screenOnly)
                boundaryBox = grfx.VisibleClipBounds;
            PointF[] points = new PointF[2] { new PointF(boundaryBox.Left, boundaryBox.Top), new PointF(boundaryBox.Right, boundaryBox.Bottom) };
            // Midpoint of the target area; for an 800 by 600 client it is (400, 300). The pan
            // position is moved here at the end.
            float viewWidth = (points[1].X + points[0].X) / 2;
            float viewHeight = (points[1].Y + points[0].Y) / 2;

            // Zoom is exponential in base 2: a zoom of 1 doubles the scale, -1 halves it, and a
            // step of 0.2 changes it by about 1.149.
            float zoomFactor = (float)Math.Pow(0.5, Math.Abs(currentZoomValue));
            if (currentZoomValue > 0)
                zoomFactor = 1 / zoomFactor;

            float finalScale = Math.Abs(currentScale * zoomFactor * scaleMult);

            // A non-finite or near-zero scale is skipped, leaving the unscaled transform instead
            // of a degenerate matrix.
            if (FloatingPointExtensions.IsSensibleValue(finalScale))
                if (finalScale > 1e-14f)
                    grfx.ScaleTransform(finalScale, finalScale);

            grfx.RotateTransform(_viewRotation);

            if (!skipYAxisFlip)
                grfx.ScaleTransform(_viewSign.X, _viewSign.Y);

            // Prepended after the flip, so the flipped Y range lands back in positive page space;
            // this uses worldBounds, so that field must be current before transforms are set.
            grfx.TranslateTransform(0, worldBounds.Height);

            PointF[] latpnts = new PointF[] { currentPanPosition };

            // The pan position is run through the transform built so far, giving its page position
            // before centring.
            TransformPoints(grfx, CoordinateSpace.Page, latpnts);

            float lookAtX = latpnts[0].X;
            float lookAtY = latpnts[0].Y;

            // Appended so this shift happens in page space and places the pan position exactly at
            // the centre.
            grfx.TranslateTransform(-lookAtX + viewWidth, -lookAtY + viewHeight, MatrixOrder.Append);
        }


        /// <summary>
        /// Sets up transforms for printing at 1:1 in inches: world Y runs up from the bottom of the
        /// page, the page is centred in the printable area, and world units are converted to
        /// inches.
        /// </summary>
        protected void Printer_SetupAllTransforms(Graphics grfx, System.Drawing.SizeF actualPageSize)
        {
            // Clear all transformations, set page uni to the buffers
            grfx.ResetTransform();
            grfx.PageScale = 1;
            grfx.PageUnit = GraphicsUnit.Inch;

            // Target Screen center to center of the page
            RectangleF boundaryBox = grfx.VisibleClipBounds;

            // Need this to position drawing from the bottom of the paper
            grfx.ScaleTransform(1, -1);
            // Prepended to the flip, so world y maps to page y as (page height minus y), putting
            // world Y zero at the bottom edge of the paper.
            grfx.TranslateTransform(0, -actualPageSize.Height);

            // Half the difference between the printable area and the page size; a 8 inch printable
            // width on an 8.5 inch page gives -0.25.
            float viewWidth = (boundaryBox.Width - actualPageSize.Width) / 2;
            float viewHeight = (boundaryBox.Height - actualPageSize.Height) / 2;

            grfx.TranslateTransform(viewWidth, viewHeight, MatrixOrder.Append);

            // Inches per internal unit: if one inch were 12 internal units, a would be 1/12. It is
            // prepended, so world coordinates are converted before the flip and centring.
            float a = 1 / ViewRouter.Units.DistanceToInternal(1, LengthUnits.Inches);

            grfx.ScaleTransform(a, a);
        }

        /// <summary>
        /// Shows zoomBounds filling the view: resets zoom to 0, derives the scale from the bounds
        /// and centres on them, which also ends best-fit tracking.
        /// </summary>
        public virtual void SetScale(RectangleF zoomBounds)
        {
            ScaleIsBestfit = false;

            if (this.drawingbuffer != null)
            {
                currentScale = CalculateCurrentScale(zoomBounds);
                currentZoomValue = 0;
                currentPanPosition = currentLookAtPoint = new PointF(
                    (zoomBounds.Left + zoomBounds.Right) / 2,
                    (zoomBounds.Top + zoomBounds.Bottom) / 2
                );
                UpdateScrollBars();
                DoRefresh();
            }
        }

        /// <summary>
        /// The smaller axis ratio keeps both dimensions inside the view; an 800 by 600 view on 200
        /// by 100 bounds gives ratios 4 and 6, so 4.
        /// </summary>
        private float CalculateCurrentScale(RectangleF zoomBounds)
        {
            float scaleX = GetDrawingSpace().Width / zoomBounds.Width,
                  scaleY = GetDrawingSpace().Height / zoomBounds.Height;

            return scaleX > scaleY ? scaleY : scaleX;
        }

        /// <summary>
        /// Compares the current view to a best-fit calculation without applying it, although the
        /// calculation refreshes worldBounds.
        /// </summary>
        public bool IsScaleChanged()
        {
            float scale = 0;
            float zoom = 0;
            PointF look = new PointF();
            PointF position = new PointF();

            // Get the bounds
            SetScaleForBestfit(null, ref scale, ref zoom, ref look, ref position);

            return (scale != currentScale) || (zoom != currentZoomValue) || (look != currentLookAtPoint) || (position != currentPanPosition);
        } // End of IsScaleChanged

        /// <summary>
        /// Applies best fit to the view fields only when something differs, then updates scroll
        /// bars and dirties the back buffer. Returns whether anything changed, so ScaleForBestFit
        /// repaints only when needed.
        /// </summary>
        private bool SetScaleForBestfit()
        {
            bool result = false;

             // Get the bounds
            float scale = 0;
            float zoom = 0;
            PointF look = new PointF();
            PointF position = new PointF();
            SetScaleForBestfit(null, ref scale, ref zoom, ref look, ref position);

            if ((scale != currentScale) || (zoom != currentZoomValue) || (look != currentLookAtPoint) || (position != currentPanPosition))
            {
                result = true;
                currentScale = scale;
                currentZoomValue = zoom;
                currentPanPosition = currentLookAtPoint = look;
                UpdateScrollBars();
                BackBufferInvalidate();
            }

            return result;
        } // End of SetScaleForBestfit()

        /// <summary>
        /// Fits worldBounds into grfx's clip, or into the drawing space when grfx is null, writing
        /// scale, zero zoom and the centre point into the ref parameters. It also assigns the
        /// view's worldBounds field; without a buffer the parameters are left unchanged.
        /// </summary>
        private void SetScaleForBestfit(Graphics grfx, ref float currentScale, ref float currentZoomValue, ref PointF currentLookAtPoint, ref PointF currentPanPosition, bool forceCalculation = false)
        {
            if (this.drawingbuffer != null)
            {
                // set up the scrollbar max and min
                if (forceCalculation) {
                    worldBounds = CalcDrawingBufferWorldBounds();
                } else {
                    worldBounds = GetDrawingBufferWorldBounds();
                }
                
                float scaleX, scaleY;
                if (grfx != null)
                {
                    // Resetting the page scale and unit makes VisibleClipBounds come back in model
                    // units, the same units as worldBounds.
                    grfx.PageScale = 1;
                    grfx.PageUnit = drawingbuffer.ModelUnits;
                    
                    scaleX = grfx.VisibleClipBounds.Width / worldBounds.Width;
                    scaleY = grfx.VisibleClipBounds.Height / worldBounds.Height;
                }
                else
                {
                    RectangleF viewSpace = GetDrawingSpace();
                    scaleX = viewSpace.Width / worldBounds.Width;
                    scaleY = viewSpace.Height / worldBounds.Height;
                }

                currentScale = scaleX > scaleY ? scaleY : scaleX;
                currentZoomValue = 0;
                currentPanPosition = currentLookAtPoint = new PointF(
                    (worldBounds.Left + worldBounds.Right) / 2,
                    (worldBounds.Top + worldBounds.Bottom) / 2);
            }
        } // End of SetScaleForBestfit(Graphics grfx, ref float currentScale, ref float currentZoomValue, ref PointF currentLookAtPoint, ref PointF currentPanPosition)

        /// <summary>
        /// Like SetScaleForBestfit, but copies page scale and unit from srcGrfx to destGrfx and
        /// measures srcGrfx's clip, so two surfaces share one fit.
        /// </summary>
        private void CopyScaleForBestfit(Graphics srcGrfx, Graphics destGrfx, ref float currentScale, ref float currentZoomValue, ref PointF currentLookAtPoint, ref PointF currentPanPosition) 
        {
            if (this.drawingbuffer != null)
            {
                // set up the scrollbar max and min
                worldBounds = GetDrawingBufferWorldBounds();
                float scaleX, scaleY;
                if (srcGrfx != null && destGrfx != null)
                {
                    destGrfx.PageScale = srcGrfx.PageScale;
                    destGrfx.PageUnit = srcGrfx.PageUnit;

                    scaleX = srcGrfx.VisibleClipBounds.Width / worldBounds.Width;
                    scaleY = srcGrfx.VisibleClipBounds.Height / worldBounds.Height;
                }
                else
                {
                    RectangleF viewSpace = GetDrawingSpace();
                    scaleX = viewSpace.Width / worldBounds.Width;
                    scaleY = viewSpace.Height / worldBounds.Height;
                }

                currentScale = scaleX > scaleY ? scaleY : scaleX;
                currentZoomValue = 0;
                currentPanPosition = currentLookAtPoint = new PointF(
                    (worldBounds.Left + worldBounds.Right) / 2,
                    (worldBounds.Top + worldBounds.Bottom) / 2);
            }
        } // End of CopyScaleForBestfit(Graphics srcGrfx, Graphics destGrfx, ref float currentScale, ref float currentZoomValue, ref PointF currentLookAtPoint, ref PointF currentPanPosition)

        /// <summary>
        /// Visibility callback given to the buffer's draw: the overlay size filter combined with
        /// the checker's mask, entity and override rules.
        /// </summary>
        public virtual bool IsVisible(Primitive prim, CheckVisibilityArgs args)
        {
            return IsBigEnoughToDraw(prim) && ViewVisibilityChecker.IsVisible(prim, args.VisibilityModifier);
        }

        /// <summary>
        /// Converts a client point to world coordinates with a temporary Graphics set up with the
        /// screen transforms; a disposed view or surface returns (0, 0).
        /// </summary>
        public virtual PointF DPtoWP(Point /*device*/ devicePt)
        {
            if (this.IsDisposed || DrawingSurface.IsDisposed)
                return new PointF();

            Graphics grfx = DrawingSurface.CreateGraphics();
            Screen_SetupAllTransforms(grfx);

            PointF result = DPtoWP(grfx, devicePt);

            grfx.Dispose();

            return result;
        }

        /// <summary>
        /// Assumes the transforms on grfx are already set, which lets PaintDrawingView convert many
        /// points without building a Graphics for each.
        /// </summary>
        private PointF DPtoWP(Graphics grfx, Point /*device*/ devicePt)
        {
            PointF[] points = new PointF[1] { new PointF(devicePt.X, devicePt.Y) };

            TransformPoints(grfx, CoordinateSpace.World, points);

            return points[0];
        } // End of DPtoWP(Graphics grfx, Point devicePt)

        /// <summary>
        /// Maps points from world space to device or page space, or back to world space (destSpace
        /// World), as Graphics.TransformPoints does, through the world transform's matrix: a view's
        /// page unit is the pixel (its buffer's ModelUnits), and Mono's Graphics maps no point.
        /// </summary>
        internal static void TransformPoints(Graphics grfx, CoordinateSpace destSpace, PointF[] points)
        {
            // The Transform getter returns a new Matrix each time, so disposing it here does not
            // affect grfx.
            using (System.Drawing.Drawing2D.Matrix worldToDevice = grfx.Transform)
            {
                if (destSpace == CoordinateSpace.World)
                    worldToDevice.Invert();
                worldToDevice.TransformPoints(points);
            }
        }

        /// <summary>
        /// Each call creates and disposes a Graphics. The result is truncated, so 10.9 becomes 10.
        /// </summary>
        public virtual Point /*device*/ WPtoDP(PointF /*world*/worldPt)
        {
            Graphics grfx = DrawingSurface.CreateGraphics();
            Screen_SetupAllTransforms(grfx);
            PointF[] points = new PointF[1] { worldPt };
            TransformPoints(grfx, CoordinateSpace.Device, points);
            grfx.Dispose();
            return new Point((int)points[0].X, (int)points[0].Y);
        }// End of WPtoDP(PointF worldPt)

        /// <summary>
        /// Measures the target's visible area in model units with no world transform, restoring
        /// grfx's earlier state before returning.
        /// </summary>
        protected RectangleF GetViewSizeInPageUnits(Graphics grfx)
        {
            GraphicsState state = grfx.Save();
            grfx.PageScale = 1;
            grfx.PageUnit = drawingbuffer.ModelUnits;

            grfx.ResetTransform();
            PointF[] points = new PointF[] {
                new PointF(grfx.VisibleClipBounds.Left, grfx.VisibleClipBounds.Top),
                new PointF(grfx.VisibleClipBounds.Right, grfx.VisibleClipBounds.Bottom)
            };
            // The points were computed before Restore, so they keep the identity-transform values.
            grfx.Restore(state);
            return new RectangleF(points[0].X, points[0].Y, points[1].X - points[0].X, points[1].Y - points[0].Y);
        }
        #endregion

        #region Zooming and Scaling

        /// <summary>
        /// A step of 0.2 scales by about 1.149, so five steps double the size; it also stops
        /// best-fit tracking.
        /// </summary>
        public virtual void ZoomIn(bool zoomAboutMouse)
        {
            DoZoom(0.2f, zoomAboutMouse);
            ScaleIsBestfit = false;
        }

        public virtual void ZoomOut(bool zoomAboutMouse)
        {
            DoZoom(-0.2f, zoomAboutMouse);
            ScaleIsBestfit = false;
        }

        /// <summary>
        /// Dirtying the back buffer forces OnPaint to redraw the primitives rather than reuse the
        /// previous frame.
        /// </summary>
        public virtual void DoRefresh()
        {
            BackBufferInvalidate();
            this.Invalidate();
        }

        /// <summary>
        /// Adds inc to the exponential zoom, optionally keeping the world point under the mouse
        /// fixed, and during a burst of zoom steps shows the fast bitmap until the redraw delay
        /// expires.
        /// </summary>
        protected virtual void DoZoom(float inc, bool zoomAboutMouse)
        {
            Point screenMousePos = this.PointToClient(Control.MousePosition);
            // Captured before the zoom changes, so the correction below can compare the same
            // screen point before and after.
            PointF worldMousePos = DPtoWP(screenMousePos);

            currentZoomValue += inc;

            // Don't zoom past the limits and reset the zoom level
            if (currentZoomValue >= 30 || currentZoomValue <= -10)
            {
                currentZoomValue -= inc;
                return;
            }

            UpdateScrollBars();

            if (zoomAboutMouse)
            {
                // The same screen point now maps to another world point; shifting the pan by the
                // difference brings the original world point back under the mouse.
                PointF wpnt = DPtoWP(screenMousePos);
                currentPanPosition.X -= (wpnt.X - worldMousePos.X);
                currentPanPosition.Y -= (wpnt.Y - worldMousePos.Y);
            }

            // zoomingImage lets DrawBuffer use the bitmap while steps keep arriving; when the
            // delay passes without a new step it is cleared and a full-detail repaint follows.
            zoomRestoreTimer.StartAndUpdate(ProgramSettings.PanZoomProperties.ZoomRedrawDelay,
                onStart: () => zoomingImage = true,
                onUpdate: () => DoRefresh(),
                onComplete: () => {
                    zoomingImage = false;
                    DoRefresh();
                }
            );
        }
        private DelayedActionHelper zoomRestoreTimer = new DelayedActionHelper();
        private bool zoomingImage = false;

        /// <summary>
        /// Sets best-fit tracking and repaints only when the fitted values differ from the current
        /// ones.
        /// </summary>
        public virtual void ScaleForBestFit()
        {
            ScaleIsBestfit = true;
            if (!this.IsDisposed && !this.Disposing && SetScaleForBestfit())
                DoRefresh();
        }

        #region Accelerated Drawing - Fast Pan & Zoom

        /// <summary>
        /// Off by default; subclasses override it to use the pan/zoom bitmap.
        /// </summary>
        protected virtual bool EnableFastDrawing => false;

        /// <summary>
        /// Accepts the accelerated-display flag and detail level together, and acts only when at
        /// least one of them changed: it starts a new bitmap render when accelerated display is on
        /// and fast drawing is enabled, otherwise it releases the bitmap.
        /// </summary>
        private (bool AcceleratedDisplay, PanZoomProperties.PanZoomDetailLevel DetailLevel) CurrentDetailLevelAcceleratedDisplay {
            set {
                bool propChanged = false;
                if (_currentAcceleratedDisplay != value.AcceleratedDisplay) {
                    _currentAcceleratedDisplay = value.AcceleratedDisplay;
                    propChanged = true;
                }
                if (_currentDetailLevel != value.DetailLevel) {
                    _currentDetailLevel = value.DetailLevel;
                    propChanged = true;
                }
                if (propChanged) {
                    if (_currentAcceleratedDisplay && EnableFastDrawing) {
                        CreatePanZoomBitmapTask();
                    } else {
                        _panZoomBitmap.Clear();
                    }
                }
            }
        }
        private bool _currentAcceleratedDisplay;
        /// <summary>
        /// Changing just the flag keeps the current detail level and goes through the combined
        /// setter above.
        /// </summary>
        private bool CurrentAcceleratedDisplay {
            get => _currentAcceleratedDisplay;
            set => CurrentDetailLevelAcceleratedDisplay = (
                    value,
                    _currentDetailLevel
                );
        }
        private PanZoomProperties.PanZoomDetailLevel _currentDetailLevel;
        /// <summary>
        /// Changing just the detail level keeps the current flag and goes through the combined
        /// setter above.
        /// </summary>
        private PanZoomProperties.PanZoomDetailLevel CurrentDetailLevel {
            get => _currentDetailLevel;
            set => CurrentDetailLevelAcceleratedDisplay = (
                    _currentAcceleratedDisplay,
                    value
                );
        }

        #endregion

        #region Scroll bars

        /// <summary>
        /// Clamps into the bar's range before assigning, since ScrollBar.Value throws outside
        /// Minimum and Maximum; 150 on a 0 to 100 bar becomes 100.
        /// </summary>
        private void SetScrollBarValue(ScrollBar bar, int val)
        {
            int value = Math.Max(val, bar.Minimum);
            value = Math.Min(value, bar.Maximum);
            bar.Value = value;
        }

        /// <summary>
        /// Horizontal scrolling pans the view. The bar value is the left edge of the visible world
        /// span, so the pan centre is value plus half of LargeChange: value 100 with LargeChange
        /// 400 gives pan X 300.
        /// </summary>
        private void OnHScrollBar(object sender, ScrollEventArgs e)
        {
            if (e.Type == ScrollEventType.EndScroll)
                panningImage = false;
            else
                panningImage = true;

            // EndScroll repaints even without a change, so the final frame is drawn at full detail
            // once panningImage is cleared.
            if (!hScrollBar.Value.Equals(e.NewValue) || e.Type == ScrollEventType.EndScroll)
            {
                float panX = e.NewValue + hScrollBar.LargeChange / 2;
                if (!panX.Equals(currentPanPosition.X) || e.Type == ScrollEventType.EndScroll)
                {
                    currentPanPosition.X = panX;
                    DoRefresh();
                }
            }
        }

        /// <summary>
        /// Vertical scrolling pans the view. With Y flipped, the top of the bar corresponds to the
        /// largest world Y, so the value is mirrored before use.
        /// </summary>
        private void OnVScrollBar(object sender, ScrollEventArgs e)
        {
            if (e.Type == ScrollEventType.EndScroll)
                panningImage = false;
            else
                panningImage = true;

            // Highest value a user can reach, Maximum minus LargeChange plus one; with range 0 to
            // 1000 and LargeChange 200 it is 801, so a bar value of 0 mirrors to 801 and pan Y
            // 901.
            int maxValue = vScrollBar.Maximum - vScrollBar.LargeChange + 1;
            int newValue = e.NewValue;
            if (ViewSign.Y == -1)
                newValue = maxValue - e.NewValue + vScrollBar.Minimum;

            if (!vScrollBar.Value.Equals(e.NewValue) || e.Type == ScrollEventType.EndScroll)
            {
                SetScrollBarValue(vScrollBar, newValue);
                float panY = newValue + vScrollBar.LargeChange / 2;
                if (!panY.Equals(currentPanPosition.Y) || e.Type == ScrollEventType.EndScroll)
                {
                    currentPanPosition.Y = panY;
                    DoRefresh();
                }
            }
        }

        /// <summary>
        /// Replaces any existing scroll bars with new docked ones that start hidden;
        /// UpdateScrollBars decides when they appear.
        /// </summary>
        protected void InitializeScrollBars()
        {
            if (hScrollBar != null)
            {
                this.Controls.Remove(hScrollBar);
                hScrollBar.Dispose();
            }
            if (vScrollBar != null)
            {
                this.Controls.Remove(vScrollBar);
                vScrollBar.Dispose();
            }

            hScrollBar = new HScrollBar();
            vScrollBar = new VScrollBar();

            hScrollBar.Dock = DockStyle.Bottom;
            hScrollBar.Location = new Point(0, 249);
            hScrollBar.Name = "hScrollBar1";
            hScrollBar.TabIndex = 0;
            hScrollBar.Scroll += new ScrollEventHandler(OnHScrollBar);
            hScrollBar.Hide();

            vScrollBar.Dock = DockStyle.Right;
            vScrollBar.Location = new Point(275, 0);
            vScrollBar.Name = "vScrollBar1";
            vScrollBar.TabIndex = 1;
            vScrollBar.Scroll += new ScrollEventHandler(OnVScrollBar);
            vScrollBar.Hide();

            this.Controls.AddRange(new Control[] { hScrollBar, vScrollBar });
        }

        /// <summary>
        /// After the base refresh, the scroll bars are recomputed for the current zoom and pan.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            UpdateScrollBars();
        }

        /// <summary>
        /// Shows each scroll bar only when the drawing extends past the visible world area on that
        /// axis, and sets its range, page size and position in world units. For a 0 to 1000 world
        /// with 200 to 600 visible: LargeChange 400, SmallChange 80, range 0 to 1001, value 200.
        /// </summary>
        private void UpdateScrollBars()
        {
            if (!this.IsDisposed && !this.Disposing)
            {
                worldBounds = GetDrawingBufferWorldBounds();

                Graphics grfx = DrawingSurface.CreateGraphics();
                Screen_SetupAllTransforms(grfx);
                // With the screen transforms set, VisibleClipBounds comes back in world
                // coordinates, giving the visible world rectangle.
                RectangleF visibleBounds = grfx.VisibleClipBounds;
                grfx.Dispose();

                if ((worldBounds.Left < visibleBounds.Left || worldBounds.Right > visibleBounds.Right) && hScrollBar != null)
                {
                    float visibleWidth = visibleBounds.Right - visibleBounds.Left;
                    hScrollBar.LargeChange = (int)(visibleWidth < 1 ? 1 : visibleWidth);
                    hScrollBar.SmallChange = (int)(visibleWidth / 5 < 1 ? 1 : visibleWidth / 5);
                    hScrollBar.Minimum = (int)Math.Round(Math.Min(visibleBounds.Left, worldBounds.Left));
                    hScrollBar.Maximum = (int)Math.Round(Math.Max(visibleBounds.Right, worldBounds.Right) + 1f);

                    int maxValue = hScrollBar.Maximum - hScrollBar.LargeChange + 1;
                    int value = (int)Math.Round(visibleBounds.Left);
                    // When the drawing starts right of the view the bar sits at its minimum; when
                    // it ends left of it, at the highest reachable value.
                    if (worldBounds.Left > visibleBounds.Left)
                        value = hScrollBar.Minimum;
                    else if (worldBounds.Right < visibleBounds.Right)
                        value = maxValue;

                    SetScrollBarValue(hScrollBar, value);
                    hScrollBar.Show();
                }
                else if (hScrollBar != null)
                    hScrollBar.Hide();

                if ((worldBounds.Top < visibleBounds.Top || worldBounds.Bottom > visibleBounds.Bottom) && vScrollBar != null)
                {
                    float visibleHeight = visibleBounds.Bottom - visibleBounds.Top;
                    vScrollBar.LargeChange = (int)(visibleHeight < 1 ? 1 : visibleHeight);
                    vScrollBar.SmallChange = (int)(visibleHeight / 5 < 1 ? 1 : visibleHeight / 5);
                    // The vertical range extends one unit lower, where the horizontal one extends
                    // one unit higher.
                    vScrollBar.Minimum = (int)Math.Round(Math.Min(visibleBounds.Top, worldBounds.Top) - 1f);
                    vScrollBar.Maximum = (int)Math.Round(Math.Max(visibleBounds.Bottom, worldBounds.Bottom));

                    int maxValue = vScrollBar.Maximum - vScrollBar.LargeChange + 1;
                    int value = (int)Math.Round(visibleBounds.Top);
                    if (worldBounds.Top > visibleBounds.Top)
                        value = vScrollBar.Minimum;
                    else if (worldBounds.Bottom < visibleBounds.Bottom)
                        value = maxValue;

                    int barValue = value;
                    // With Y flipped, bar positions run opposite to world Y, so the value is
                    // mirrored within the bar's range, as OnVScrollBar does in reverse.
                    if (ViewSign.Y == -1)
                        barValue = maxValue - value + vScrollBar.Minimum;

                    SetScrollBarValue(vScrollBar, barValue);
                    vScrollBar.Show();
                }
                else if (vScrollBar != null)
                    vScrollBar.Hide();
            }
        }

        #endregion

        #region Window panning
        /// <summary>
        /// Standard Windows message codes: non-client left button down, size, and window position
        /// changing.
        /// </summary>
        private const int WM_NCLBUTTONDOWN = 161;
        private const int WM_SIZE = 5;
        private const int WM_POSCHANGING = 70;

        /// <summary>
        /// Requests an idle buffer pass for this view and has the main frame update the windows of
        /// this router.
        /// </summary>
        private void UpdateWindows()
        {
            MainFrm.RequestAppIdleBufferUpdate(this);
            MainFrm.UpdateWindows(ViewRouter);
        }

        /// <summary>
        /// Decides whether closing this view closes the job: with CloseWithLastView only if it is
        /// the router's last child view, with CloseWithPreferredView only if it matches the
        /// preferred type and is not on a sub-router; any other action gives false.
        /// </summary>
        public override bool IsPrimaryJobFileView
        {
            get
            {
                bool result = false;

                CloseJobActionType closeAction = MainFrm.ViewProperties.CloseJobAction;
                if (closeAction == CloseJobActionType.CloseWithLastView)
                {
                    result = ApplicationFrame.Instance.GetChildViewCount(ViewRouter) <= 1;
                }
                else if (closeAction == CloseJobActionType.CloseWithPreferredView)
                {
                    result = ViewType == MainFrm.ViewProperties.PreferredJobFileView;
                    result &= !ViewRouter.IsSubViewRouter;
                }

                return result;
            }
        }

        /// <summary>
        /// When the close is not cancelled, detaches the switch tree events, drops switch data,
        /// replaces the buffer, lookup table and overlays with empty ones, frees the drawing
        /// buffers and lets the remoting lease expire.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            if (!e.Cancel)
            {
                SwitchTreeEvents_Teardown();

                if (switchData != null)
                {
                    switchData.MaskedNodes.Clear();
                    switchData = null;
                }

                // Fresh empty collections, not null, so calls arriving during teardown still find
                // valid objects while the old contents are let go.
                alreadyFoundGroupPrimitives = new Dictionary<Guid, RecursiveGroupPrimitiveLookupNode>();
                drawingbuffer = new Daldaren.Shared.DrawingPrimitives.DrawingBuffer();
                viewOverlays = new OverlayCollection();

                BackBufferDispose();

                if (lease != null)
                    lease.Unregister(viewSponsor);
            }
        }

        /// <summary>
        /// Before the first successful paint sets Initialized, resizes do not touch scroll bars or
        /// repaint.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            if (Initialized && !this.IsDisposed && !this.Disposing)
            {
                UpdateScrollBars();
                DoRefresh();
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_SIZE)
            {
                // DO NOTHING - Keep this here incase we run into the issue with resize again
            }
            else if (m.Msg == WM_POSCHANGING)
            {
                // DO NOTHING - Keep this here incase we run into the issue with resize again
            }
            else if (m.Msg == WM_NCLBUTTONDOWN)
            {
                // A click on the caption or border of an inactive, unfocused view makes it the
                // active view before the default handling.
                if (!this.ContainsFocus && this.MainFrm.ActiveView != this)
                    ChangeActiveView();
            }//End of if(m.Msg == WM_SIZE)

            // Every message, including the ones handled above, still goes to the base handler.
            base.WndProc(ref m);
        }

        /// <summary>
        /// Gives the main frame's key handler the first chance unless the view processes all
        /// command keys itself; unhandled keys go to the base.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            int wparam = (int)msg.WParam;
            bool used = false;
            if (!HandleAllCommandKeyProcessing)
                used = MainFrm.CmdKeyHandler(wparam, keyData);

            if (used)
                return true;

            return base.ProcessCmdKey(ref msg, keyData);
        }

        #region Window resizing


        /// <summary>
        /// Resets the idle state and activates this view on focus only when the router asks for
        /// ActivateOnFocus.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            MainFrm.ResetIdle();

            bool canChangeToView = (ViewRouter != null) && (((int)ViewRouter.RequestedViewAttributes & (int)ViewOptions.ActivateOnFocus) > 0);
            if ((MainFrm.ActiveView != this) && canChangeToView)
                ChangeActiveView();

            base.OnGotFocus(e);
        }

        #endregion
        #endregion

        /// <summary>
        /// Bounds of the selected entities with a margin: a Framing view asks for Layout bounds,
        /// and a non-empty result is scaled by 1.2 and padded by 8 feet in internal units.
        /// </summary>
        protected Daldaren.Shared.CubeF GetObjectZoomBound()
        {
            ViewType type = (ViewType == ViewType.Framing) ? ViewType.Layout : ViewType;
            Daldaren.Shared.CubeF zoomBounds = ViewRouter.GetSelectedEntityBounds(type);

            if (zoomBounds.IsEmpty == false)
            {
                // Add some margins to the zoom
                float margins = ViewRouter.Units.DistanceToInternal((float)8, LengthUnits.Feet);
                zoomBounds = Daldaren.Shared.DrawingPrimitives.DrawingUtilities.ScaleBounds(zoomBounds, 1F + 0.2F, new SizeF(margins, margins));
            }
            return zoomBounds;
        }
        #region Visibility and Switch Tree Data

        /// <summary>
        /// Read by OnAppIdleBufferUpdate, which rebuilds only the level nodes when set.
        /// </summary>
        public virtual bool AreVisibilitySwitchesStale
        {
            get { return areSwitchesStale; }
            set { areSwitchesStale = value; }
        }

        public bool IsBufferUptodate
        {
            get { return isBufferUptodate; }
            set { isBufferUptodate = value; }
        }

        public bool NeedsWMPaint
        {
            get { return needsPaint; }
            set { needsPaint = value; }
        }

        /// <summary>
        /// Zooms to the selected entities through the navigator and the Bookmark setter, optionally
        /// recording the new view on the zoom stack; returns false for empty or negative bounds.
        /// </summary>
        public virtual bool ZoomToSelected(bool addToZoomStack)
        {
            Daldaren.Shared.CubeF zoomBounds = GetObjectZoomBound();
            if (!zoomBounds.IsEmpty && zoomBounds.Width >= 0 && zoomBounds.Height >= 0)
            {
                ViewBookmark bookmark = Bookmark;
                Navigator.ZoomToBounds(bookmark, zoomBounds);
                // The bookmark is marked as not best fit so the next paint does not refit and undo
                // the zoom.
                bookmark.BestFit = false;
                Bookmark = bookmark;

                if (addToZoomStack)
                    ZoomStack.Add(Bookmark);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Cursor changes from other threads are dropped, not marshalled to the UI thread.
        /// </summary>
        public virtual void InteractiveCursorChanged(InteractiveCursorPrimitive newCursor)
        {
            if (!this.InvokeRequired)
                InteractiveCursor.UpdateCursor(newCursor);
        }

        public virtual void InteractiveCursorChanged(DrawingViewCursor newCursor)
        {
            if (!this.InvokeRequired)
                InteractiveCursor.UpdateCursor(newCursor);
        }

        /// <summary>
        /// Flushing is deferred: the next UpdateBuffer clears the buffer before applying router
        /// changes.
        /// </summary>
        public override void InvalidateView()
        {
            _flushPrimitivesBeforeNextUpdate = true;
        }

        /// <summary>
        /// Builds switch tree data for viewType from the runtime drawing data: one root node per
        /// category plus the OR of all masks. ViewType.None yields empty data.
        /// </summary>
        internal SwitchTreeData GenerateJobSwitchTreeData(ViewType viewType)
        {
            SwitchTreeData treeData = new SwitchTreeData();

            ViewType validViewType = viewType;
            // A 3D viewer type combined with other bits is a pseudo plan view; only the bits it
            // shares with Plan, PlanView and FramingPlanView are kept for lookup.
            bool is3DViewer = (viewType & ViewType.View3D) == ViewType.View3D;

            //3D viewer pseudo plan view should use Plan set of visibility switches and visibility switches applied to Switch-tree.
            if (is3DViewer && viewType != ViewType.View3D)
            {
                validViewType = validViewType & (ViewType.Plan | ViewType.PlanView | ViewType.FramingPlanView);
            }

            if (is3DViewer && SecurityChecker.IsViewerApplication)
            {
                // In viewer applications the narrowed type is also used to fetch the job's saved
                // switches.
                viewType = validViewType;
            }

            if (validViewType != ViewType.None)
            {
                VisibilitySwitchesCollection runtimeData = RuntimeDrawingDataManager.SwitchRuntimeDrawingData;

                RuntimeDrawingData[] lookupData;
                if (ViewRouter == null)
                    lookupData = runtimeData.Lookup(validViewType);
                else
                    lookupData = ViewRouter.GetLookupData(runtimeData, validViewType);

                if (ViewRouter != null)
                {
                    SwitchInfoCollection displaySwitches = ViewRouter.GetJobVisibilitySwitches(viewType);

                    // Job-specific switch settings override the defaults in lookupData before
                    // nodes are built.
                    if (displaySwitches != null)
                        ViewRouter.ApplyJobVisibilitySwitches(displaySwitches, ref lookupData);
                }

                foreach (RuntimeDrawingData typeDescription in lookupData)
                {
                    TriStateSwitchTreeNode node = VisibilitySwitches.GenerateTreeNodeRecursive(typeDescription);
                    // Keyed by category, so a repeated category keeps the last node while every
                    // mask is still ORed in.
                    treeData.MaskedNodes[typeDescription.Category] = node;
                    treeData.OverallMask |= typeDescription.Mask;
                }
            }

            return treeData;
        }

        /// <summary>
        /// On first activation, copies the router's editor forms into this view and shows them; on
        /// later activations, shows or hides the first view-specific form according to the viewed
        /// entity.
        /// </summary>
        private void AddEditorForms()
        {
            if (editorFormsLoaded)
            {
                foreach (Daldaren.Shared.DesignedDialogs.BaseEditorForm editForm in baseEditFormCollection)
                {
                    if (editForm.ControlType == Daldaren.Shared.DesignedDialogs.BaseEditorFormTypes.SpecificView)
                    {
                        if (!editForm.IsEditorValidForView(this.ViewRouter.ViewedEntity))
                            ((Form)editForm).Hide();
                        else
                            ((Form)editForm).Show();

                        break;
                    }
                }

                return;
            }

            // No point copying the data in if we don't need to right
            baseEditFormCollection = new List<Daldaren.Shared.DesignedDialogs.BaseEditorForm>();

            IList<Daldaren.Shared.DesignedDialogs.BaseEditorForm> forms = ViewRouter.UIEditorForms(this.ViewType);
            if (forms != null && forms.Count > 0)
            {
                foreach (Daldaren.Shared.DesignedDialogs.BaseEditorForm form in forms)
                {
                    // Create a copy of the form in case we need to re-parent, we don't want to lose the original.
                    Daldaren.Shared.DesignedDialogs.BaseEditorForm addForm = form.Copy(form);

                    // Make sure that they where readd does not occur.
                    ((Form)addForm).Visible = false;
                    addForm.ExecuteCommand += MainFrm.DoCommand;

                    //  Tricky, we can't just set form.TopLevel = false if we are calling from an MDI as it will throw an exception, we need this to control where the form goes.
                    addForm.SetParent(this);
                    addForm.ParentView = this;

                    // Update the matching controls
                    addForm.UpdateControls();

                    ((Form)addForm).Show();

                    addForm.RestoreLastLocation();

                    // Add it to the collection
                    baseEditFormCollection.Add(addForm);
                }
                editorFormsLoaded = true;
            }
            else
            {
                editorFormsLoaded = false;
            }
        }


        #endregion
        #region Painting
        /// <summary>
        /// Paints only when the view has world bounds and an up-to-date buffer; otherwise the
        /// Opaque style leaves the previous screen contents. A closing view is filled with the
        /// parent's colour.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            bool mainPaint = WorldBounds != RectangleF.Empty && IsBufferUptodate;

            if (isClosing)
            {
                Color parentColor = (Parent == null ? BackColor : Parent.BackColor);
                e.Graphics.Clear(parentColor);
                return;
            }
            
            if (mainPaint)
            {
                if (e.ClipRectangle.Width > 0)
                {
                    if (e.ClipRectangle.Height > 0)
                    {
                        // Set on the first paint with a non-empty clip; OnResize waits for it
                        // before updating scroll bars.
                        Initialized = true;

                        // update bitmap.
                        if (PanZoomBitmap.IsDefault) {
                            // A bitmap still in its default state is rendered in the background
                            // for later pans and zooms.
                            CreatePanZoomBitmapTask();
                        }

                        if ((currentZoomValue == float.MinValue) || ScaleIsBestfit)
                            SetScaleForBestfit();

                        // The first paint of a non-empty drawing records the initial view so
                        // zooming back has a starting point.
                        if (this.drawingbuffer.Count > 0 && (ZoomStack.IsEmpty()))
                            ZoomStack.Add(Bookmark);

                        if (dbDrawing && BackBufferGraphics != null && ForeBufferGraphics != null)
                        {
                            // do we need to refresh the back buffer?
                            if (_backBufferDirty)
                            {
                                _backBufferDirty = false;

                                PaintDrawingView(BackBufferGraphics.Graphics);
                            }

                            BackBufferGraphics.Render(ForeBufferGraphics.Graphics);
                            // Decorations are drawn in device pixels, so the fore buffer's
                            // transform is cleared first.
                            ForeBufferGraphics.Graphics.ResetTransform();
                            DrawHoverOverDisplay(ForeBufferGraphics.Graphics);
                            this.InteractiveCursor.Draw(ForeBufferGraphics.Graphics, this.PointToClient(Control.MousePosition));
                            this.VisualShortcutHandler.DrawImages(ForeBufferGraphics.Graphics);

                            // The buffer is copied before the view's transforms are set on the
                            // screen: Mono's copy is drawn through them, the framework's is not.
                            ForeBufferGraphics.Render(e.Graphics);

                            // The screen transforms are left on e.Graphics for anything drawing
                            // after this method.
                            Screen_SetupAllTransforms(e.Graphics);
                        }
                        else
                        {
                            // Without buffers, everything is drawn straight to the screen in the
                            // same order.
                            PaintDrawingView(e.Graphics);
                            e.Graphics.ResetTransform();

                            DrawHoverOverDisplay(e.Graphics);
                            this.InteractiveCursor.Draw(e.Graphics, this.PointToClient(Control.MousePosition));
                            this.VisualShortcutHandler.DrawImages(e.Graphics);
                        }
                    }
                }
            }
        }
        #endregion

        #region Window panning and zooming

        /// <summary>
        /// Releases the accelerated pan/zoom bitmap when the window is deactivated.
        /// </summary>
        void SelectedView_Deactivate(object sender, System.EventArgs e)
        {
            if (!EnableFastDrawing) {
                return;
            }
            if (!CurrentAcceleratedDisplay) {
                return;
            }
            PanZoomBitmap.Clear();
        }


        #endregion


        #endregion

        #region Visibility And Switch Tree Population

        /// <summary>
        /// The first call of an activation cycle does the full setup, schedules a switch tree
        /// rebuild and a refit, and hooks the tree events; repeated calls only reactivate the
        /// router. The main frame is notified on every call.
        /// </summary>
        internal override void ActivateView()
        {
            if (!IsInActivatedCycle)
            {
                IsInActivatedCycle = true;
                base.ActivateView();

                if (!this.IsDisposed && !this.Disposing)
                {
                    needSwitchTreeUpdate = true;
                    forceBestFitScaleUpdate = true;
                    SwitchTreeEvents_Initialize();
                    UpdateWindows();
                    AddEditorForms();
                }
            }
            else if (ViewRouter != null)
                ViewRouter.Activate();

            MainFrm.TriggerActiveViewChange();
        }

        /// <summary>
        /// Only a view inside an activation cycle tears down its tree events, which keeps subscribe
        /// and unsubscribe paired.
        /// </summary>
        internal override void DeactivateView()
        {
            if (IsInActivatedCycle)
            {
                IsInActivatedCycle = false;
                SwitchTreeEvents_Teardown();
                base.DeactivateView();
            }
        }

        private bool IsInActivatedCycle
        {
            get { return hasBeenActivated; }
            set { hasBeenActivated = value; }
        }

        private void SwitchTreeEvents_Initialize()
        {
            // Each handler is attached once per activation cycle; DeactivateView and OnClosing
            // detach them.
            MainFrm.SwitchTree.SwitchesUpdated += new VisibilitySwitches.SwitchTree.VisibilitySwitchesUpdatedEvent(SwitchesUpdated);
            MainFrm.SwitchTree.AfterExpand += new TreeViewEventHandler(SwitchTree_AfterExpandCollapse);
            MainFrm.SwitchTree.AfterCollapse += new TreeViewEventHandler(SwitchTree_AfterExpandCollapse);
        }

        private void SwitchTreeEvents_Teardown()
        {
            // Removal with new delegate instances works because delegates compare equal when
            // target and method match.
            MainFrm.SwitchTree.SwitchesUpdated -= new VisibilitySwitches.SwitchTree.VisibilitySwitchesUpdatedEvent(SwitchesUpdated);
            MainFrm.SwitchTree.AfterExpand -= new TreeViewEventHandler(SwitchTree_AfterExpandCollapse);
            MainFrm.SwitchTree.AfterCollapse -= new TreeViewEventHandler(SwitchTree_AfterExpandCollapse);
        }

        /// <summary>
        /// Per-view-type switch tree UI state, shared by all views. The dictionary is built once
        /// from the saved UI settings; a missing type gets a new state, and the settings array is
        /// rewritten so it is saved.
        /// </summary>
        internal static VisibilitySwitchUserState GetSwitchUserState(ViewType viewType)
        {
            VisibilitySwitchUserState states = null;
            
            if (switchViewStateLookup == null)
            {
                switchViewStateLookup = new Dictionary<ViewType, VisibilitySwitchUserState>();

                if (ApplicationFrame.UISettings.VisibilityControlStates != null)
                    foreach (VisibilitySwitchUserState state in ApplicationFrame.UISettings.VisibilityControlStates)
                        switchViewStateLookup.Add(state.ViewType, state);
            }

            if (!switchViewStateLookup.TryGetValue(viewType, out states))
            {
                states = new VisibilitySwitchUserState(viewType);
                switchViewStateLookup.Add(viewType, states);

                ApplicationFrame.UISettings.VisibilityControlStates = switchViewStateLookup.Values.ToArray();
            }

            return states;
        }

        private static Dictionary<ViewType, VisibilitySwitchUserState> switchViewStateLookup = null;

        /// <summary>
        /// Brings a tree node's expansion into line with the saved state; nodes already matching
        /// are not touched.
        /// </summary>
        private static void RestoreSwitchNodeUserState(VisibilitySwitchNodeState switchCategoryNodeState, TriStateSwitchTreeNode switchTreeNode)
        {
            if (switchCategoryNodeState.IsExpanded && !switchTreeNode.IsExpanded)
                switchTreeNode.Expand();

            else if (!switchCategoryNodeState.IsExpanded && switchTreeNode.IsExpanded)
                switchTreeNode.Collapse();
        }

        /// <summary>
        /// Rebuilds the entity category nodes of the switch tree from the group primitives in
        /// primBuffer, sorting each category by its own rule and restoring saved expansion and
        /// category status.
        /// </summary>
        protected void AddRemoveEntityVisibilityNodes(PrimitiveBuffer primBuffer, VisibilitySwitches.SwitchTree.EntityVisibilityNodeCollection entityVisibilityNodes, GetEntityVisibilityDelegate GetVisibilityHandler, ViewType viewType)
        {
            Dictionary<SwitchCategory, List<TriStateSwitchTreeNode>> masterNodes = new Dictionary<SwitchCategory, List<TriStateSwitchTreeNode>>();
            GetMasterNodes(masterNodes, primBuffer, entityVisibilityNodes, GetVisibilityHandler);

            // Framing views also collect entities one level inside each group, where framing
            // entities sit.
            if (viewType == ViewType.Framing)
            {
                IList<Primitive> prims = primBuffer.GetAllPrimitivesOfType(typeof(GroupPrimitive), false);
                foreach (GroupPrimitive gp in prims)
                    GetMasterNodes(masterNodes, gp.Primitives, entityVisibilityNodes, GetVisibilityHandler);
            }

            entityVisibilityNodes.Clear();
            VisibilitySwitchUserState states = GetSwitchUserState(viewType);

            foreach (SwitchCategory key in masterNodes.Keys)
            {
                if (!entityVisibilityNodes.ContainsCategory(key))
                {
                    TriStateSwitchTreeNode unknonwn = new TriStateSwitchTreeNode(key.ExtractDisplayName());
                    unknonwn.Status = MultiStateTreeNode.CheckStatus.Indeterminate;
                    unknonwn.Category = key;
                    entityVisibilityNodes.Add(key, unknonwn);
                }

                TriStateSwitchTreeNode joblevel = entityVisibilityNodes[key];
                joblevel.Clear();

                if (key == SwitchCategory.Schemes)
                {
                    // Scheme nodes are listed only when there is more than one scheme.
                    if (masterNodes[key].Count > 1)
                    {
                        masterNodes[key].Sort(new SortNodeComparer(this));
                        foreach (TriStateSwitchTreeNode item in masterNodes[key])
                            joblevel.Add(item);
                    }
                }
                else if (masterNodes[key].Count > 0)
                {
                    if (key == SwitchCategory.Level)
                    {
                        // Levels are inserted in the router's level order: with existing [A, C]
                        // and B ordered after A but not after C, B goes in at position 1.
                        foreach (TriStateSwitchTreeNode newNode in masterNodes[key])
                        {
                            int pos = 0;
                            if (joblevel.Nodes.Count == 0)
                                joblevel.Add(newNode);
                            else
                                foreach (TriStateSwitchTreeNode existingNode in joblevel.Nodes)
                                {
                                    if (ViewRouter.CompareLevelIDs((Guid)newNode.Tag, (Guid)existingNode.Tag) <= 0)
                                    {
                                        joblevel.Insert(pos, newNode);
                                        // The loop stops right after inserting, so enumeration
                                        // never continues over the changed node collection.
                                        break;
                                    }
                                    pos++;
                                    if (pos >= joblevel.Nodes.Count)
                                    {
                                        joblevel.Add(newNode);
                                        break;
                                    }
                                }
                        }
                    }
                    else if (key == SwitchCategory.Groups)
                    {
                        masterNodes[key].Sort(new SortNodeComparer(this));
                        foreach (TriStateSwitchTreeNode item in masterNodes[key])
                            joblevel.Add(item);
                    }
                    else if (key == SwitchCategory.FramingPrimitives)
                    {
                        masterNodes[key].Sort(new NodeTextComparer(this));
                        foreach (TriStateSwitchTreeNode item in masterNodes[key])
                            joblevel.Add(item);
                    }
                    else if (key != SwitchCategory.FramingEntities)
                    {
                        masterNodes[key].Sort(new GenericNodeComparer(this));
                        foreach (TriStateSwitchTreeNode item in masterNodes[key])
                            joblevel.Add(item);
                    }
                }

                VisibilitySwitchNodeState nodeState = states.Find(key);
                if (nodeState != null)
                    RestoreSwitchNodeUserState(nodeState, joblevel);

                // Root status comes from the stored per-category status, Indeterminate when none
                // is stored.
                joblevel.Status = GetEntityNodeStatus(joblevel.Category);
            }
        }

        /// <summary>
        /// Collects a node for every group primitive with entity-level visibility, keyed by
        /// category. It records each entity's visibility in the checker and descends into
        /// assemblies.
        /// </summary>
        private void GetMasterNodes(Dictionary<SwitchCategory, List<TriStateSwitchTreeNode>> masterNodes, PrimitiveBuffer primBuffer, VisibilitySwitches.SwitchTree.EntityVisibilityNodeCollection entityVisibilityNodes, GetEntityVisibilityDelegate GetVisibilityHandler)
        {
            foreach (Primitive prim in primBuffer)
            {
                GroupPrimitive group = prim as GroupPrimitive;
                if (group != null && group.VisibilityMode == Primitive.VisibilityCheckType.Entity)
                {
                    bool visible = GetVisibilityHandler(group.EntityID);
                    // Visibility is recorded for every such entity, including those hidden from
                    // the tree below.
                    ViewVisibilityChecker.EntityVisibilitySwitches.SetVisibility(group.EntityID, visible);

                    TriStateSwitchTreeNode node = new TriStateSwitchTreeNode(group.Text);
                    node.Status = visible ? MultiStateTreeNode.CheckStatus.Checked : MultiStateTreeNode.CheckStatus.Unchecked;
                    node.Tag = group.EntityID;
                    node.Category = group.VisibilityCategory;
                    node.SortIndex = group.VisibilitySortOrder;

                    if (!masterNodes.ContainsKey(node.Category))
                        masterNodes.Add(node.Category, new List<TriStateSwitchTreeNode>());

                    // Hidden groups still create their category list, so the category root still
                    // appears.
                    if (!group.PrimitiveInfo.Contains("HideInVisibilityTree"))
                        masterNodes[node.Category].Add(node);

                    if (node.Category == SwitchCategory.Assemblies)
                        GetMasterNodes(masterNodes, group.Primitives, entityVisibilityNodes, GetVisibilityHandler);
                }
            }
        }

        protected virtual void SetEntityNodeStatus(SwitchCategory cat, MultiStateTreeNode.CheckStatus status)
        {
            EntityNodeStatus[cat] = status;
        }

        protected virtual MultiStateTreeNode.CheckStatus GetEntityNodeStatus(SwitchCategory cat)
        {
            if (EntityNodeStatus.ContainsKey(cat))
                return EntityNodeStatus[cat];

            return MultiStateTreeNode.CheckStatus.Indeterminate;
        }

        /// <summary>
        /// Adds, updates or removes the root switch node of each category so the tree shows only
        /// categories whose mask bits occur in the buffer and, under collaboration rules, are not
        /// unchecked in the viewer-limited tree; children are synced recursively.
        /// </summary>
        protected void AddRemoveMaskedVisibilityNodes(Hashtable masterCollection, Hashtable currentSwitchCollection, ViewType switchViewType)
        {
            bool respectCollaborationRules = ViewRouter.RespectCollaborationRules(switchViewType);
            VisibilitySwitchUserState states = GetSwitchUserState(switchViewType);

            foreach (SwitchCategory category in System.Enum.GetValues(typeof(SwitchCategory)))
            {
                TriStateSwitchTreeNode treeNode = (TriStateSwitchTreeNode)currentSwitchCollection[category];

                if (masterCollection.ContainsKey(category))
                {
                    TriStateSwitchTreeNode masterNode = (TriStateSwitchTreeNode)masterCollection[category];
                    Mask nodeMask = (Mask)masterNode.Tag;
                    bool nodeExists = treeNode != null;
                    // ContainsMaskBits tests this category's mask against the combined mask of all
                    // primitives in the buffer.
                    bool nodeRequired = nodeMask.ContainsMaskBits(MaskOfAllPrimitivesInBuffer);

                    if (respectCollaborationRules)
                    {
                        TriStateSwitchTreeNode limitedNode = GetViewerLimitedSwitchTreeData(switchViewType).MaskedNodes[category] as TriStateSwitchTreeNode;
                        if (limitedNode != null)
                            nodeRequired &= limitedNode.Status != MultiStateTreeNode.CheckStatus.Unchecked;
                    }

                    if (nodeRequired && !nodeExists)
                    {
                        // New nodes are copies of the master node, so the displayed tree and the
                        // master data stay separate objects.
                        currentSwitchCollection[category] = treeNode = new TriStateSwitchTreeNode(masterNode);
                        nodeExists = true;
                    }
                    else if (!nodeRequired && nodeExists)
                    {
                        if (MainFrm.SwitchTree.Nodes.Contains(treeNode))
                            MainFrm.SwitchTree.Nodes.Remove(treeNode);

                        currentSwitchCollection[category] = null;
                    }

                    if (nodeRequired && nodeExists)
                    {
                        treeNode.Checked = masterNode.Checked;
                        treeNode.Status = masterNode.Status;
                        AddRemoveMaskedVisibilityNodes(masterNode, treeNode, switchViewType);

                        VisibilitySwitchNodeState nodeState = states.Find(category);
                        if (nodeState != null)
                            RestoreSwitchNodeUserState(nodeState, treeNode);
                    }
                }
                else if (treeNode != null)
                {
                    if (MainFrm.SwitchTree.Nodes.Contains(treeNode))
                        MainFrm.SwitchTree.Nodes.Remove(treeNode);

                    currentSwitchCollection[category] = null;
                }
            }
        }

        /// <summary>
        /// Syncs the children of one tree node with its master node: required children are added in
        /// sorted order or updated, the rest are removed, and expansion is copied from the master.
        /// </summary>
        private void AddRemoveMaskedVisibilityNodes(TriStateSwitchTreeNode masterNode, TriStateSwitchTreeNode treeNode, ViewType switchViewType)
        {
            bool respectCollaborationRules = ViewRouter.RespectCollaborationRules(switchViewType);

            foreach (TriStateSwitchTreeNode masterChild in masterNode.Nodes)
            {
                Mask childMask = (Mask)masterChild.Tag;
                TriStateSwitchTreeNode parentNode = null;
                int index;
                TriStateSwitchTreeNode treeChild = treeNode.Find(masterChild, false, out parentNode, out index);
                bool nodeExists = treeChild != null;
                bool nodeRequired;

                if (masterChild.Nodes.Count > 0 || masterChild.PseudoLeafNode)
                {
                    nodeRequired = childMask.ContainsMaskBits(MaskOfAllPrimitivesInBuffer);
                }
                else
                {
                    // A leaf is required only if its switchable bits are not empty and every one
                    // of them is present in the buffer; with mask bits 1, 2 and 3 and NoSwitchMask
                    // bit 3, a buffer holding bits 1, 2 and 5 requires it, but one holding bits 1
                    // and 5 does not.
                    Mask switchedMask = childMask & ~masterChild.NoSwitchMask;
                    nodeRequired = !switchedMask.IsZero && (switchedMask & MaskOfAllPrimitivesInBuffer) == switchedMask;
                }

                if (respectCollaborationRules)
                {
                    TriStateSwitchTreeNode limitedRoot = GetViewerLimitedSwitchTreeData(switchViewType).MaskedNodes[masterChild.Category] as TriStateSwitchTreeNode;
                    if (limitedRoot != null)
                    {
                        TriStateSwitchTreeNode limitedParent;
                        int limitedIndex;
                        // A deep search, since the matching node may sit anywhere under the
                        // limited category root.
                        TriStateSwitchTreeNode limitedNode = limitedRoot.Find(masterChild, true, out limitedParent, out limitedIndex);
                        if (limitedNode != null)
                            nodeRequired &= limitedNode.Status != MultiStateTreeNode.CheckStatus.Unchecked;
                    }
                }

                if (nodeRequired && nodeExists)
                {
                    treeChild.Checked = masterChild.Checked;
                    treeChild.Status = masterChild.Status;
                }
                else if (nodeRequired && !nodeExists)
                {
                    treeChild = new TriStateSwitchTreeNode(masterChild);
                    treeNode.AddSorted(treeChild);
                }
                else if (!nodeRequired && nodeExists)
                {
                    treeNode.Remove(treeChild);
                }

                if (nodeRequired && treeChild != null)
                {
                    AddRemoveMaskedVisibilityNodes(masterChild, treeChild, switchViewType);

                    bool masterExpanded = masterChild.IsExpanded;
                    bool treeExpanded = treeChild.IsExpanded;
                    if (masterExpanded && !treeExpanded)
                        treeChild.Expand();
                    else if (!masterExpanded && treeExpanded)
                        treeChild.Collapse();
                }
            }

            // Children not in the master are collected first and removed afterwards, because
            // removing while enumerating Nodes would invalidate the enumeration.
            ArrayList obsoleteNodes = new ArrayList();
            foreach (TriStateSwitchTreeNode child in treeNode.Nodes)
            {
                if (!masterNode.Contains(child))
                    obsoleteNodes.Add(child);
            }

            foreach (TriStateSwitchTreeNode child in obsoleteNodes)
                treeNode.Remove(child);
        }

        /// <summary>
        /// Copies status and expansion from a tree node to the matching node in the active drawing
        /// view's master switch data, which may belong to another view than this one. Level nodes
        /// and unmatched nodes are skipped.
        /// </summary>
        public void UpdateSwitchNode(TriStateSwitchTreeNode searchNode)
        {
            if (MainFrm != null && MainFrm.ActiveView != null && MainFrm.ActiveView is DrawingView)
            {
                SwitchTreeData treeData = (MainFrm.ActiveView as DrawingView).VisibilitySwitchData;
                if (treeData != null && searchNode != null && searchNode.Category != SwitchCategory.Level)
                {
                    TriStateSwitchTreeNode masterNode = treeData.MaskedNodes[searchNode.Category] as TriStateSwitchTreeNode;
                    if (masterNode != null)
                    {
                        TriStateSwitchTreeNode parentNode = null;
                        int index = -1;
                        TriStateSwitchTreeNode node = null;
                        // A category root matches by CompareTo; anything else is found by a deep
                        // search under that root.
                        if (masterNode.CompareTo(searchNode) != 0)
                        {
                            node = masterNode.Find(searchNode, true, out parentNode, out index);
                        }
                        else
                        {
                            node = masterNode;
                        }

                        if (node != null && node != searchNode)
                        {
                            if (node.Status != searchNode.Status)
                                node.Status = searchNode.Status;

                            if (searchNode.IsExpanded && !node.IsExpanded)
                                node.Expand();
                            else if (!searchNode.IsExpanded && node.IsExpanded)
                                node.Collapse();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies switch data to the tree and repaints only when this view is the active one.
        /// </summary>
        private void UpdateSwitchTreeData()
        {
            if ((MainFrm != null) && (MainFrm.ActiveView == this))
            {
                UpdateSwitchesTree(false);
                MainFrm.VisibilitySwitches.RefreshSwitchNodes();
                this.DoRefresh();
            }
        }

        /// <summary>
        /// Brings back the snapshot from SaveSwitchTreeData and clears it; without a snapshot
        /// nothing happens.
        /// </summary>
        public void RestoreSwitchTreeData()
        {
            if (savedSwitchData != null)
            {
                switchData = savedSwitchData;
                savedSwitchData = null;

                UpdateSwitchTreeData();
            }
        }

        /// <summary>
        /// Keeps only the first snapshot until RestoreSwitchTreeData consumes it, so nested saves
        /// do not overwrite the original state.
        /// </summary>
        public void SaveSwitchTreeData()
        {
            if (savedSwitchData == null && this.VisibilitySwitchData != null)
                savedSwitchData = new SwitchTreeData(this.VisibilitySwitchData);
        }

        public virtual void UpdateSwitchTreeDataFromMask(Mask overallMask)
        {
            if (switchData != null)
            {
                switchData.OverallMask = overallMask;
                // Zero on and off masks with the non-custom flag make the check states follow the
                // overall mask alone.
                switchData.SetSwitchTreeNodeCheckState(overallMask, Mask.Zero, Mask.Zero, false); // Set up visibilitySwitchData.masterSwictchData correctly. 

                UpdateSwitchTreeData();
            }
        }

        /// <summary>
        /// Removes every user-defined entity visibility override and refreshes the tree.
        /// </summary>
        public virtual void ClearUserDefinedVisiblityOverrides() {
            if (ViewVisibilityChecker != null) {
                ViewVisibilityChecker.UserDefinedEntityVisibilityOverrides.InnerList.Clear();
                UpdateSwitchTreeData();
            }
        }

        /// <summary>
        /// Like UpdateSwitchTreeDataFromMask, but onMask and offMask force individual switches and
        /// the dropdown shows Custom.
        /// </summary>
        public virtual void UpdateCustomSwitchTreeDataFromMask(Mask overallMask, Mask onMask, Mask offMask)
        {
            if (switchData != null)
            {
                switchData.OverallMask = overallMask;
                // Update the owners and sub nodes to have the correct on/off bit states.
                switchData.SetSwitchTreeNodeCheckState(overallMask, onMask, offMask, true); // Set up visibilitySwitchData.masterSwictchData correctly. 
                // Update the dropdown box.
                MainFrm.VisibilitySwitches.SetDropdownToCustom();

                UpdateSwitchTreeData();
            }
        }

        /// <summary>
        /// Handles expand and collapse done by the user: mirrors it to the master switch data and,
        /// for root nodes, saves the expansion state for this view type.
        /// </summary>
        private void SwitchTree_AfterExpandCollapse(object sender, TreeViewEventArgs e)
        {
            // Tree changes made from code report TreeViewAction.Unknown and are ignored, so
            // programmatic expansion does not feed back into saved state.
            const TreeViewAction afterExternalEvent = TreeViewAction.Unknown;

            TriStateSwitchTreeNode switchTreeNode = (TriStateSwitchTreeNode)e.Node;

            // Shouldn't have been called from code
            if (e.Action != afterExternalEvent)
            {
                if (switchTreeNode.Category != SwitchCategory.Level)
                {
                    UpdateSwitchNode(switchTreeNode);
                }

                if (switchTreeNode.Parent == null) // Only in the case of the root nodes
                {
                    VisibilitySwitchUserState viewTypeSwitchState = GetSwitchUserState(ViewType);
                    VisibilitySwitchNodeState switchNodeState = viewTypeSwitchState.Find(switchTreeNode.Category);
                    if (switchNodeState == null)
                    {
                        switchNodeState = new VisibilitySwitchNodeState(switchTreeNode.Category);
                        viewTypeSwitchState.Add(switchNodeState);
                    }

                    switchNodeState.IsExpanded = switchTreeNode.IsExpanded;
                }
            }
        }


        /// <summary>
        /// Applies a switch change: sets the visibility mask, updates entity visibility when an
        /// entity node changed, copies visibility to the job tree, starts a new bitmap and
        /// repaints.
        /// </summary>
        public virtual void SwitchesUpdated(VisibilitySwitches.SwitchTree.EntityVisibilityNodeCollection entityVisibilityNodes, TriStateSwitchTreeNode rootObject, TriStateSwitchTreeNode nodeUpdated)
        {
            UpdateVisibilityMask(switchData.OverallMask);

            if (entityVisibilityNodes != null && nodeUpdated != null && entityVisibilityNodes.Contains(nodeUpdated))
            {
                TriStateSwitchTreeNode entityCategoryNode = entityVisibilityNodes.GetParentNode(nodeUpdated);
                // A category root pushes its status to every child: Checked shows all, Unchecked
                // hides all, and Indeterminate keeps each child's own check.
                if (entityCategoryNode == nodeUpdated)
                {
                    SetEntityNodeStatus(entityCategoryNode.Category, entityCategoryNode.Status);
                    foreach (TriStateSwitchTreeNode child in entityCategoryNode.Nodes)
                    {
                        if (entityCategoryNode.Status == MultiStateTreeNode.CheckStatus.Checked)
                            SetEntityVisibility((Guid)child.Tag, true);
                        else if (entityCategoryNode.Status == MultiStateTreeNode.CheckStatus.Unchecked)
                            SetEntityVisibility((Guid)child.Tag, false);
                        else
                            SetEntityVisibility((Guid)child.Tag, child.Checked);

                    }
                }
                else 
                    if (entityCategoryNode != null)
                        SetEntityVisibility((Guid)nodeUpdated.Tag, nodeUpdated.Checked);
                    }

            MainFrm.JobTree.CopyVisibilityFromDrawingView(ViewRouter);

            //Changing vicibillity on drawingViews should reset accelerated drawing
            CreatePanZoomBitmapTask();

            this.DoRefresh();
        }

        /// <summary>
        /// Provides views an opportunity to filer out the Visibility Mask before the final
        /// update via UpdateVisibilityMask(Mask msk)
        /// </summary>
        /// <param name="mask"></param>
        /// <param name="viewType"></param>
        /// <returns></returns>
        protected virtual Mask FilterViewerLimitedVisibilityMask(Mask mask, ViewType viewType)
        {
            Mask viewerFilterMask = GetViewerLimitedSwitchTreeFilteringMask(viewType);

            // ANDing clears every bit switched off in the viewer-limited tree while keeping the
            // rest.
            return (mask & viewerFilterMask);
        }

        /// <summary>
        /// Under collaboration rules the mask is filtered first; the checker and the router then
        /// receive the same mask so drawing and router filtering agree.
        /// </summary>
        protected virtual void UpdateVisibilityMask(Mask msk)
        {
            if (ViewRouter.RespectCollaborationRules(ViewType))
                msk = FilterViewerLimitedVisibilityMask(msk, ViewType);

            ViewVisibilityChecker.OverallMask = msk;
            ViewRouter.VisibiltyMask = msk;
        }

        /// <summary>
        /// Updates the local checker first, then the router, so the next draw and router filtering
        /// agree.
        /// </summary>
        internal void SetEntityVisibility(Guid id, bool visible)
        {
            ViewVisibilityChecker.EntityVisibilitySwitches.SetVisibility(id, visible);
            ViewRouter.SetEntityVisibility(id, visible);
        }

        internal void SetEntityVisibility(IEntityID entity, bool visible)
        {
            ViewVisibilityChecker.EntityVisibilitySwitches.SetVisibility(entity.ID, visible);
            ViewRouter.SetEntityVisibility(entity, visible);
        }

        /// <summary>
        /// Starts with every bit set and lets each entry clear the bits it filters out.
        /// </summary>
        Mask GenerateVisibilityMask(RuntimeDrawingData[] switchInfo)
        {
            Mask result = ~(Mask)0;

            for (int i = 0; i < switchInfo.Length; i++)
                switchInfo[i].FilterDrawingMask(ref result);

            return result;
        }
        #endregion

        #region Collaboration Restrictions

        /// <summary>
        /// Built once, on the first request, and reused for every later call, whatever view type is
        /// passed.
        /// </summary>
        private SwitchTreeData lastViewerLimitedSwitchData = null;

        private SwitchTreeData GetViewerLimitedSwitchTreeData(ViewType viewType)
        {
            if (lastViewerLimitedSwitchData == null)
            {
                lastViewerLimitedSwitchData = GenerateJobSwitchTreeData(viewType);
                lastViewerLimitedSwitchData.OverallMask = GenerateVisibilityFilteringMask(lastViewerLimitedSwitchData);
            }

            return lastViewerLimitedSwitchData;
        }

        private Mask GetViewerLimitedSwitchTreeFilteringMask(ViewType viewType)
        {
            return GetViewerLimitedSwitchTreeData(viewType).OverallMask;
        }

        /// <summary>
        /// Walks each category tree depth-first and clears the mask and slave mask bits of every
        /// unchecked node; indeterminate nodes are searched further, and checked nodes keep all
        /// bits below them.
        /// </summary>
        private Mask GenerateVisibilityFilteringMask(SwitchTreeData treeData)
        {
            Mask resultMask = ~(Mask)0;
            Stack<TriStateSwitchTreeNode> stack = new Stack<TriStateSwitchTreeNode>();
            foreach (TriStateSwitchTreeNode rootNode in treeData.MaskedNodes.Values)
            {
                stack.Push(rootNode);

                while(stack.Count > 0)
                {
                    TriStateSwitchTreeNode node = stack.Pop();

                    if(node.Status == MultiStateTreeNode.CheckStatus.Unchecked)
                    {
                        Mask maskDifference = ~((Mask)node.Tag);

                        resultMask &= maskDifference;

                        maskDifference = ~node.SlaveMask;

                        resultMask &= maskDifference;
                    }
                    else if (node.Status == MultiStateTreeNode.CheckStatus.Indeterminate)
                    {
                        foreach (TriStateSwitchTreeNode child in node.Nodes)
                            stack.Push(child);
                    }
                }
            }

            return resultMask;
        }
        #endregion

        #region Job related view specifications

        /// <summary>
        /// True when the properties are the overlays tab, matched by its localized name.
        /// </summary>
        public bool IsMyDisplayProperties(LormeNix.DisplayProperties.IDisplayProperties properties)
        {
            return properties.DisplayPropertyName == Strings.Text(Strings.ID.OverlaysTabHdr);
        }

        /// <summary>
        /// Reads everything from ProgramSettings, so the argument can be null, as the wheel handler
        /// passes it; changed accelerated-display settings start a new bitmap or clear it.
        /// </summary>
        public void DisplayPropertiesUpdated(LormeNix.DisplayProperties.IDisplayProperties updatedProperties)
        {
            CurrentDetailLevelAcceleratedDisplay = (
                ProgramSettings.PanZoomProperties.AcceleratedDisplay,
                ProgramSettings.PanZoomProperties.DetailLevel
            );
            _acceleratedDisplayHotkey = KeysHelper.PanZoomHotkeyToKeys(ProgramSettings.PanZoomProperties.AcceleratedDisplayHotkey);
            _detailLevelHotkey = KeysHelper.PanZoomHotkeyToKeys(ProgramSettings.PanZoomProperties.DetailLevelHotkey);
        }

        #endregion

        #region view properties
        protected RectangleF WorldBounds
        {
            get { return worldBounds; }
        }

        /// <summary>
        /// Captures the view as a bookmark. The zoom is folded into ZoomScale, so scale 3 at zoom 1
        /// is stored as 6 with no zoom value.
        /// </summary>
        public virtual ViewBookmark Bookmark
        {
            get
            {
                ViewBookmark bookmark = new ViewBookmark();

                bookmark.SetLookAt(currentPanPosition.X, currentPanPosition.Y, 0);
                float zoomScale = currentScale;

                if(currentZoomValue != 0)
                {
                    float zoomFactor = (float)Math.Pow(0.5, Math.Abs(currentZoomValue));

                    if (currentZoomValue > 0)
                        zoomFactor = 1 / zoomFactor;

                    zoomScale *= zoomFactor;
                }

                bookmark.ZoomScale = zoomScale;
                
                bookmark.ViewType = ViewType;
                bookmark.ViewedEntityID = (ViewRouter != null) ? ViewRouter.ViewedEntityID : Guid.Empty;
                bookmark.BestFit = this.ScaleIsBestfit;
                bookmark.ViewRotation = ViewRotation;
                bookmark.ViewSignX = ViewSign.X;
                bookmark.ViewSignY = ViewSign.Y;
                return bookmark;
            }
            // Restores with zoom 0, since the bookmark's scale already includes the zoom; the
            // look-at point becomes the pan position and the view repaints.
            set
            {
                currentPanPosition = new PointF(value.LookatX, value.LookatY);
                currentScale = value.ZoomScale;
                currentZoomValue = 0;
                ScaleIsBestfit = value.BestFit;
                _viewRotation = value.ViewRotation;
                _viewSign = (PointF)new FPoint(value.ViewSignX, value.ViewSignY);
                DoRefresh();
            }
        } // End of Bookmark property

        /// <summary>
        /// Created on first access and kept for the view's lifetime.
        /// </summary>
        public virtual IViewNavigator Navigator
        {
            get
            {
                if (navigator == null)
                    navigator = new DrawingViewNavigator(this);
                return navigator;
            }
        }
        private IViewNavigator navigator = null;

        /// <summary>
        /// We delay the transformer creation in order to allow the ViewAngle to be set before creation.
        /// </summary>
        public virtual IViewInputTransformer InputTransformer
        {
            get
            {
                // The transforms are built in its constructor from the rotation and sign at that
                // moment; later changes to either do not reach an existing transformer.
                if (inputTransformer == null)
                    inputTransformer = new DrawingViewInputTransformer(this);

                return inputTransformer;
            }
        }
        DrawingViewInputTransformer inputTransformer = null;

        /// <summary>
        /// Reports the world bounds together with the client rectangle.
        /// </summary>
        public virtual Daldaren.Shared.ViewNavigationInfo GetViewInformation()
        {
            return new Daldaren.Shared.ViewNavigationInfo(this.WorldBounds, this.ClientRectangle);
        }

        /// <summary>
        /// Converts between surface and world points with rotation and sign only, without scale or
        /// pan.
        /// </summary>
        internal class DrawingViewInputTransformer : IViewInputTransformer
        {
            private DrawingView sourceView;
            private Transform surfaceTransform;
            private Transform worldTransform;

            public DrawingViewInputTransformer(DrawingView sourceDrawingView)
            {
                this.sourceView = sourceDrawingView;
                this.surfaceTransform = new Transform();
                // Rotation is converted from degrees to radians and negated.
                this.surfaceTransform.Rotate((float)-this.sourceView.ViewRotation * (float)(Math.PI / 180.0));
                // Y is negated so that with the default sign (1, -1) and no rotation the transform
                // is the identity.
                this.surfaceTransform.Scale(new FPoint(this.sourceView.ViewSign.X, -this.sourceView.ViewSign.Y));
                // The world transform is the exact inverse, so converting both ways returns the
                // starting point.
                this.worldTransform = new Transform(Transform.Inverse(this.surfaceTransform));
            }

            public Vector3DStruct GetWorldPoint(Vector2DStruct surfacePoint)
            {
                FPoint point = new FPoint(surfacePoint.X, surfacePoint.Y);
                if (this.worldTransform != null)
                    point = this.worldTransform.TransformPoint(point);
                return new Vector3DStruct(point.X, point.Y, 0);
            }

            public Vector2DStruct GetSurfacePoint(Vector3DStruct worldPoint)
            {
                FPoint point = new FPoint(worldPoint.X, worldPoint.Y);
                if (surfaceTransform != null)
                    point = this.surfaceTransform.TransformPoint(point);
                return new Vector2DStruct(point.X, point.Y);
            }

            // The interface's forms: the world point as a Point3D, the surface point as a PointF.
            public Vector2DStruct GetSurfacePoint(Daldaren.Geometry.Point3D worldPoint)
            {
                return GetSurfacePoint((Vector3DStruct)worldPoint);
            }

            public Vector3DStruct GetWorldPoint(System.Drawing.PointF surfacePoint)
            {
                return GetWorldPoint((Vector2DStruct)surfacePoint);
            }
        }




        #endregion
        #region Interactive Cursor

        public virtual void StartWindowPan() { }
        public virtual void CleanupWindowPan() { }
        /// <summary>
        /// Starts a drag pan unless a zoom overlay is active: stops best-fit tracking, hides the
        /// scroll bars and records the world point under the mouse as the anchor OnMouseMove uses.
        /// </summary>
        public virtual void DoWindowPan()
        {
            foreach (object obj in viewOverlays)
                if (((DrawingViewOverlay)obj).Name == "zoomoverlay")
                    return;
            ScaleIsBestfit = false;
            if (vScrollBar != null)
                vScrollBar.Visible = false;
            if (hScrollBar != null)
                hScrollBar.Visible = false;

            panningPrevious = DPtoWP(this.PointToClient(Control.MousePosition));
            panningImage = true;
            this.Cursor = Cursors.SizeAll;
        }

        /// <summary>
        /// Ends the pan: shows the scroll bars again, recomputes their ranges and repaints at full
        /// detail.
        /// </summary>
        public virtual void EndWindowPan()
        {
            // Stop the panning
            ScaleIsBestfit = false;
            panningImage = false;
            this.Cursor = Cursors.Default;
            if (vScrollBar != null)
                vScrollBar.Visible = true;
            if (hScrollBar != null)
                hScrollBar.Visible = true;
            UpdateScrollBars();
            DoRefresh();
        }
        #endregion

        #region overlays
        public OverlayCollection ViewOverlays { get { return viewOverlays; } }
        private OverlayCollection viewOverlays = new OverlayCollection();

        /// <summary>
        /// Cleared by each idle refresh; while set and a visible overlay exists, idle passes
        /// repaint.
        /// </summary>
        public bool OverlaysRequireUpdate
        {
            get { return overlaysRequireUpdate; }
            set { overlaysRequireUpdate = value; }
        }
        private bool overlaysRequireUpdate = true;

        /// <summary>
        /// True only when an update is pending and at least one overlay is switched on by the
        /// shared settings.
        /// </summary>
        private bool OverlaysExistAndShouldBeUpdated()
        {
            if (OverlaysRequireUpdate)
                foreach (DrawingViewOverlay overlay in viewOverlays)
                    if (OverlaySettingCollection.OverlaysVisible(overlay.Name))
                        return true;

            return false;
        }

        /// <summary>
        /// Temporary overlays are drawn regardless of the settings; the others only when their
        /// setting is on.
        /// </summary>
        protected void DrawOverlays(Graphics grfx)
        {
            currentlyDrawingOverlays = true;
            foreach (DrawingViewOverlay overlay in viewOverlays)
                if ((overlay.Temporary) || (OverlaySettingCollection.OverlaysVisible(overlay.Name)))
                    overlay.Draw(grfx, TopLeft, BottomRight);
            currentlyDrawingOverlays = false;
        }


        /// <summary>
        /// Invalidates each overlay's screen rectangle and dirties the back buffer.
        /// </summary>
        public void InvalidateOverlays()
        {
            foreach (DrawingViewOverlay overlay in viewOverlays)
            {
                Rectangle rect = GetOverlayScreenBounds(overlay);
                this.Invalidate(rect);
            }
            this.BackBufferInvalidate();
        }

        /// <summary>
        /// Draws an overlay's contents into grfx with its own fitted scale, drawing the buffer
        /// below the overlay primitives unless onlyDrawOverlayPrimitives; worldBounds and the
        /// Graphics state are restored afterwards.
        /// </summary>
        internal void DrawOverlay(DrawingViewOverlay overlay, Graphics grfx, bool onlyDrawOverlayPrimitives)
        {
            GraphicsState state = grfx.Save();
            RectangleF viewWorldBounds = worldBounds;

            if (onlyDrawOverlayPrimitives)
                worldBounds = overlay.OverlayPrimitives.WorldBounds;
            else
                worldBounds = RectangleF.Union(GetDrawingBufferWorldBounds(), overlay.OverlayPrimitives.WorldBounds);

            SetupOverlayTransforms(grfx, overlay, true);

            grfx.FillRectangle(overlay.BackgroundBrush, grfx.VisibleClipBounds);

            if (!onlyDrawOverlayPrimitives)
                DrawBuffer(grfx);

            overlay.DrawOverlayPrimitives(grfx);
            grfx.Restore(state);
            worldBounds = viewWorldBounds;
        }

        /// <summary>
        /// Places the overlay's drawing as a scaled corner inset: sets its transforms, appends a
        /// scale by ScalingFactor, then moves it into its corner, allowing for the scroll bars.
        /// </summary>
        private void SetupOverlayTransforms(Graphics grfx, DrawingViewOverlay overlay, bool bestFit)
        {
            grfx.ResetTransform();
            if (bestFit)
                SetScaleForBestfit(grfx, ref overlay.DrawingScale, ref overlay.DrawingZoom, ref overlay.DrawingLookAt, ref overlay.DrawingPan);

            SetupAllTransforms(grfx, ref overlay.DrawingScale, ref overlay.DrawingZoom, ref overlay.DrawingLookAt, ref overlay.DrawingPan);

            RectangleF visibleClipBounds = grfx.VisibleClipBounds;

            float scale = overlay.ScalingFactor;
            grfx.ScaleTransform(scale, scale, MatrixOrder.Append);

            PointF position = GetOverlayScrollbarOffset(overlay);
            RectangleF drawingSpace = GetDrawingSpace();
            // Right-hand corners shift by the unused width; with ScalingFactor 0.25 and an 800
            // wide view the inset starts at 600 plus the scroll bar offset.
            if ((overlay.CurrentPosition == OverlaySettings.OverlayPosition.TopRight) || (overlay.CurrentPosition == OverlaySettings.OverlayPosition.BottomRight))
                position.X += drawingSpace.Right - drawingSpace.Width * overlay.ScalingFactor;
            if ((overlay.CurrentPosition == OverlaySettings.OverlayPosition.BottomLeft) || (overlay.CurrentPosition == OverlaySettings.OverlayPosition.BottomRight))
                position.Y += drawingSpace.Bottom - drawingSpace.Height * overlay.ScalingFactor;

            grfx.TranslateTransform(position.X, position.Y, MatrixOrder.Append);

            // Clips to the area visible before the overlay scale was appended.
            grfx.SetClip(visibleClipBounds);
        }

        /// <summary>
        /// Converts a device point to world coordinates inside the overlay's inset transform,
        /// without refitting.
        /// </summary>
        public virtual PointF OverlayDPtoWP(DrawingViewOverlay overlay, Point /*device*/ devicePt)
        {
            Graphics grfx = DrawingSurface.CreateGraphics();
            SetupOverlayTransforms(grfx, overlay, false);
            
            PointF[] points = new PointF[] { new PointF(devicePt.X, devicePt.Y) };

            TransformPoints(grfx, CoordinateSpace.World, points);
            grfx.Dispose();

            return points[0];
        }

        /// <summary>
        /// Converts in place and returns the same array.
        /// </summary>
        public virtual PointF[] OverlayDPtoWP(DrawingViewOverlay overlay, PointF[] /*device*/ devicePts)
        {
            Graphics grfx = DrawingSurface.CreateGraphics();
            SetupOverlayTransforms(grfx, overlay, false);
            TransformPoints(grfx, CoordinateSpace.World, devicePts);
            grfx.Dispose();

            return devicePts;
        }

        /// <summary>
        /// World to device inside the overlay; coordinates are truncated to whole pixels.
        /// </summary>
        public virtual Point /*device*/ OverlayWPtoDP(DrawingViewOverlay overlay, PointF /*world*/worldPt)
        {
            Graphics grfx = DrawingSurface.CreateGraphics();
            SetupOverlayTransforms(grfx, overlay, false);
            PointF[] points = new PointF[1] { worldPt };
            TransformPoints(grfx, CoordinateSpace.Device, points);
            grfx.Dispose();
            return new Point((int)points[0].X, (int)points[0].Y);
        }

        /// <summary>
        /// World to device in place; the returned array is the one passed in.
        /// </summary>
        public virtual PointF[] OverlayWPtoDP(DrawingViewOverlay overlay, PointF[] /*device*/ devicePts)
        {
            Graphics grfx = DrawingSurface.CreateGraphics();
            SetupOverlayTransforms(grfx, overlay, false);
            TransformPoints(grfx, CoordinateSpace.Device, devicePts);
            grfx.Dispose();

            return devicePts;
        }


        /// <summary>
        /// With Shift, Ctrl or Alt held, overlays are skipped so modified clicks reach the view's
        /// selection handling.
        /// </summary>
        protected DrawingViewOverlay HitTestOverlays(Point point)
        {
            if (!AnySelectionModifierKeyDown)
                foreach (DrawingViewOverlay overlay in viewOverlays)
                    if (OverlaySettingCollection.OverlaysVisible(overlay.Name))
                        if (this.GetOverlayScreenBounds(overlay).Contains(point))
                            return overlay;

            return null;
        }

        private bool AnySelectionModifierKeyDown { get { return ((ModifierKeys & Keys.Shift) != 0 ||
                                                                  (ModifierKeys & Keys.Control) != 0 ||
                                                                  (ModifierKeys & Keys.Alt) != 0); } }

        /// <summary>
        /// Screen rectangle of an overlay inset; for BottomRight at ScalingFactor 0.25 in an 800 by
        /// 600 client it is a 200 by 150 rectangle at (600, 450), before the scroll bar offset.
        /// </summary>
        protected Rectangle GetOverlayScreenBounds(DrawingViewOverlay overlay)
        {
            Point pos;
            int width = (int)(DrawingSurface.ClientRectangle.Width * overlay.ScalingFactor);
            int height = (int)(DrawingSurface.ClientRectangle.Height * overlay.ScalingFactor);

            switch (overlay.CurrentPosition)
            {
                case OverlaySettings.OverlayPosition.TopLeft:
                    pos = new Point(DrawingSurface.ClientRectangle.Left, DrawingSurface.ClientRectangle.Top);
                    break;
                case OverlaySettings.OverlayPosition.TopRight:
                    pos = new Point(DrawingSurface.ClientRectangle.Right - width, DrawingSurface.ClientRectangle.Top);
                    break;
                case OverlaySettings.OverlayPosition.BottomLeft:
                    pos = new Point(DrawingSurface.ClientRectangle.Left, DrawingSurface.ClientRectangle.Bottom - height);
                    break;
                default:
                    pos = new Point(DrawingSurface.ClientRectangle.Right - width, DrawingSurface.ClientRectangle.Bottom - height);
                    break;
            }

            PointF offSet = GetOverlayScrollbarOffset(overlay);
            pos.Offset((int)offSet.X, (int)offSet.Y);

            Rectangle rect = new Rectangle(pos, new Size(width, height));
            return rect;
        }

        /// <summary>
        /// Keeps corner insets clear of the scroll bars: the offset is the bar size plus one,
        /// negated along each axis that anchors to the right or bottom edge; WholeScreen gets none.
        /// </summary>
        private PointF GetOverlayScrollbarOffset(DrawingViewOverlay overlay)
        {
            if (overlay.CurrentPosition == OverlaySettings.OverlayPosition.WholeScreen)
                return new PointF(0, 0);

            int xOffset = vScrollBar.Width + 1;
            int yOffset = hScrollBar.Height + 1;

            PointF result = new PointF(xOffset, yOffset);

            if (overlay.CurrentPosition == OverlaySettings.OverlayPosition.TopRight)
                result.X = -result.X;
            else if (overlay.CurrentPosition == OverlaySettings.OverlayPosition.BottomLeft)
                result.Y = -result.Y;
            else if (overlay.CurrentPosition == OverlaySettings.OverlayPosition.BottomRight)
            {
                result.X = -result.X;
                result.Y = -result.Y;
            }

            return result;
        }
        #endregion

        #region Cached Resource Management
        private Pen textPen = null;

        /// <summary>
        /// Created on first use at one pixel per unit, since text is shown at 1:1; assigning a new
        /// pen disposes the old one.
        /// </summary>
        internal Pen TextPen
        {
            get
            {
                if (textPen == null)
                {
                    DrawingInfo info = new DrawingInfo();
                    info.PixelSize = 1; // we don't really care about scales, we are always showing this at 1:1.
                    textPen = RuntimeDrawingDataManager.GetPen(MainFrm.TextMask, info);
                }
                return textPen;
            }
            set
            {
                if (textPen != null)
                    textPen.Dispose();

                textPen = value;
            }
        }

        private Font textFont = null;

        internal Font TextFont
        {
            get
            {
                if (textFont == null)
                    textFont = new Font(Font.FontFamily, 0.2f, GraphicsUnit.Inch);

                return textFont;
            }
        }
        #endregion

        #region Draw UCS Symbol

        private static Pen penUCS = null;

        /// <summary>
        /// Static, so all views share one UCS pen; assigning disposes the previous pen.
        /// </summary>
        internal static Pen PenUCS
        {
            get { return DrawingView.penUCS; }
            set
            {
                if (DrawingView.penUCS != null)
                    DrawingView.penUCS.Dispose();

                DrawingView.penUCS = value;
            }
        }

        private static Brush brushUCS = null;

        /// <summary>
        /// Static, shared like the pen; assigning disposes the previous brush.
        /// </summary>
        internal static Brush BrushUCS
        {
            get { return DrawingView.brushUCS; }
            set
            {
                if (DrawingView.brushUCS != null)
                    DrawingView.brushUCS.Dispose();

                DrawingView.brushUCS = value;
            }
        }

        /// <summary>
        /// Draws the X/Y axis arrow symbol in the lower-left corner of plan views, in inch units
        /// independent of zoom, restoring the Graphics state afterwards.
        /// </summary>
        protected void DrawUCSSymbol(Graphics grfx)
        {
            if (ShouldDrawUCSIcon)
            {
                if (PenUCS == null || BrushUCS == null)
                {
                    DrawingInfo drawInfo = new DrawingInfo();
                    drawInfo.PixelSize = 1;
                    PenUCS = RuntimeDrawingDataManager.GetPen(MainFrm.MaskUCSIcon, drawInfo);
                    BrushUCS = RuntimeDrawingDataManager.GetBrush(MainFrm.MaskUCSIcon, drawInfo);
                }

                // The lookup can return null, for example when all UCS layers are hidden; then
                // nothing is drawn.
                if (PenUCS != null && BrushUCS != null) // they could have hidden all UCS layers...
                {
                    Pen pen = PenUCS;
                    Brush brush = BrushUCS;

                    GraphicsState state = grfx.Save();

                    grfx.PageScale = 1;
                    grfx.PageUnit = GraphicsUnit.Inch;

                    grfx.ResetTransform();

                    // Example: a 2 pixel pen at 96 dpi becomes about 0.021 inch while drawing; it
                    // is multiplied back afterwards because the shared pen is reused.
                    pen.Width /= grfx.DpiX; // Get the width into inches since we are not transforming the pen to be page units.
                    PointF[] points = new PointF[12]; // Load the vertices of arrow.
                    // The symbol starts 0.25 inch in from the left and 0.05 inch above the
                    // horizontal scroll bar; each following vertex is an inch offset from the
                    // previous one.
                    points[0] = new PointF(this.ClientRectangle.Left / grfx.DpiX + 0.25f, (this.ClientRectangle.Bottom - hScrollBar.Height) / grfx.DpiY - 0.05f);
                    points[1] = new PointF(points[0].X + 0.5f, points[0].Y);
                    points[2] = new PointF(points[1].X, points[1].Y + 0.05f);
                    points[3] = new PointF(points[2].X + 0.15f, points[2].Y - 0.15f);
                    points[4] = new PointF(points[3].X - 0.15f, points[3].Y - 0.15f);
                    points[5] = new PointF(points[4].X, points[4].Y + 0.05f);
                    points[6] = new PointF(points[5].X - 0.3f, points[5].Y);
                    points[7] = new PointF(points[6].X, points[6].Y - 0.3f);
                    points[8] = new PointF(points[7].X + 0.05f, points[7].Y);
                    points[9] = new PointF(points[8].X - 0.15f, points[8].Y - 0.15f);
                    points[10] = new PointF(points[9].X - 0.15f, points[9].Y + 0.15f);
                    points[11] = new PointF(points[10].X + 0.05f, points[10].Y);

                    grfx.FillPolygon(brush, points); // Color arrow with black or white.
                    grfx.DrawPolygon(pen, points); // Draw arrow.

                    using (Font f = new Font("Verdana", 0.2f, GraphicsUnit.Inch))
                    {
                        grfx.DrawString("Y", f, pen.Brush, new PointF(points[11].X + 0.05f, points[11].Y), StringFormat.GenericTypographic); // Draw Y axis.
                        grfx.DrawString("X", f, pen.Brush, new PointF(points[5].X - 0.15f, points[5].Y - 0.03f), StringFormat.GenericTypographic); // Draw X axis.
                    }

                    // restore the pen size so we don't have to tag it as StrokeUnit = 1 every time we draw.
                    pen.Width *= grfx.DpiX;
                    grfx.Restore(state);
                }
            }
        }

        /// <summary>
        /// Drawn only in plan views with the main frame's UCS option on.
        /// </summary>
        private bool ShouldDrawUCSIcon { get { return ViewType == ViewType.Plan && MainFrm.DisplayUCSSymbol; } }

        #endregion


        #region Switch tree / legend begin and end drawing

        /// <summary>
        /// While panning, the view takes raw mouse moves itself.
        /// </summary>
        public override bool IsHandlingDirectMouseMoves => panningImage;

        #endregion

        #region Hover Over Display

        /// <summary>
        /// The buffer itself, enumerated live.
        /// </summary>
        public virtual IEnumerable<Primitive> GetActiveDrawingPrimitives() { return drawingbuffer; }

        /// <summary>
        /// The first tab shows the full title. Otherwise, when no custom description is set, the
        /// entity name is used, with its extra name in parentheses if present, or the job reference
        /// for a non-entity.
        /// </summary>
        public void UpdateTitlebar(bool firstTab)
        {
            if (firstTab)
                DisplayTitlebar();
            else
            {
                if (string.IsNullOrEmpty(CustomViewDescription))
                {
                    string name = "";

                    if (ViewRouter.ViewedEntity is IEntity)
                    {
                        if (string.IsNullOrWhiteSpace(ViewRouter.EntityExtraName))
                            name = ViewRouter.EntityName;
                        else
                            name = string.Format("{0} ({1})", ViewRouter.EntityName, ViewRouter.EntityExtraName);
                    }
                    else
                        name = JobReferenceForTitleBar;

                    UpdateText(name);
                }
            }
        }

        /// <summary>
        /// A custom description is used as the title, with {0} replaced by the entity name;
        /// otherwise GetCustomViewName builds one.
        /// </summary>
        protected override void DisplayTitlebar()
        {
            string name;

            if (CustomViewDescription != null && CustomViewDescription != string.Empty)
            {
                // Check if formating for entity name {0} is required
                if (CustomViewDescription.IndexOf("{0}") >= 0)
                    name = string.Format(CustomViewDescription, ViewRouter.EntityName);
                else
                    name = CustomViewDescription;
            }
            else
                name = GetCustomViewName(ViewRouter.ViewedEntity);

            UpdateText(name);
        }

        /// <summary>
        /// Adds the draft mode prefix while the router is in draft mode and assigns Text only when
        /// it changes.
        /// </summary>
        private void UpdateText(string text)
        {
            if (ViewRouter.InDraftMode)
                text = Strings.Text(Strings.ID.DraftModeTitle) + text;

            if (this.Text != text)
                this.Text = text;
        }

        /// <summary>
        /// Entities show as "name - job reference", jobs as the job reference, and anything else as
        /// its ToString text.
        /// </summary>
        protected virtual string GetCustomViewName(object viewedEntity)
        {
            string result = viewedEntity.ToString();

            if (viewedEntity is IEntity)
            {
                IEntity entity = viewedEntity as IEntity;

                result = string.Format("{0} - {1}", entity.EntityName, JobReferenceForTitleBar);
            }
            else if (viewedEntity is IJob)
                result = JobReferenceForTitleBar;

            return result;
        } // End of GetCustomViewName(object viewedEntity)

        protected virtual string JobReferenceForTitleBar
        {
            get { return ViewRouter.JobInfo.JobReferenceName; }
        }

        public PointF ConvertClientToWorld(Point clientPoint)
        {
            return DPtoWP(clientPoint);
        }

        public Point ConvertWorldToClient(PointF worldPoint)
        {
            return WPtoDP(worldPoint);
        }

        #endregion
        #region Visibility Checker
        /// <summary>
        /// When a subclass returns true, bounds come from visible primitives only.
        /// </summary>
        protected virtual bool IncludeVisibleObjectsInWorldBounds { get { return false; } }

        /// <summary>
        /// Returns the buffer's world bounds, or the bounds of visible primitives when the subclass
        /// asks for them; sizes that IsRealisticValue rejects give RectangleF.Empty.
        /// </summary>
        public virtual RectangleF GetDrawingBufferWorldBounds()
        {
            RectangleF resultingBounds = RectangleF.Empty;

            if (this.drawingbuffer != null)
            {
                RectangleF bounds = drawingbuffer.WorldBounds;

                if (this.IncludeVisibleObjectsInWorldBounds)
                {
                    bounds = drawingbuffer.GetWorldBounds(this.ViewVisibilityChecker, DrawingInfo.VisibilityModifiers.None);
                }

                // ignore excessively large coordinates because some sort of null transform
                if (bounds.Width.IsRealisticValue() && bounds.Height.IsRealisticValue())
                    resultingBounds = bounds;
            }

            return resultingBounds;
        }

        /// <summary>
        /// Recalculates instead of using the cached bounds. Only when
        /// IncludeVisibleObjectsInWorldBounds is true is a rectangle computed; otherwise the result
        /// is RectangleF.Empty.
        /// </summary>
        public virtual RectangleF CalcDrawingBufferWorldBounds() {
            RectangleF resultingBounds = RectangleF.Empty;
            if (this.drawingbuffer != null) {
                RectangleF bounds = RectangleF.Empty;
                if (this.IncludeVisibleObjectsInWorldBounds) {
                    drawingbuffer.CalculateWorldBounds(this.ViewVisibilityChecker, DrawingInfo.VisibilityModifiers.None, true, ref bounds);
                }

                // ignore excessively large coordinates because some sort of null transform
                if (bounds.Width.IsRealisticValue() && bounds.Height.IsRealisticValue())
                    resultingBounds = bounds;
            }
            return resultingBounds;
        }

        #endregion

        #region ICommandHandler

        /// <summary>
        /// Repaints only when the handler reports that the shortcuts changed.
        /// </summary>
        internal override void UpdateVisualShortcuts(IEnumerable<VisualShortcutDetail> shortcutDetails)
        {
            if (this.VisualShortcutHandler.Update(shortcutDetails))
                DoRefresh();
        }

        #endregion

      

        #region Mouse events


        /// <summary>
        /// Client area less the visible scroll bars, starting at (0, 0).
        /// </summary>
        public virtual Rectangle GetClientRectangle()
        {
            int width = 0;
            if (vScrollBar != null)
                width = vScrollBar.Visible ? vScrollBar.Width : 0;

            int height = 0;
            if (hScrollBar != null)
                height = hScrollBar.Visible ? hScrollBar.Height : 0;

            return new Rectangle(0, 0, this.ClientRectangle.Width - width, this.ClientRectangle.Height - height);
        }

        /// <summary>
        /// Sends a mouse button to an overlay under the point, then to visual shortcuts; otherwise
        /// it converts to world coordinates with grid snap and tolerance, may show a selection
        /// popup menu, and passes the input on. It returns true in every case.
        /// </summary>
        public override bool MouseButton(UserInput /*ref*/ info)
        {
            Point devicePoint = new Point((int)info.Point.X, (int)info.Point.Y);
            DrawingViewOverlay overlay = HitTestOverlays(devicePoint);
            if (overlay != null)
                if (overlay.MouseButton(info))
                    return true;

            if (this.VisualShortcutHandler.MouseButton(info))
                return true;

            info.MousePosition = DPtoWP(devicePoint);
            info.Point = InteractiveCursor.AdjustForGridSnapWP(info.MousePosition);
            info.Tolerance = this.WorldPointSelectionTolerance;

            // A left button release with the selection modifier opens a menu of the context
            // selection commands.
            if (info.LeftButtonUp && info.Details.HasFlag(UserInput.InputDetails.SelectionModifier))
            {
                CommandArray commandArray = new CommandArray();
                
                foreach (Command commandItem in GetViewCommands(true))
                {
                    if (commandItem.MenuCategory == MenuCategories.Selections)
                    {
                        if (commandItem.ContextCommands.Count == 0)
                        {
                            if (IsSelectionItem(commandItem))
                            {
                                commandItem.Enabled = true;
                                commandArray.Add(commandItem);
                            }
                        }
                        else
                        {
                            // A grouped command is listed only if at least one sub-command
                            // qualifies; qualifying sub-commands are enabled.
                            bool foundSub = false;
                            foreach (Command subCmd in commandItem.ContextCommands)
                            {
                                if (IsSelectionItem(subCmd))
                                {
                                    subCmd.Enabled = true;
                                    foundSub = true;
                                }
                            }

                            if (foundSub)
                            {
                                commandArray.Add(commandItem);
                            }
                        }
                    }
                }

                MainFrm.CommandUI.CreatePopupMenuFromCommands(devicePoint, this, commandArray);
            }

            HandleMouseButton(info);

            return true;
        }

        /// <summary>
        /// An unhandled right press opens the view's command menu at the device position of the
        /// mouse point, after refreshing command states.
        /// </summary>
        public override void OnMouseButtonComplete(bool handled, ref UserInput /*ref*/ input)
        {
            base.OnMouseButtonComplete(handled, ref input);

            if (!handled && input.RightButtonDown)
            {
                Point location = WPtoDP(input.MousePosition);

                OnAppIdleUIUpdate();

                CommandArray commandArray = GetViewCommands(true);
                MainFrm.CommandUI.CreatePopupMenuFromCommands(location, this, commandArray);
            }
        }

        private void HandleMouseButton(UserInput /*ref*/ info)
        {
            AppPortal.ProcessMouseButton(ref info, ViewRouter);
        }

        #region Conditional System.Diagnostis.Debug methods

        /// <summary>
        /// Compiled only in DEBUG builds; the compiler drops calls to it elsewhere.
        /// </summary>
        [Conditional("DEBUG")]
        private void DebugOnly_SystemTimerWithDynamicMouseInfo(UserInput info, bool start)
        {
            string guiInputType = (info.Details & (UserInput.InputDetails.MonitorGUI_Up | UserInput.InputDetails.MonitorGUI_Down)).ToString();
            string keyModifiers = (info.Details & (UserInput.InputDetails.ControlIsDown | UserInput.InputDetails.AltIsDown)).ToString();
        }

        #endregion

        /// <summary>
        /// A command qualifies when its invariant text contains "&lt;name&gt;ContextSelection" and
        /// it belongs to a specific view type.
        /// </summary>
        private bool IsSelectionItem(Command cmd)
        {
            bool result = false;

            if (cmd.Invariant.IndexOf("<name>ContextSelection") != -1 && cmd.CommandView != ViewType.None)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Reads the live cursor position rather than e and stores its world position for hit
        /// tests.
        /// </summary>
        protected override void SetCurrentMousePosition(MouseEventArgs e)
        {
            HitTestDetail.InternalSetMousePosition(DPtoWP(this.PointToClient(Control.MousePosition)));
        } // End of SetCurrentMousePosition(MouseEventArgs e)

        /// <summary>
        /// A mouse press hides the hover popup.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (IsClosing || this.IsDisposed)
                return;

            if (currentHoverOverInfo != null)
            {
                currentHoverOverInfo = null;
                this.Invalidate();
            }

            base.OnMouseDown(e);
        }

        private PointF previousMousePosition = new System.Drawing.PointF(0f, 0f);

        /// <summary>
        /// Ignores events at an unchanged position. Moving more than the aperture from the hover
        /// point clears the popup; while panning it shifts the pan and repaints, otherwise it
        /// re-arms hover detection and forwards the move to an overlay.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (IsClosing || this.IsDisposed || this.Disposing)
                return;

            PointF currentMousePosition = new PointF((float)e.X, (float)e.Y);
            if (currentMousePosition != previousMousePosition)
            {
                // Clear Hover Over If Movement is larger then tolerance.
                if (currentHoverOverInfo != null && !currentHoverOverInfo.IsEmpty)
                {
                    PointF diff = new PointF(currentMousePosition.X - lastHoverOverPos.X, currentMousePosition.Y - lastHoverOverPos.Y);
                    float aee = (float)Math.Sqrt((diff.X * diff.X) + (diff.Y * diff.Y));
                    int tolerances = mainFrame.ViewProperties.ApertureSize;
                    // The limit is a strict greater-than: moving (6, 8) pixels is 10 pixels and
                    // keeps the popup at a 10 pixel aperture.
                    if (aee > tolerances)
                    {
                        currentHoverOverInfo = null;
                        this.Invalidate();
                    }
                }

                if (panningImage)
                {
                    Point point = this.PointToClient(Control.MousePosition);

                    PointF wp = DPtoWP(point);
                    // Shifting the pan by exactly the difference puts panningPrevious back under
                    // the cursor, so the anchor never needs updating during the drag.
                    currentPanPosition.X -= (wp.X - panningPrevious.X);
                    currentPanPosition.Y -= (wp.Y - panningPrevious.Y);
                    previousMousePosition = currentMousePosition;
                    this.DoRefresh();
                    return;
                }
                else
                {
                    // This can be processed directly here or through
                    // idle or periodic time.  I think that the drawback
                    // of doing it here is that we may not be able to
                    // pump everything through.  Secondary mouse behaviors
                    // are somewhat heavy by design.
                    this.ResetMouseEventArgs();
                    previousMousePosition = currentMousePosition;
                    DrawingViewOverlay overlay = HitTestOverlays(new Point(e.X, e.Y));
                    if (overlay != null)
                        overlay.MouseMove(new Point(e.X, e.Y), e.Button);
                }
            }
        }
        #endregion  // Mouse events

        #region Key events

        public override void OnKeyInputComplete(bool handled, ref UserKeyInput /*ref*/ input)
        {
  	        base.OnKeyInputComplete(handled, ref input);
        }
        #endregion // Key events

        #region Hover over preview

        /// <summary>
        /// Orders nodes by their position within their parent.
        /// </summary>
        public class GenericNodeComparer : IComparer<TriStateSwitchTreeNode>
        {
            public virtual int Compare(TriStateSwitchTreeNode node1, TriStateSwitchTreeNode node2)
            {
                return node1.Index.CompareTo(node2.Index);
            }

            protected DrawingView view;
            public GenericNodeComparer(DrawingView parentView)
            {
                view = parentView;
            }
        }

        /// <summary>
        /// Orders nodes by their SortIndex, taken from the group's visibility sort order.
        /// </summary>
        public class SortNodeComparer : IComparer<TriStateSwitchTreeNode>
        {
            public virtual int Compare(TriStateSwitchTreeNode node1, TriStateSwitchTreeNode node2)
            {
                return node1.SortIndex.CompareTo(node2.SortIndex);
            }

            protected DrawingView view;
            public SortNodeComparer(DrawingView parentView)
            {
                view = parentView;
            }
        }

        /// <summary>
        /// Orders nodes by text with the culture-sensitive string comparison.
        /// </summary>
        public class NodeTextComparer : SortNodeComparer
        {
            public NodeTextComparer(DrawingView parentView)
                : base(parentView)
            {
            }

            public override int Compare(TriStateSwitchTreeNode node1, TriStateSwitchTreeNode node2)
            {
                return node1.Text.CompareTo(node2.Text);
            }
        }

        /// <summary>
        /// Orders level nodes as the router orders their level IDs.
        /// </summary>
        public class LevelNodeComparer : GenericNodeComparer
        {
            public LevelNodeComparer(DrawingView parentView)
                : base(parentView)
            {
            }

            public override int Compare(TriStateSwitchTreeNode node1, TriStateSwitchTreeNode node2)
            {
                return view.ViewRouter.CompareLevelIDs((Guid)node1.Tag, (Guid)node2.Tag);
            }
        }

        /// <summary>
        /// Popup rectangle in device pixels grown by the border radius on each side; a 100 by 40
        /// popup with radius 4 becomes 108 by 48, moved up and left by 4.
        /// </summary>
        private Rectangle ExpandedPopUpRectangle(Graphics grfx, EntityInfo.EntityInfoPopUp popUp)
        {
            PointF location = (PointF)WPtoDP(popUp.Location);
            Rectangle rect = DrawPopupHelper.PopUpRectangle(grfx, popUp, location, this.Width);
            int radius = DrawPopupHelper.PopUpBorderRadius;
            rect.X -= radius;
            rect.Y -= radius;
            rect.Width += 2 * radius;
            rect.Height += 2 * radius;
            return rect;
        }

        /// <summary>
        /// Lays popups out in columns from the top-left of bounds with 8 pixel gaps, starting a new
        /// column when the next popup would pass the bottom and stopping once the width is used up.
        /// It returns the total size and sets popup locations only when setPositions is true.
        /// </summary>
        private void CalculateTilingLayout(bool setPositions, Rectangle bounds, Graphics grfx, EntityInfo.EntityInfoPopUpCollection popUps, out float totalWidth, out float totalHeight)
        {
            float startX = bounds.X;
            float startY = bounds.Y;
            totalWidth = 0;
            totalHeight = 0;

            int count = popUps.Count;
            if (count > 0)
            {
                Rectangle[] rectangles = new Rectangle[count];
                int index = 0;
                foreach (EntityInfo.EntityInfoPopUp popUp in popUps)
                {
                    rectangles[index] = ExpandedPopUpRectangle(grfx, popUp);
                    index++;
                }

                int spacing = 8;
                float x = startX;
                float y = startY;
                index = 0;
                float columnWidth = 0;
                bool fits = true;

                foreach (EntityInfo.EntityInfoPopUp popUp in popUps)
                {
                    Rectangle rect = rectangles[index];
                    bool newColumn;
                    do
                    {
                        newColumn = false;
                        columnWidth = Math.Max(columnWidth, rect.Width);
                        if (totalWidth + rect.Width > bounds.Width)
                        {
                            fits = false;
                            break;
                        }

                        float nextY = y + rect.Height + spacing;
                        if (nextY > bounds.Bottom)
                        {
                            nextY = startY;
                            x += columnWidth + spacing;
                            totalWidth += columnWidth + spacing;
                            columnWidth = 0;
                            newColumn = true;
                        }
                        else if (setPositions)
                            popUp.Location = DPtoWP(new Point((int)x, (int)y));

                        y = nextY;
                        totalHeight = Math.Max(totalHeight, y - startY);
                    } while (fits && newColumn);

                    if (!fits)
                        break;

                    index++;
                }

                // The last column's width was not yet counted.
                totalWidth += columnWidth;
            }
        }

        /// <summary>
        /// Moves inner left or up until it fits inside outer, then clamps to outer's top-left, so
        /// an inner larger than outer keeps its top-left corner inside; inner at x 700 and 200 wide
        /// in an outer ending at 800 moves to 600.
        /// </summary>
        private Point FitOneRectangleInsideAnother(Rectangle inner, Rectangle outer)
        {
            Point location = inner.Location;

            if (inner.Right > outer.Right)
                location.X -= inner.Right - outer.Right;

            if (inner.Bottom > outer.Bottom)
                location.Y -= inner.Bottom - outer.Bottom;

            if (location.X < outer.X)
                location.X = outer.X;

            if (location.Y < outer.Y)
                location.Y = outer.Y;

            return location;
        }

        /// <summary>
        /// First measures the layout, then places it at the first popup's screen position fitted
        /// inside the view less a 12 pixel margin, and lays the popups out again with positions.
        /// </summary>
        private void TilePopups(Graphics grfx, EntityInfo.EntityInfoPopUpCollection popUps)
        {
            float totalWidth, totalHeight;
            RectangleF drawingSpace = GetDrawingSpace();
            Rectangle bounds = new Rectangle((int)drawingSpace.Location.X, (int)drawingSpace.Location.Y, (int)drawingSpace.Width, (int)drawingSpace.Height);
            int margin = 12;
            bounds.Inflate(-margin, -margin);

            CalculateTilingLayout(false, bounds, grfx, popUps, out totalWidth, out totalHeight);

            if (popUps.Count > 0)
            {
                PointF firstLocation = popUps[0].Location;
                PointF firstDevicePoint = (PointF)WPtoDP(firstLocation);
                Rectangle layout = new Rectangle((int)firstDevicePoint.X, (int)firstDevicePoint.Y, (int)totalWidth, (int)totalHeight);
                bounds.Location = FitOneRectangleInsideAnother(layout, bounds);

                CalculateTilingLayout(true, bounds, grfx, popUps, out totalWidth, out totalHeight);
            }
        }

        /// <summary>
        /// Collects tiled popups whose rectangles intersect another tiled popup and returns their
        /// count; popups without the Tiled flag are ignored.
        /// </summary>
        private int FindOverlappingPopups(Graphics grfx, EntityInfo.EntityInfoPopUpCollection popUps, out EntityInfo.EntityInfoPopUpCollection overlappingPopUps)
        {
            overlappingPopUps = new EntityInfo.EntityInfoPopUpCollection();

            int count = popUps.Count;
            if (count > 0)
            {
                Rectangle[] rectangles = new Rectangle[count];
                int index = 0;
                foreach (EntityInfo.EntityInfoPopUp popUp in popUps)
                {
                    if (popUp.LayoutFlags.HasFlag(EntityInfo.PopUpLayoutFlags.Tiled))
                    {
                        rectangles[index] = ExpandedPopUpRectangle(grfx, popUp);
                        index++;
                    }
                }

                int current = 0;
                foreach (EntityInfo.EntityInfoPopUp popUp in popUps)
                {
                    if (popUp.LayoutFlags.HasFlag(EntityInfo.PopUpLayoutFlags.Tiled))
                    {
                        Rectangle rect = rectangles[current];
                        for (int i = 0; i < popUps.Count; i++)
                        {
                            Rectangle other = rectangles[i];
                            if (i != current && rect.IntersectsWith(other))
                            {
                                overlappingPopUps.Add(popUp);
                                break;
                            }
                        }
                        current++;
                    }
                }
            }

            return overlappingPopUps.Count;
        }

        /// <summary>
        /// Draw the selection preview highlights
        /// </summary>
        /// <param name="grfx"></param>
        protected void DrawSelectionPreviewHighlights(Graphics grfx, PrimitiveBuffer primitives)
        {
            DrawingInfo drawInfo = new DrawingInfo(BackColor);
            drawInfo.Grfx = grfx;

            Pen highlightPen = MainFrm.GetPen(MainFrm.MaskHoverOverSelectionPreview, drawInfo);
            Brush highlightBrush = MainFrm.GetBrush(MainFrm.MaskHoverOverSelectionPreview, drawInfo);

            // Walks groups breadth-first, queuing each group's primitives instead of recursing.
            Queue<PrimitiveBuffer> primitiveBuffers = new Queue<PrimitiveBuffer>();

            primitiveBuffers.Enqueue(primitives);
            while (primitiveBuffers.Count > 0)
            {
                PrimitiveBuffer tempBuffer = primitiveBuffers.Dequeue();
                foreach (Primitive prm in tempBuffer)
                {
                    // Only visible, printable primitives that are not sized in pixels are
                    // highlighted.
                    if (ViewVisibilityChecker.IsVisible(prm) && prm.IsPrintable && !prm.SizeInPixels)
                    {
                        if (prm is GroupPrimitive)
                            primitiveBuffers.Enqueue(((GroupPrimitive)prm).Primitives);
                        else
                        {
                            bool isClosed = false;
                            PointF[] pnts = prm.ConvertToPoints(out isClosed);
                            if (pnts != null && pnts.Length > 0)
                            {
                                PointF[] viewPts = new PointF[pnts.Length];
                                for (int i = 0; i < pnts.Length;i++)
                                    viewPts[i] = (PointF)WPtoDP(pnts[i]);

                                if (isClosed)
                                    grfx.FillPolygon(highlightBrush, viewPts);

                                // Open shapes stop before the closing segment: with three points,
                                // edges 0 to 1 and 1 to 2 are drawn, and the loop ends when j
                                // reaches the last point.
                                for (int i = 0; i < viewPts.Length;i++)
                                {
                                    int j = (i + 1) % viewPts.Length;
                                    grfx.DrawLine(highlightPen, viewPts[i], viewPts[j]);
                                    if (!isClosed && j + 1 == viewPts.Length)
                                        break;
                                }
                            }
                        }
                    }
                }
            }

            // The pen and brush fetched for this pass are disposed here after use.
            highlightPen.Dispose();
            highlightBrush.Dispose();
        }


        /// <summary>
        /// Draws the hover selection highlight if enabled, then the popups when the display setting
        /// allows. Mouse-anchored popups are placed next to the cursor and overlapping ones are
        /// tiled.
        /// </summary>
        protected void DrawHoverOverDisplay(Graphics grfx)
        {
            if (currentHoverOverInfo != null)
            {
                EntityInfo entityInformation = currentHoverOverInfo;

                if (MainFrm.ViewProperties.HoverOverHighlightSelectionPreview)
                {
                    if (entityInformation.Primitives != null && entityInformation.Primitives.Count > 0)
                    {
                        DrawSelectionPreviewHighlights(grfx,entityInformation.Primitives);
                    }
                }

                if (entityInformation.HasPopUps)
                {
                    HoverOverDisplays display = MainFrm.ViewProperties.GetHoverOverDisplay(ViewType, entityInformation);
                    if ((display == HoverOverDisplays.OnWhenEdit && entityInformation.IsActiveInputEditType) || display == HoverOverDisplays.OnAlways)
                    {
                        // Calculate tile layout
                        Point currentMouseViewPosition = this.PointToClient(Control.MousePosition);
                        // A quarter of the cursor size, so a 32 pixel cursor gives 8; a popup
                        // without alignment flags lands 8 right and 8 below the mouse, and a
                        // Right-aligned one 16 right.
                        int deltaX = this.Cursor.Size.Width / 4;
                        int deltaY = this.Cursor.Size.Height / 4;

                        for (int i = 0; i < entityInformation.PopUps.Count; i++)
                        {
                            if (entityInformation.PopUps[i].LayoutFlags.HasFlag(EntityInfo.PopUpLayoutFlags.MousePosition))
                            {
                                Point pointPopUp = currentMouseViewPosition;

                                if (!entityInformation.PopUps[i].Alignment.HasFlag(EntityInfo.PopUpAlignment.Left))
                                    pointPopUp.X += deltaX;

                                if (entityInformation.PopUps[i].Alignment.HasFlag(EntityInfo.PopUpAlignment.Right))
                                    pointPopUp.X += deltaX;

                                if (!entityInformation.PopUps[i].Alignment.HasFlag(EntityInfo.PopUpAlignment.Top))
                                    pointPopUp.Y += deltaY;

                                if (entityInformation.PopUps[i].Alignment.HasFlag(EntityInfo.PopUpAlignment.Bottom))
                                    pointPopUp.Y += deltaY;

                                entityInformation.PopUps[i].Location = DPtoWP(pointPopUp);
                            }
                        }

                        EntityInfo.EntityInfoPopUpCollection overlappingPopUpCollection = new EntityInfo.EntityInfoPopUpCollection();
                        if (FindOverlappingPopups(grfx, entityInformation.PopUps, out overlappingPopUpCollection) > 0)
                            TilePopups(grfx, overlappingPopUpCollection);
                       

                        foreach (EntityInfo.EntityInfoPopUp popUp in entityInformation.PopUps)
                        {
                            PointF point = (PointF)WPtoDP(popUp.Location);
                            DrawPopupHelper.PopUpDraw(grfx, popUp, point, true, MainFrm.MaskHoverOverPopUp, this.Width);
                           
                        }
                    }
                }
            }
        }

        private Point lastHoverOverPos;

        /// <summary>
        /// On hover in plan, elevation or 3D views, fetches information about the entity under the
        /// cursor, unless a handler disables hover or a shortcut takes it. The status bar gets that
        /// information, empty included, and the view repaints when the hovered entity changes.
        /// </summary>
        protected override void OnMouseHover(EventArgs e)
        {
            if (IsClosing || this.IsDisposed)
                return;

            base.OnMouseHover(e);

            if (this.ViewRouter == null)
                return;

            if(MainFrm.Handlers.Any(h => ((LocalCommandHandlerBase)h).DisableHoverOver))
                return;

            Point screenMousePos = this.PointToClient(Control.MousePosition);
            this.lastHoverOverPos = screenMousePos;

            EntityInfo info = EntityInfo.Empty;

            if (ViewType == ViewType.Plan || ViewType == ViewType.Elevation || ViewType == ViewType.View3D)
            {
                if (!this.VisualShortcutHandler.HoverOver(info, screenMousePos))
                {
                    UserInput   inputDetails = default(UserInput);

                    if ((ModifierKeys & Keys.Alt) != 0)
                        inputDetails.Details = UserInput.InputDetails.AltIsDown;

                    inputDetails.MousePosition = this.DPtoWP(screenMousePos);
                    // Uses the snapped cursor point when the cursor is snapped and visible, so the
                    // information matches the snap.
                    if (this.InteractiveCursor.Snapped && this.InteractiveCursor.Visible)
                        inputDetails.Point = this.InteractiveCursor.WorldPointEnd;
                    else
                        inputDetails.Point         = inputDetails.MousePosition;
                    inputDetails.ViewType      = ViewType;
                    inputDetails.Tolerance     = this.WorldPointSelectionTolerance;
                    info = ViewRouter.GetEntityInfo(inputDetails); // This is an expensive call
                }
            }

            MainFrm.CommandUI.StatusBar.SetEntityInfoStrings(info.Name, info.ShortInfo, info.Properties);

            // Repaints when a popup should appear or the hovered entity changed.
            if (currentHoverOverInfo == null && !info.IsEmpty || currentHoverOverInfo != null && currentHoverOverInfo.EntityID != info.EntityID)
                this.Invalidate();

            currentHoverOverInfo = info;
        }
        #endregion // Hover over preview
        #region Input Events

        /// <summary>
        /// Try and dispatch the event.
        /// </summary>
        /// <param name="info">Input Data</param>
        /// <returns>true if consumed</returns>
        public override bool InputEvent(UserInput info)
        {
            base.InputEvent(info);
            // A key's input carries no point (MainFrame.KeyDownHandler gives it none).
            if (info.Point != null)
                info.Point = DPtoWP(new Point((int)info.Point.X, (int)info.Point.Y));
            // The point has been converted to world coordinates before AppPortal receives it; the
            // event is reported as consumed.
            AppPortal.ProcessInputEvent(ref info, this.viewRouter);
            return true;
        }
        #endregion
        /// <summary>
        /// Applies a batch of router changes to the buffer: adds, changes and removes group
        /// primitives, recomputes the masks of changed groups and of the whole buffer, flags the
        /// switch tree when groups or masks changed, and starts a new bitmap. Returns true.
        /// </summary>
        public virtual bool UpdateDrawingBuffer(Daldaren.Shared.DrawingPrimitives.PrimitiveChangeBuffer changes)
        {
            Daldaren.Shared.DebugTools.StatusListener.UpdateStatus(this.ViewType.ToString() + " : UpdateDrawingBuffer");
            bool fRebuildBitMap = true;

            drawingbuffer.BackgroundColorHint = changes.BackgroundColorHint;

            Color viewColor = RuntimeDrawingDataManager.GetMaskFillColor(changes.BackgroundColorHint);
            // The background hint's colour with full opacity, since Color.FromArgb with three
            // components sets alpha to 255.
            this.BackColor = Color.FromArgb(viewColor.R, viewColor.G, viewColor.B);

            int foundItemsBeginning = alreadyFoundGroupPrimitives.Count;
            foreach (IEntityChangeTokenUI update in changes)
            {
                if (update.PrimitiveBuffer != null)
                {
                    #region update our buffer

                    if (update.ActionChanged == EntityAction.Added)
                    {
                        AddToDrawingBuffer(update);
                    }
                    else if (update.ActionChanged == EntityAction.Changed)
                    {
                        ChangeInDrawingBuffer(update);
                    }
                    else if (update.ActionChanged == EntityAction.Deleted)
                    {
                        RemoveFromDrawingBuffer(update);
                    }
                    #endregion
                }
            }
            int foundItemsEnding = alreadyFoundGroupPrimitives.Count;
            // Any change in the number of known groups means entities were added or removed, so
            // the entity switch nodes need rebuilding.
            needSwitchTreeUpdate |= !(foundItemsBeginning == foundItemsEnding);

            // Groups marked during this batch recompute their masks from their children and notify
            // their collections; the mark is cleared for the next batch.
            foreach (RecursiveGroupPrimitiveLookupNode node in alreadyFoundGroupPrimitives.Values)
            {
                if(node != null && node.Updated)
                {
                    node.Updated = false;
                    if (node.GroupPrim != null)
                    {
                        node.GroupPrim.SetMaskFromPrimitives();
                        node.GroupPrim.Primitives.OnCollectionModified();
                    }
                }
            }

            drawingbuffer.OnCollectionModified();

            // update drawingbuffermask, visibility and world bounds all at once, if we need to.
            Mask newMask = CompleteUpdate(drawingbuffer);
            needSwitchTreeUpdate |= MaskOfAllPrimitivesInBuffer != newMask;
            MaskOfAllPrimitivesInBuffer = newMask;
            CreatePanZoomBitmapTask();

            return fRebuildBitMap;
        }

        /// <summary>
        /// Setting it true also requests a switch tree rebuild on the next idle pass.
        /// </summary>
        public virtual bool UpdateSwitchTreeImmediately 
        { 
            get { return updateSwitchTreeImmediately; }
            set
            {
                updateSwitchTreeImmediately = value;
                if (value)
                {
                    needSwitchTreeUpdate = true;
                }
            }
        }
        private bool updateSwitchTreeImmediately = false;
        /// <summary>
        /// Setting it true makes the next idle pass replace worldBounds and repaint, even without
        /// buffer changes.
        /// </summary>
        internal bool ForceBestFitScaleUpdate { set { forceBestFitScaleUpdate= value; } }

        // this updates both visibility and maskofallprimitives, we really only need to do this after the throttle is triggered.
        protected static Mask CompleteUpdate(PrimitiveBuffer buffer)
        {
            // ORs the masks of every primitive in the buffer, flattened through groups; an empty
            // buffer gives the empty mask.
            return Mask.OrAll(PrimitiveBuffer.FlattenPrimitives(buffer, false).Select(p => p.Mask));
        }

        protected Mask MaskOfAllPrimitivesInBuffer { get { return maskOfAllPrimitivesInBuffer; } set { maskOfAllPrimitivesInBuffer = value; } }
        private Mask maskOfAllPrimitivesInBuffer = Mask.Zero;

        /// <summary>
        /// Starts true so the first idle pass builds the switch tree.
        /// </summary>
        protected bool needSwitchTreeUpdate = true;
        protected bool forceBestFitScaleUpdate = false;
        /// <summary>
        /// Every group primitive in the buffer, nested ones included, keyed by entity ID and linked
        /// to the lookup node of its parent group.
        /// </summary>
        private Dictionary<Guid, RecursiveGroupPrimitiveLookupNode> alreadyFoundGroupPrimitives =
            new Dictionary<Guid, RecursiveGroupPrimitiveLookupNode>();

        /// <summary>
        /// The buffer and the lookup table are cleared together so they never disagree.
        /// </summary>
        protected void ClearDrawingBuffer()
        {
            drawingbuffer.Clear();

            alreadyFoundGroupPrimitives.Clear();
        }

        /// <summary>
        /// Adds an entity's group to its parent group when the parent is known, otherwise to the
        /// top of the buffer; an entity already present is treated as a change instead.
        /// </summary>
        private void AddToDrawingBuffer(IEntityChangeTokenUI update)
        {
            RecursiveGroupPrimitiveLookupNode found;
            if (alreadyFoundGroupPrimitives.TryGetValue(update.EntityID, out found))
            {
                this.ChangeInDrawingBuffer(update);
                return;
            }

            GroupPrimitive parent = null;
            RecursiveGroupPrimitiveLookupNode foundParent = null;
            if (update.ParentID != Guid.Empty && 
                alreadyFoundGroupPrimitives.TryGetValue(update.ParentID, out foundParent))
                parent = foundParent.GroupPrim;

            (parent != null ? parent.Primitives : drawingbuffer).Add(update.PrimitiveBuffer);

            AddToFoundTable(update.PrimitiveBuffer, foundParent);  // report the parent's mask change as well.
        }

        /// <summary>
        /// Replaces an entity's group in place, or moves it when its parent entity changed;
        /// entities not yet in the lookup table are ignored.
        /// </summary>
        private void ChangeInDrawingBuffer(IEntityChangeTokenUI update)
        {
            RecursiveGroupPrimitiveLookupNode node;
            if (alreadyFoundGroupPrimitives.TryGetValue(update.EntityID, out node))
            {
                GroupPrimitive oldGroup = node.GroupPrim;
                RecursiveGroupPrimitiveLookupNode oldParent = node.ParentNode;

                // test to see if the parent has changed.
                if (oldParent != null && oldParent.GroupPrim.EntityID != update.ParentID)
                {
                    // handle changing level groups
                    RemoveFromDrawingBuffer(update);
                    AddToDrawingBuffer(update);
                    return;
                }

                (oldParent != null ? oldParent.GroupPrim.Primitives : drawingbuffer).Replace(oldGroup, update.PrimitiveBuffer);

                UpdateFoundTable(update.PrimitiveBuffer, oldParent); // report the parent's mask change as well.
            }
        }

        /// <summary>
        /// Removes an entity's group and all nested groups from the lookup table; unknown entities
        /// are ignored.
        /// </summary>
        private void RemoveFromDrawingBuffer(IEntityChangeTokenUI update)
        {
            RecursiveGroupPrimitiveLookupNode node;
            if (alreadyFoundGroupPrimitives.TryGetValue(update.EntityID, out node))
            {
                GroupPrimitive oldGroup = node.GroupPrim;
                RecursiveGroupPrimitiveLookupNode oldParent = node.ParentNode;

                (oldParent != null ? oldParent.GroupPrim.Primitives : drawingbuffer).Remove(oldGroup);

                RemoveFromFoundTable(oldGroup);
            }
        }

        /// <summary>
        /// Registers a group and, recursively, every nested group under it, marking the chain up to
        /// the root as updated so their masks are recomputed.
        /// </summary>
        private void AddToFoundTable(GroupPrimitive gp, RecursiveGroupPrimitiveLookupNode parentNode)
        {
            RecursiveGroupPrimitiveLookupNode node = new RecursiveGroupPrimitiveLookupNode(gp, parentNode);
            alreadyFoundGroupPrimitives[gp.EntityID] = node;
            MarkUpdated(node);
            if (gp.Primitives.ContainsGroupPrimitives)
                foreach (Primitive prm in gp.Primitives)
                {
                    GroupPrimitive sgp = prm as GroupPrimitive;
                    if (sgp != null)
                        AddToFoundTable(sgp, node);
                }
        }

        /// <summary>
        /// Marks the parent updated before removal, because its mask must be recomputed without
        /// this group.
        /// </summary>
        private void RemoveFromFoundTable(GroupPrimitive gp)
        {
            RecursiveGroupPrimitiveLookupNode node;
            if (alreadyFoundGroupPrimitives.TryGetValue(gp.EntityID, out node))
                MarkUpdated(node.ParentNode);

            alreadyFoundGroupPrimitives.Remove(gp.EntityID);
            if (gp.Primitives.ContainsGroupPrimitives)
                foreach (Primitive prm in gp.Primitives)
                {
                    GroupPrimitive sgp = prm as GroupPrimitive;
                    if (sgp != null)
                        RemoveFromFoundTable(sgp);
                }
        }

        /// <summary>
        /// Re-registers a replaced group: the old nested groups leave the table, the new ones are
        /// added under the same lookup node, and the node is pointed at the new group and parent.
        /// </summary>
        private void UpdateFoundTable(GroupPrimitive gp, RecursiveGroupPrimitiveLookupNode parentNode)
        {
            RecursiveGroupPrimitiveLookupNode node;

            if (alreadyFoundGroupPrimitives.TryGetValue(gp.EntityID, out node))
            {
                GroupPrimitive oldGP = node.GroupPrim;
                if (oldGP.Primitives.ContainsGroupPrimitives)
                    foreach (Primitive prm in oldGP.Primitives)
                    {
                        GroupPrimitive sgp = prm as GroupPrimitive;
                        if (sgp != null)
                            RemoveFromFoundTable(sgp);
                    }
            }
            else
                node = new RecursiveGroupPrimitiveLookupNode(gp, parentNode);

            if (gp.Primitives.ContainsGroupPrimitives)
                foreach (Primitive prm in gp.Primitives)
                {
                    GroupPrimitive sgp = prm as GroupPrimitive;
                    if (sgp != null)
                        AddToFoundTable(sgp, node);
                }

            node.GroupPrim = gp;
            node.ParentNode = parentNode;
            MarkUpdated(node);
        }

        /// <summary>
        /// Marks a node and its ancestors, stopping at the first one already marked, so each
        /// ancestor is visited at most once per batch.
        /// </summary>
        private static void MarkUpdated(RecursiveGroupPrimitiveLookupNode node)
        {
            if (node != null && !node.Updated)
            {
                node.Updated = true;
                MarkUpdated(node.ParentNode);
            }
        }

        /// <summary>
        /// Lookup entry for one group primitive. Updated is set when the group or something inside
        /// it changed and is cleared once UpdateDrawingBuffer has recomputed its mask.
        /// </summary>
        private class RecursiveGroupPrimitiveLookupNode
        {
            public bool Updated = false;
            public GroupPrimitive GroupPrim;
            public RecursiveGroupPrimitiveLookupNode ParentNode;

            public RecursiveGroupPrimitiveLookupNode(GroupPrimitive gp, RecursiveGroupPrimitiveLookupNode parent)
            {
                GroupPrim = gp;
                ParentNode = parent;
            }
            public override string ToString()
            {
                string result = string.Empty;

                if (GroupPrim != null)
                    result += GroupPrim.Text;

                if (ParentNode != null && ParentNode.GroupPrim != null)
                    result += ", " + ParentNode.GroupPrim.Text;

                return result;
            }
        }

        /// <summary>
        /// Finds the first top-level group with the entity ID, without descending into nested
        /// groups; returns null when none matches.
        /// </summary>
        private GroupPrimitive GroupPrimitiveSearch(PrimitiveBuffer buffer, Guid entityID)
        {
            GroupPrimitive result = null;

            if (buffer.ContainsGroupPrimitives)
            {
                foreach (Primitive prim in buffer)
                {
                    GroupPrimitive group = prim as GroupPrimitive;
                    if (group != null && group.EntityID == entityID)
                    {
                        result = group;
                        break;
                    }
                }
            } // End of if (primBuffer.ContainsGroupPrimitives)

            return result;
        }

        /// <summary>
        /// Compiled only in DEBUG builds: builds a message naming the group or primitive type, the
        /// first stack line and the exception text.
        /// </summary>
        [Conditional("DEBUG")]
        protected virtual void ReportDrawingError(Exception ee, Primitive prim)
        {
            string exceptionMessage =
                "An exception in " + this.GetType().ToString() + " occurred while displaying ";

            if ((prim is GroupPrimitive) && ((prim as GroupPrimitive).Text.Length > 0))
                exceptionMessage += "the GroupPrimitive named '" + (prim as GroupPrimitive).Text + "'\n";
            else
                exceptionMessage += "a Primitive of type '" + prim.GetType().ToString() + "'\n";

            if (ee.StackTrace != null && ee.StackTrace.Length > 0)
                exceptionMessage += "\n\nThe problem occurred\n" + ee.StackTrace.Substring(0, ee.StackTrace.IndexOf("\r\n")).TrimStart(' ');


            exceptionMessage += "\n\nThe problem is as follows:\n" + ee.Message;
        } // End of ReportDrawingError(Exception ee, Primitive prim)


        #region Draw Scheme Panel Methods

        #region Hover Over Display

        /// <summary>
        /// Unhandled wheel input zooms about the mouse. With the detail hotkey held, it steps the
        /// pan/zoom detail level instead, and the cursor is reset after a pause of 1000 in the
        /// timer's units.
        /// </summary>
        public override void OnInputEventComplete(bool handled, ref UserInput /*ref*/ input)
        {
            if (!handled)
            {
                if (input.Details.HasFlag(UserInput.InputDetails.WheelForward))
                {
                    if (this._detailLevelHotkey != Keys.None && ModifierKeys == this._detailLevelHotkey)
                    {
                        _zoomPropertiesChangeActionTimer.StartAndUpdate(
                            interval             : this._zoomPropertiesChangeActionTimerInterval, 
                            onStart          : () => ChangeFastPanZoomPropertiesToNext(),
                            onUpdate         : () => ChangeFastPanZoomPropertiesToNext(),
                            onComplete        : () => RestoreDefaultCursor()
                        );
                        return;
                    }
                    ZoomIn(true);
                }
                else if (input.Details.HasFlag(UserInput.InputDetails.WheelBack))
                {
                    if (this._detailLevelHotkey != Keys.None && ModifierKeys == this._detailLevelHotkey)
                    {
                        _zoomPropertiesChangeActionTimer.StartAndUpdate(
                            interval             : this._zoomPropertiesChangeActionTimerInterval, 
                            onStart          : () => ChangeFastPanZoomPropertiesToPrev(),
                            onUpdate         : () => ChangeFastPanZoomPropertiesToPrev(),
                            onComplete        : () => RestoreDefaultCursor()
                        );
                        return;
                    }
                    ZoomOut(true);
                }
            }
        }

        private DelayedActionHelper _zoomPropertiesChangeActionTimer = new DelayedActionHelper();
        private int _zoomPropertiesChangeActionTimerInterval = 1000;
        private void ChangeFastPanZoomPropertiesToNext()
        {
            ChangeFastPanZoomProperties(() => ProgramSettings.PanZoomProperties.Next());
        }
        private void ChangeFastPanZoomPropertiesToPrev()
        {
            ChangeFastPanZoomProperties(() => ProgramSettings.PanZoomProperties.Prev());
        }
        /// <summary>
        /// Restores the ordinary cursor only after a detail change showed the special cursor.
        /// </summary>
        private void RestoreDefaultCursor() {
            if (fastPanZoomChanging) {
                var currentPrimitive = new InteractiveCursorPrimitive();
                this.InteractiveCursorChanged(currentPrimitive);
                fastPanZoomChanging = false;
            }
        }
        private bool fastPanZoomChanging = false;

        /// <summary>
        /// Applies a detail change only when more than 0.1 seconds have passed since the previous
        /// wheel event. Each event updates the timestamp, so events at 0, 0.05 and 0.3 seconds
        /// apply at 0 and 0.3 only. Changes are applied, shown on the cursor and saved.
        /// </summary>
        private void ChangeFastPanZoomProperties(Action action)
        {
            if (!EnableFastDrawing) { return; } 
            var curr = DateTime.Now; 
            if (curr - _lastFastPanZoomChanged > FastPanZoomChangedWheelDelay) {
                action();
                DisplayPropertiesUpdated(null);
                this.InteractiveCursorChanged(FastPanZoomCursor());
                fastPanZoomChanging = true;
                global::Daldaren.EntityManager.SchemeTemplateManager.SaveProgramStorage(new Shared.DisplayProperties.DisplayPanZoomProperties(ProgramSettings.PanZoomProperties));
            }
            _lastFastPanZoomChanged = curr;
        }
        /// <summary>
        /// One million ticks of 100 nanoseconds each, which is 0.1 seconds.
        /// </summary>
        private static readonly TimeSpan FastPanZoomChangedWheelDelay = new TimeSpan(1000 * 1000);

        /// <summary>
        /// Chooses a cursor image for the current fast pan/zoom state: off when accelerated display
        /// is disabled, otherwise one per detail level; an unknown level keeps the cursor's default
        /// image.
        /// </summary>
        private DrawingViewCursor FastPanZoomCursor()
        {
            var cursor = new DrawingViewCursor(this);
            if (!ProgramSettings.PanZoomProperties.AcceleratedDisplay) {
                cursor.CustomCursor = DrawingViewCursor.CustomCursorImage.FastPanZoomOff;
            } else {
                switch (ProgramSettings.PanZoomProperties.DetailLevel) {
                case PanZoomProperties.PanZoomDetailLevel.Low:
                    cursor.CustomCursor = DrawingViewCursor.CustomCursorImage.FastPanZoomLow;
                    break;
                case PanZoomProperties.PanZoomDetailLevel.Medium:
                    cursor.CustomCursor = DrawingViewCursor.CustomCursorImage.FastPanZoomMedium;
                    break;
                case PanZoomProperties.PanZoomDetailLevel.High:
                    cursor.CustomCursor = DrawingViewCursor.CustomCursorImage.FastPanZoomHigh;
                    break;
                case PanZoomProperties.PanZoomDetailLevel.UltraHigh:
                    cursor.CustomCursor = DrawingViewCursor.CustomCursorImage.FastPanZoomUltraHigh;
                    break;
                default:
                    break;
                }
            }
            return cursor;
        }
        #endregion

        #region Stubs-To be deleted
        /// <summary>
        /// When the subscription succeeds, it requests a switch tree rebuild and points every
        /// editor form at the new router.
        /// </summary>
        public override bool SubscribeToViewRouter(IViewRouter vwr)
        {
            bool loadFormsIfEventSubscribed = base.SubscribeToViewRouter(vwr);
            if (loadFormsIfEventSubscribed)
            {
                needSwitchTreeUpdate = true;

                foreach (Form editForm in baseEditFormCollection)
                    if (editForm is Daldaren.Shared.DesignedDialogs.BaseEditorForm)
                    {
                        Daldaren.Shared.DesignedDialogs.BaseEditorForm castededitForm = editForm as Daldaren.Shared.DesignedDialogs.BaseEditorForm;
                        if (castededitForm.CurrentView != vwr)
                            castededitForm.CurrentView = vwr;
                    }
            }

            return loadFormsIfEventSubscribed;
        }
        #endregion
        #endregion

        #region IDraftModeStatusChange Interface Members 

        /// <summary>
        /// Allowed reapplies the current title, which gains the draft prefix while the router is in
        /// draft mode; NotAllowed strips the prefix. The ribbon title follows for the active view;
        /// other statuses do nothing.
        /// </summary>
        void IDraftModeStatusChangeObserver.OnDraftModeStatusChange(DraftModeStatusChangeArgs args)
        {
            if (args.Status == DraftModeStatus.Allowed || args.Status == DraftModeStatus.NotAllowed)
            {
                if (args.Status == DraftModeStatus.Allowed)
                {
                    string name_draft  = this.Text;
                    UpdateText(name_draft);
                    if (IsCurrentActiveView)
                        UpdateRibbonTitle();
                }
                else
                {
                    string name_nodraft = this.Text.Replace(Strings.Text(Strings.ID.DraftModeTitle), string.Empty);
                    UpdateText(name_nodraft);
                    if (IsCurrentActiveView)
                        UpdateRibbonTitle();
                }

                DoRefresh();
            }
        }

        #endregion

        #region Serializer
        /// <summary>
        /// Snapshot of the view's geometry that can be exported as text or restored into a view,
        /// possibly with another client size.
        /// </summary>
        [Serializable]
        public class DrawingViewState
        {
            private RectangleF _worldBounds;
            private float _currentScale;
            private float _currentZoomValue;
            private PointF _currentPanPosition;
            private PointF _currentLookAtPoint;
            private Rectangle _currentClientRectangle;

            public DrawingViewState(DrawingView drawingView)
            {
                this._worldBounds = drawingView.worldBounds;
                this._currentScale = drawingView.currentScale;
                this._currentZoomValue = drawingView.currentZoomValue;
                this._currentPanPosition = drawingView.currentPanPosition;
                this._currentLookAtPoint = drawingView.currentLookAtPoint;
                this._currentClientRectangle = drawingView.ClientRectangle;
            }

            /// <summary>
            /// Restores the saved state, adjusting the pan so that the world point at the client
            /// area's top-left stays put when the client size changed; X adds half the width change
            /// over the scale, and Y subtracts the height change because Y is flipped.
            /// </summary>
            public void SetState(DrawingView drawingView)
            {
                drawingView.worldBounds = this._worldBounds;
                drawingView.currentScale = this._currentScale;
                drawingView.currentZoomValue = this._currentZoomValue;
                drawingView.currentLookAtPoint = this._currentLookAtPoint;

                Rectangle clientRectangle = drawingView.ClientRectangle;
                float clientRectangleCenterX = (clientRectangle.Right + clientRectangle.Left) / 2f;
                float clientRectangleCenterY = (clientRectangle.Bottom + clientRectangle.Top) / 2f;
                float saveClientRectangleCenterX = (this._currentClientRectangle.Right + this._currentClientRectangle.Left) / 2f;
                float saveClientRectangleCenterY = (this._currentClientRectangle.Bottom + this._currentClientRectangle.Top) / 2f;

                float zoomFactor = (float)Math.Pow(0.5, Math.Abs(this._currentZoomValue));

                if (this._currentZoomValue > 0)
                    zoomFactor = 1 / zoomFactor;

                // Uses the 0.98 factor of the screen transforms; example: a client grown from 800
                // to 1000 wide at scale 2 moves pan X by 50 world units.
                float finalScale = this._currentScale * zoomFactor * 0.98f;

                float lookAtX = this._currentPanPosition.X + (clientRectangleCenterX - saveClientRectangleCenterX) / finalScale;
                float lookAtY = this._currentPanPosition.Y + (saveClientRectangleCenterY - clientRectangleCenterY) / finalScale;

                drawingView.currentPanPosition = new PointF(lookAtX, lookAtY);

                drawingView.DoRefresh();
            }

            /// <summary>
            /// Writes one tab-indented label and value line per saved field.
            /// </summary>
            public void Export(StreamWriter writer)
            {
                writer.WriteLine("\tWorld Bounds: " + this._worldBounds.ToString());
                writer.WriteLine("\tCurrent Scale: " + this._currentScale.ToString());
                writer.WriteLine("\tCurrent Zoom: " + this._currentZoomValue.ToString());
                writer.WriteLine("\tCurrent Pan Position: " + this._currentPanPosition.ToString());
                writer.WriteLine("\tCurrent Look At Point: " + this._currentLookAtPoint.ToString());
                writer.WriteLine("\tCurrent Look At Point: " + this._currentLookAtPoint.ToString());
                writer.WriteLine("\tCurrent Client Rectangle: " + this._currentClientRectangle.ToString());
            }
        }

        public DrawingViewState GetDrawingViewState()
        {
            return new DrawingViewState(this);
        }

        public void SetDrawingViewState(DrawingViewState baseViewState)
        {
            baseViewState.SetState(this);
        }

        #endregion

        /// <summary>
        /// Returns whether the entity with the given ID is visible; AddRemoveEntityVisibilityNodes
        /// uses it for the initial check state of each entity node.
        /// </summary>
        public delegate bool GetEntityVisibilityDelegate(Guid ID);
    } // End of DrawingView
} // End of Daldaren.UI
