using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.Graphics3D;
using Daldaren.Shared.Graphics3D.Texturing;
using Daldaren.Shared.DisplayProperties;
using static Daldaren.Utilities.WindowSaver;
using Daldaren.Support;
using Daldaren.Interfaces;
using Daldaren.ServiceManager;
using Daldaren.Geometry;
using Daldaren.Utilities;
using Daldaren.ServiceInterfaces;

namespace Daldaren.UI
{
    using Math = System.Math; // parts 185/186 hold a namespace Daldaren.Math, which would hide System.Math here
    using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here
    [Serializable]
    public partial class ProjectionView : DrawingView, IRegisterWindow, IDebugConsoleObject
    {
        public I3DRendererType RendererType
        {
            get { return rendererType; }
        }
        public CubeF WorldBounds3D
        {
            get
            {
                // An empty collection yields CubeF.Empty rather than whatever Bounds3D returns for
                // no primitives, so callers such as the clip volume get a defined empty box.
                if (polygonList.Count > 0)
                    return polygonList.Bounds3D;
                else
                    return CubeF.Empty;
            }
        }
        protected ViewState3D CurrentViewState
        {
            get
            {
                // Hidden-line mode has no ViewState3D bit, so it is neither reported here nor
                // cleared by the setter.
                ViewState3D viewState = ViewState3D.None;
                if (useWireFrame)
                    viewState |= ViewState3D.WireFrame;
                if (useLighting)
                    viewState |= ViewState3D.Lighting;
                if (useOutlining)
                    viewState |= ViewState3D.Outlining;
                if (useOrthographicView)
                    viewState |= ViewState3D.OrthographicView;
                if (useTextures)
                    viewState |= ViewState3D.Texturing;

                return viewState;
            }
            set
            {
                // Each flag is replaced by its bit in value, so any flag absent from value is
                // switched off. Nothing is rendered here; the caller must render afterwards.
                useWireFrame = (value & ViewState3D.WireFrame) == ViewState3D.WireFrame;
                useLighting = (value & ViewState3D.Lighting) == ViewState3D.Lighting;
                useOutlining = (value & ViewState3D.Outlining) == ViewState3D.Outlining;
                useOrthographicView = (value & ViewState3D.OrthographicView) == ViewState3D.OrthographicView;
                useTextures = (value & ViewState3D.Texturing) == ViewState3D.Texturing;
            }
        }

        
        public bool SupportsWireFrame
        {
            get { return (supportedViewStates & ViewState3D.WireFrame) == ViewState3D.WireFrame; }
        }
        public bool SupportsLighting
        {
            get { return (supportedViewStates & ViewState3D.Lighting) == ViewState3D.Lighting; }
        }
        public bool SupportsOutlining
        {
            get { return (supportedViewStates & ViewState3D.Outlining) == ViewState3D.Outlining; }
        }
        public bool SupportsOrthographicView
        {
            get { return (supportedViewStates & ViewState3D.OrthographicView) == ViewState3D.OrthographicView; }
        }
        public bool SupportsTexturing
        {
            get { return (supportedViewStates & ViewState3D.Texturing) == ViewState3D.Texturing; }
        }
        public bool SupportsCameraTargetDisplay
        {
            // Camera-target display needs the extended renderer interface, so this is true only
            // when the renderer implements I3DRendererTypeEx.
            get { return rendererEx != null; }
        }
        public bool SupportsAnimation
        {
            get { return rendererAnimationService != null; }
        }

        public bool OrthographicProjection
        {
            get { return useOrthographicView; }
            set
            {
                useOrthographicView = value;
                Render();
            }
        }
        public bool Outlining
        {
            get { return useOutlining; }
            set
            {
                useOutlining = value;
                Render();
            }
        }
        public bool Lighting
        {
            get { return useLighting; }
            set
            {
                useLighting = value;
                Render();
            }
        }
        public bool WireFrame
        {
            get { return useWireFrame; }
            set
            {
                useWireFrame = value;
                Render();
            }
        }
        public bool Texturing
        {
            get { return useTextures; }
            set
            {
                useTextures = value;

                // Textures are reapplied to the primitives and the renderer data is rebuilt, since
                // a plain Render() would keep the old texture state.
                ApplyDrawingPrimitiveTextures();
                RefreshRendererPrimitives();
            }
        }
        public bool HiddenLineView
        {
            get { return useHiddenLine; }
            set
            {
                useHiddenLine = value;
                // Hidden-line mode forces textures and lighting off, and leaving it forces both
                // back on whatever they were before. Outlining and wireframe are left alone.
                useTextures = !useHiddenLine;
                useLighting = !useHiddenLine;

                // A null style leaves ScrubPrimitives with no override, which is how leaving
                // hidden-line mode is passed on. Entering it passes a white and black, width 1
                // style.
                ColorLineStyleInfo styleOverride = null;
                if (useHiddenLine)
                {
                    styleOverride = new ColorLineStyleInfo(Color.White, Color.Black, 1f, 0, null);
                }
                ScrubPrimitives(styleOverride);

                // This must come after ScrubPrimitives so textures are applied to the scrubbed
                // primitives before the renderer data is rebuilt.
                ApplyDrawingPrimitiveTextures();
                RefreshRendererPrimitives();
            }
        }

        protected Vector3DStruct CameraPosition
        {
            get { return camera.Position; }
        }
        protected Vector3DStruct CameraTarget
        {
            get { return camera.Target; }
        }
        protected Vector3DStruct CameraUpDirection
        {
            get { return camera.Up; }
        }

        protected float CameraFieldOfView
        {
            get { return camera.FieldOfView; }
            set { camera.FieldOfView = value; }
        }

        protected float CameraAspectRatio
        {
            get { return camera.AspectRatio; }
        }
        protected float CameraNearClip
        {
            get { return camera.Near; }
            set { camera.Near = value; }
        }
        protected float CameraFarClip
        {
            get { return camera.Far; }
            set { camera.Far = value; }
        }
        
        internal bool EnableAccurateBestFit
        {
            get { return useAccurateBestFit; }
            set { useAccurateBestFit = value; }
        }
        internal I3DRendererTypeEx RendererTypeEx
        {
            get { return rendererEx; }
        }

        private void InitializeRendererServices()
        {
            // The services stay null unless the renderer implements I3DRendererTypeEx and offers
            // each one. Every feature below checks for null before use.
            rendererEx = RendererType as I3DRendererTypeEx;
            if (rendererEx != null)
            {
                rendererAnimationService = rendererEx.GetRendererService(typeof(RendererServiceAnimation)) as RendererServiceAnimation;
                rendererSectionViewService = rendererEx.GetRendererService(typeof(RendererServiceSectionView)) as RendererServiceSectionView;
                rendererStereoViewService = rendererEx.GetRendererService(typeof(RendererServiceStereoView)) as RendererServiceStereoView;
            }
        }

        public bool AnimationEnabled
        {
            // Even with the timer running, this reads false when there is no animation service.
            get { return rendererAnimationService != null && AnimateTimer.Enabled; }
            set
            {
                if (rendererAnimationService != null)
                {
                    if (value)
                    {
                        // The timestamp is reset so the first tick measures from now, not from
                        // when the animation last stopped, and the camera does not jump.
                        prevTick = System.Diagnostics.Stopwatch.GetTimestamp();
                        AnimateTimer.Enabled = true;
                    }
                    else
                    {
                        AnimateTimer.Enabled = false;
                        // Stopping always falls back to Spin, so after a fly-to ends the next
                        // enable spins again unless AnimateSetFlyTo runs first.
                        animateCameraType = AnimationType.Spin;
                    }
                }
            }
        }

        private Timer AnimateTimer
        {
            get
            {
                if (_animateTimer == null)
                { 
                    _animateTimer = new Timer();
                    // At 30 ms per tick the timer fires about 33 times a second. Motion uses
                    // measured elapsed time, so a late tick only makes a larger step.
                    _animateTimer.Interval = 30;
                    _animateTimer.Tick += new EventHandler(AnimateTimer_Tick);
                }
                return _animateTimer;
            }
        }
        public void AnimateSetFlyTo(ViewBookmark destination)
        {
            animateCameraType = AnimationType.FlyToPosition;
            
            animateCameraFlyDestination = destination;

            Vector3DStruct dstLook = new Vector3DStruct(destination.LookatX, destination.LookatY, destination.LookatZ);
            Vector3DStruct dstCamera = new Vector3DStruct(destination.CameraX, destination.CameraY, destination.CameraZ);
            Vector3DStruct dstUp = new Vector3DStruct(destination.CameraUpX, destination.CameraUpY, destination.CameraUpZ);

            // The linear speed covers the full distance over animateCameraFlyDuration. For
            // example, 15 units over the default 1.5 s gives 10 units per second.
            animateCameraFlyLinearSpeed = dstCamera - camera.Position;
            float dstDist = animateCameraFlyLinearSpeed.Length;
            // A zero offset is not normalized, which would divide by zero. The speed then stays
            // zero and only the look direction turns.
            if (!animateCameraFlyLinearSpeed.IsEmpty())
            {
                animateCameraFlyLinearSpeed.Normalize();
                animateCameraFlyLinearSpeed.Scale(dstDist / animateCameraFlyDuration);
            }

            // Note: Angular speed may not be accurate description.
            // This is really the rate the direction vector changes per second.
            // The units are delta angle / second.
            Vector3DStruct srcDirection = camera.Direction;
            Vector3DStruct dstDirection = Vector3DStruct.Normalize(dstLook - dstCamera);

            // Azimuth comes from atan2 and polar angle from acos of Z. Both assume unit direction
            // vectors. The azimuth difference is not wrapped, so crossing ±π takes the long way
            // round.
            float srcHorizon = (float)(Math.Atan2(srcDirection.Y, srcDirection.X));
            float srcElev = (float)(Math.Acos(srcDirection.Z));
            float dstHorizon = (float)(Math.Atan2(dstDirection.Y, dstDirection.X));
            float dstElev = (float)(Math.Acos(dstDirection.Z));

            // Each rate is the source angle minus the destination angle, spread over the duration.
            // The fly tick multiplies it by elapsed seconds.
            animateCameraFlyAngularSpeed.X = (srcHorizon - dstHorizon) / animateCameraFlyDuration;
            animateCameraFlyAngularSpeed.Y = (srcElev - dstElev) / animateCameraFlyDuration;
            
            animateCameraFlyElapsed = 0;
            AnimationEnabled = true;
        }
        private void AnimateTimer_Tick(object sender, EventArgs e)
        {
            if (rendererAnimationService == null)
                return;

            long tick = System.Diagnostics.Stopwatch.GetTimestamp();
            
            // Stopwatch ticks are turned into seconds with Stopwatch.Frequency, so the result does
            // not depend on the timer interval.
            float elapsedSeconds = (float)(tick - prevTick) / (float)System.Diagnostics.Stopwatch.Frequency;
            prevTick = tick;
            float delta;

            switch (animateCameraType)
            {
                case AnimationType.Spin:
                    
                    // When the renderer animates itself (AnimateCustom), the orbit is skipped, but
                    // Update still runs below.
                    if (!rendererAnimationService.AnimateCustom)
                    {
                        // Orbit rotate
                        delta = elapsedSeconds * animateCameraSpeed;
                        camera.RotateWorldZ(delta);

                        // Guarantee Bounce Elevation Movement
                        delta = elapsedSeconds * animateCameraSpeed * animateCameraElevDir;
                        Vector3DStruct cameraPos = camera.Position;
                        // The elevation is measured from the horizontal distance. If the camera is
                        // directly above or below the origin this is zero, and atan gets
                        // ±infinity, which gives ±π/2.
                        float cameraDist = (float)Math.Sqrt(cameraPos.X * cameraPos.X + cameraPos.Y * cameraPos.Y);
                        float elev = (float)Math.Atan(cameraPos.Z / cameraDist);
                        // The direction flips only when moving toward a limit that has been
                        // passed. This keeps the elevation bouncing between -30° and +60° instead
                        // of flipping back and forth at a limit.
                        if (animateCameraElevDir < 0 && elev <= animateCameraElevAngleMin)
                        {
                            animateCameraElevDir = -animateCameraElevDir;
                        }
                        else if (animateCameraElevDir > 0 && elev >= animateCameraElevAngleMax)
                        {
                            animateCameraElevDir = -animateCameraElevDir;
                        }

                        Vector3DStruct dir = camera.Direction;
                        // Direction crossed with Up gives the camera's side axis, so turning about
                        // it through the world origin tilts the orbit up or down.
                        Vector3DStruct rotAxis = dir.Cross(camera.Up);
                        camera.Rotate(rotAxis, delta, camera.WorldOrigin);
                    }   

                    rendererAnimationService.Update(elapsedSeconds);
                    break;

                case AnimationType.FlyToPosition:

                    // Apply linear camera delta based on the elapsed time.
                    Vector3DStruct move = Vector3DStruct.Scale(animateCameraFlyLinearSpeed, elapsedSeconds);
                    camera.Translate(move);
                    // Translation and rotation are applied separately each tick. Float drift in
                    // both is cancelled when the bookmark is applied on arrival.
                    camera.RotateLook(animateCameraFlyAngularSpeed.X * elapsedSeconds, animateCameraFlyAngularSpeed.Y * elapsedSeconds);

                    animateCameraFlyElapsed += elapsedSeconds;
                    if (animateCameraFlyElapsed >= animateCameraFlyDuration)
                    {
                        // When time runs out the exact destination bookmark is applied. The last
                        // tick can overshoot by up to one elapsed step before this.
                        AnimationEnabled = false;
                        Bookmark = animateCameraFlyDestination;
                    }

                    break;
                default:
                    break;
            }
            Render();
        }

        public bool SupportsSectionView
        {
            get { return rendererSectionViewService != null; }
        }
        public bool SectionViewEnabled
        {
            // This reads the clip volume even without a section service. The setter has no effect
            // in that case.
            get { return VolumeClipEnable; }
            set
            {
                if (rendererSectionViewService != null)
                {
                    VolumeClipEnable = value;
                }
            }
        }
        private bool VolumeClipEnable
        {
            get { return clipVolume.Enabled; }
            set
            {
                // Nothing happens when the value is unchanged. This avoids a second slider window
                // and a second camera offset.
                if (clipVolume.Enabled != value)
                {
                    clipVolume.Enabled = value;
                    clipVolume.InitColorSettings();
                    rendererSectionViewService.ClipVolumeEnabled = value;
                    if (value)
                    {
                        // Turning clipping on resets the clip box to the full current model
                        // bounds, so no earlier clip state is kept.
                        clipVolume.Bounds = WorldBounds3D;
                        rendererSectionViewService.ClipVolume = clipVolume.Bounds;
                        sliderPopUp = new SliderTool("Clip", this);
                        sliderPopUp.Show();
                    }
                    else
                    {
                        if (sliderPopUp != null && sliderPopUp.Visible)
                        {
                            sliderPopUp.Close();
                            sliderPopUp = null;
                        }
                        // Turning clipping off moves the camera by the clip volume's bounds
                        // offset, so the view stays aligned after the clip box is cleared.
                        Vector3DStruct offset = clipVolume.GetBoundsOffset();
                        camera.Translate(offset);
                    }
                    this.Invalidate();
                }
            }
        }

        public bool SupportsStereoViewing
        {
            get { return rendererStereoViewService != null; }
        }
        public bool StereoViewEnabled
        {
            get { return rendererStereoViewService != null && rendererStereoViewService.StereoViewEnabled; }
            set
            {
                if (rendererStereoViewService != null)
                {
                    rendererStereoViewService.StereoViewEnabled = value;
                    Invalidate();
                }
            }
        }

        private I3DRendererType rendererType;
        private Camera3D camera;
        private bool isCameraInitialized;

        private bool mouseNavSwapPanZoom;
        private bool mouseNavSwapPanDir;
        private bool mouseNavPerfectPanning;

        private bool dynamicRendererEffectsEnable;
        private bool useWireFrame;
        private bool useLighting;
        private bool useOutlining;
        private bool useOrthographicView;
        private bool useTextures;
        private bool useHiddenLine;

        private Primitive3DCollection polygonList = new Primitive3DCollection();
        private RendererPrimitiveData temporaryPrimitives = new RendererPrimitiveData();
        private bool dataChanged = true;
        private ViewState3D supportedViewStates;
        private bool useAccurateBestFit;
        /// <summary>
        /// Navigation and grid distances are set in feet and converted to internal units. The saved
        /// settings can replace them in ReloadViewingOptions.
        /// </summary>
        private float cameraNavTargetDistance = UnitsFactory.DefaultInstance.DistanceToInternal(15, Units.LengthUnits.Feet);
        private float cameraNavLinearStepPerPixelMajor = UnitsFactory.DefaultInstance.DistanceToInternal(1, Units.LengthUnits.Feet) / 25;
        private float cameraNavLinearStepPerPixelMinor = UnitsFactory.DefaultInstance.DistanceToInternal(1, Units.LengthUnits.Feet) / 100;
        /// <summary>
        /// 0.45 degrees per pixel, in radians: 0.45 / 180 × π ≈ 0.00785.
        /// </summary>
        private float cameraNavRotateStepPerPixelMinor = 0.45f /*deg*/ / 180f * (float)(Math.PI);
        private float inputEditGridSpacing = UnitsFactory.DefaultInstance.DistanceToInternal(1, Units.LengthUnits.Feet);
        private float cameraDefaultViewAngleHorizontal = 20.0f;  // Degrees 
        private float cameraDefaultViewAngleVertical = -20.0f;  // Degrees 

        private I3DRendererTypeEx rendererEx;
        private RendererServiceAnimation rendererAnimationService;
        private RendererServiceSectionView rendererSectionViewService;
        private RendererServiceStereoView rendererStereoViewService;

        private RendererPrimitiveData debugDisplayScreenData = new RendererPrimitiveData();

        private Timer _animateTimer;
        #region Animation Members
        private AnimationType animateCameraType;
        private ViewBookmark animateCameraFlyDestination;
        /// <summary>
        /// The fly-to rates in AnimateSetFlyTo are derived from this duration, so changing it
        /// changes fly speed, not path.
        /// </summary>
        private float animateCameraFlyDuration = 1.5f;  // Seconds
        private float animateCameraFlyElapsed;
        private Vector3DStruct animateCameraFlyLinearSpeed;
        private PointF animateCameraFlyAngularSpeed;

        /// <summary>
        /// 12 degrees per second, in radians, which is about 0.2094.
        /// </summary>
        private float animateCameraSpeed = 12.0f * (float)Math.PI / 180.0f;  // Angular Speed in Radians/Second
        /// <summary>
        /// This is the sign and scale of the elevation bounce. It is multiplied by the orbit speed,
        /// so elevation changes at 0.2 × 12°/s = 2.4°/s.
        /// </summary>
        private float animateCameraElevDir = 0.2f;
        private float animateCameraElevAngleMin = -((float)Math.PI / 180.0f) * 30.0f;
        private float animateCameraElevAngleMax =  ((float)Math.PI / 180.0f) * 60.0f;

        private long prevTick;
        #endregion

        #region Section View Members
        private ClipVolume clipVolume = new ClipVolume();
        private SliderTool sliderPopUp;
        #endregion
        
        #region Debug Members
        private bool debugAutoCalculateMeshNormals;
        private bool debugInverseMeshNormalCalculation;
        private bool debugVisualizeBestFitSceneBounds;
        private bool debugShowSelectedPrimitiveInfo;
        #endregion

        private static ViewBookmark savedView;
        private Point mousePtStart;
        private Point mousePtLast;
        private bool mouseMoved;

        private DevComponents.DotNetBar.ButtonItem selectionContextMenu;
        private UserInput lastUserInput;
        
        private bool inputEditDraggingGrip;
        private bool editActionEnabled;
        private bool inputEditActionEnabled;
        private bool inputEditDisplayLine;
        private bool inputEditDisplayDimensions;
        private bool inputEditDisplayPlaneSurface;
        private bool inputEditDrawMouseCross;
        private int inputEditGripPointIndex;
        private ProjectionViewSnappingHelper snappingHelper;
        private Plane3DStruct inputEditPlane;
        private Primitive3DHitTestDetail inputEditActiveDetail;
        private Vector3DStruct inputEditActivePoint;
        private Primitive.SnapType inputEditActiveSnap;
        private bool inputEditStartPointDefined;
        private Vector3DStruct inputEditStartPoint;
        private bool inputEditAutoSurfaceEnabled;
        private InputSurfaceDef[] inputEditCardinalSurfaces = new InputSurfaceDef[]
        {
            new InputSurfaceDef(Vector3DStruct.UnitX, CursorContraintSetType.None),
            new InputSurfaceDef(Vector3DStruct.UnitY, CursorContraintSetType.None),
            new InputSurfaceDef(Vector3DStruct.UnitZ, CursorContraintSetType.None),
        };
        private InputSurfaceDef[] inputEditSurfaceConstraints;
        private List<Vector3DStruct> inputEditGripPoints;
        private int inputEditSurfaceIndex;
        private RendererPrimitiveBatch[] inputEditDisplayBatches;
        private const float DotTol = 0.0001f;
        private const int GridLineCountMax = 50;
        private const int GridLineCountMin = 5;

        private bool auxiliaryDisplayCameraTargetEnable;

        private RendererPrimitiveData textPrimitiveData;
        private RendererPrimitiveBatch auxiliaryDisplayNormalsBatch;
        private float auxiliaryDisplayNormalLen = Units.TolThreeInchToInternal;

        private RendererPrimitiveData debugSelectedPrimitiveInfo;

        private System.Drawing.Graphics currentGraphicsContext;
        private Guid previousViewEntityID = Guid.Empty;
        private bool leftClickDragZoominprogress = false;
        private IViewNavigator navigator;
        private float walkStepSize = 2.5f;
        private ProjectionViewInputTransformer inputTransformer;

        private Dictionary<string, PrimitiveTextureAssociation> texturePrimAssociationMap;
        private HashSet<string> textureNamesActive;
        private HashSet<string> textureNamesDeactive;
        private string textureDefaultApplicationID;
        private ColorLineStyleInfo textureCustomColorStyle;
        private bool texturePrimColorEnable = true;
        private bool textureDesignatorsEnable = true;

        private DebugConsole currentDebugConsole;
        
        public ProjectionView(MainFrame parent, IViewRouter viewRouter, I3DRendererType rendererViewType)
            : this(parent, viewRouter, TabOrder(rendererViewType), rendererViewType)
        {   }
        public ProjectionView(MainFrame parent, IViewRouter viewRouter, int tabOrderArg, I3DRendererType rendererViewType)
            : this(parent, viewRouter, tabOrderArg, rendererViewType, rendererViewType.ViewType)
        {   }
        protected ProjectionView(MainFrame parent, IViewRouter viewRouter, int tabOrderArg, I3DRendererType rendererViewType, ViewType viewType)
            : base(parent, viewRouter, viewType, tabOrderArg, false)
        {
            this.rendererType = rendererViewType;
            this.camera = new Camera3D();

            inputTransformer = new ProjectionViewInputTransformer();

            ReloadViewingOptions();

            this.SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);
            this.MinimumSize = new Size(75, 75);    // Arbitrarily chosen.

            // The form leaves the MDI parent while its icon is set and then rejoins it, so the
            // renderer icon is not replaced by the inherited one.
            if (!string.IsNullOrEmpty(rendererType.RendererTypeIconName))
            {
                this.MdiParent = null;  // detach to prevent inherited icon ...
                    this.Icon = ImageArchiveCustom.GetCommonIcon(rendererType.RendererTypeIconName);
                this.MdiParent = parent;
            }

            this.Name = "ProjectionView";
        }

        private void InitializeRendererSupport()
        {
            this.supportedViewStates = this.RendererType.GetViewOptionSupport();
            this.InitializeRendererServices();

            if (rendererEx != null)
            {
                this.snappingHelper = new ProjectionViewSnappingHelper(this);
                // Dynamic effect primitives are filtered out of the static list only when the
                // extended renderer is there to draw them itself.
                polygonList.FilterDynamicRendererEffectPrimitives = true;   // Do not draw dynamic renderer effect items
                dynamicRendererEffectsEnable = true;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // A renderer that is already initialized is kept as is. Initialized then keeps its
            // earlier value instead of being read again.
            if (!this.RendererType.IsInitialized)
            {
                this.RendererType.Initialize(this);
                this.Initialized = this.RendererType.IsInitialized;
            }

            // Support flags and services are read only after the renderer is initialized, since
            // they are queried from the renderer.
            InitializeRendererSupport();
        }

        internal virtual void ReloadViewingOptions()
        {
            // The built-in defaults are applied first, and saved settings then replace them.
            // Wireframe, lighting and orthographic view always start at these defaults.
            useWireFrame = false;
            useLighting = true;
            useOrthographicView = false;
            useOutlining = true;

            useTextures = ProgramSettings.ViewProperties.EnableTextures;

            ProjectionViewSettings setting = (ProjectionViewSettings)ProgramSettings.GetProgramSetting(typeof(ProjectionViewSettings));
            if (setting != null)
            {
                useOutlining = setting.EnableOutlines;
                auxiliaryDisplayCameraTargetEnable = setting.DisplayCameraTarget;
                mouseNavSwapPanZoom = setting.SwapMousePanZoom;
                mouseNavSwapPanDir = setting.NavigatePanModel;
                mouseNavPerfectPanning = setting.NavigatePerfectPanning;
                inputEditGridSpacing = setting.InputGridSpacing;
                camera.Near = setting.ClipNear;
                camera.Far = setting.ClipFar;
                cameraNavTargetDistance = setting.TargetDistance;

                // The camera is checked only after its first setup, so loading settings during
                // construction does not reset a camera not yet placed.
                if (isCameraInitialized)
                    ValidateCameraView();
            }
        }

        private void BestFitCamera(CubeF modelBounds)
        {
            // The target passed in is the negated model center, which matches the world
            // translation by -center in ResetCameraView.
            Vector3DStruct target = -modelBounds.Center;
            camera.BestFit(modelBounds, target);
        }

        protected virtual void ResetCameraView()
        {
            Vector3DStruct camLook = camera.Direction;
            Vector3DStruct camUp = camera.Up;
            Vector3DStruct camRight = camera.Perpendicular;
            // The current orientation is kept only after the camera has been set up and has
            // non-zero, valid look and up vectors. Otherwise the default angles are used.
            bool camValid = isCameraInitialized && !IsVectorZero(camLook) && !IsVectorZero(camUp);

            Vector3DStruct worldUp = Vector3DStruct.UnitY;
            Vector3DStruct worldDown = Vector3DStruct.UnitZ;

            // The camera is first placed on the -Y axis at the navigation distance, looking at the
            // origin with Z as up. The saved angles are then applied to this known starting pose.
            camera.Position = Vector3DStruct.Scale(worldUp, -cameraNavTargetDistance);
            camera.Target = Vector3DStruct.Empty;
            camera.Up = worldDown;    // Ensures stable orientation towards the model
            
            Vector3DStruct camRightPreAdj = camera.Perpendicular;
            CubeF modelBounds = polygonList.Bounds3D;
            if (!modelBounds.IsValid())
                modelBounds = new CubeF(0, 0, 0, 10, 10, 10);

            if (camValid)
            {
                float rotateElev = 0.0f;
                float rotateTilt = 0.0f;
                float rotExistingCamElev;
                Vector3DStruct dir;

                if (GraphicsUtility3D.OrientNormal(worldDown, camUp, out dir, out rotExistingCamElev))
                {
                    // OrientNormal returns an angle with no sign. The sign comes from which side
                    // the old look direction is on.
                    if (camLook.Dot(worldDown) > 0)     // inverted normal elevation (+90 so up becomes new look direction worldDown)
                        rotExistingCamElev = -rotExistingCamElev;
                    rotateTilt = rotExistingCamElev;
                    // The saved look direction is tilted by the same angle, so the elevation found
                    // next is measured in the upright frame.
                    camLook.Rotate(camRight, rotExistingCamElev); // Rotate the existing camera direction so up is where down will be.
                }
                if (GraphicsUtility3D.OrientNormal(worldUp, camLook, out dir, out rotExistingCamElev))
                {
                    if (camLook.Dot(camRightPreAdj) < 0)    // inverted normal elevation (worldUp ended up on left)
                        rotExistingCamElev = -rotExistingCamElev;
                    rotateElev = rotExistingCamElev;
                }
                if (rotateElev != 0 || rotateTilt != 0)
                {
                    // The angles are negated to undo the measured rotation from the fixed starting
                    // pose.
                    camera.RotateWorld(-rotateElev, -rotateTilt);
                }

                BestFitToProjectedWindowBounds(modelBounds);
            }
            else
            {
                // Initial Camera Angle; Simulate original viewport
                BestFitCamera(modelBounds);
                // The defaults are 20° horizontal and -20° vertical, turned into radians. For
                // example, 20 / 180 × π ≈ 0.349.
                camera.RotateWorld((float)(cameraDefaultViewAngleHorizontal / 180.0 * Math.PI), (float)(cameraDefaultViewAngleVertical / 180.0 * Math.PI));
                this.RendererType.SetPerspective(camera.FieldOfView, camera.AspectRatio, camera.Near, camera.Far);
                Vector3DStruct worldTranslate = -modelBounds.Center;
                this.RendererType.TranslateWorld(worldTranslate.X, worldTranslate.Y, worldTranslate.Z);
            }
        }

        protected void BestFitToProjectedWindowBounds(CubeF sceneBounds)
        {
            // Empty or invalid bounds leave the camera unchanged.
            if (sceneBounds.IsEmpty || !sceneBounds.IsValid())
                return;

            BestFitCamera(sceneBounds);

            // Without accurate fit, only the plain BestFitCamera result is used.
            if (!useAccurateBestFit)
                return;
            if (rendererEx == null || !useAccurateBestFit)
                return;

            float sceneExtentMax = Math.Max(sceneBounds.Width, Math.Max(sceneBounds.Height, sceneBounds.Depth));
            // The dolly step is half the camera's distance from the origin. bestScale adds or
            // removes halving fractions of it each round.
            float translateDist = camera.Position.Length * 0.5f;

            // Simulate Scene for Best Fit in Viewport
            float bestScale = 1.0f;
            float translateZoomAdj = 1.0f;
            float translateXAdj = 1.0f;
            float translateYAdj = 1.0f;

            Vector3DStruct camPos = camera.Position;
            Vector3DStruct camTarget = camera.Target;
            Vector3DStruct camUp = camera.Up;
            // Twelve rounds that halve the step each time: the final step is 1/2048 of the first,
            // so both pan and dolly settle in a fixed number of passes.
            int translateTestCount = 12;  // Maximum simulated zoom adjustment tests.

            Vector3DStruct[] sceneOccupancies;
            PointF[] sceneProj;
            PointF viewCenter;

            {   // Generate Bounding Breakup Vertices ~ 3x3x3 (27)
                List<Vector3DStruct> spatialOccupancyVertices = new List<Vector3DStruct>();
                // Projecting corners of a 3×3×3 split of the occupied space follows the model's
                // shape more closely than the 8 corners of one box.
                foreach (CubeF occupancyRegion in polygonList.GetSpatialOccupancyBreakup(3))
                    spatialOccupancyVertices.AddRange(occupancyRegion.GetVertices());

                sceneOccupancies = spatialOccupancyVertices.ToArray();
                sceneProj = new PointF[sceneOccupancies.Length];
                viewCenter = new PointF(ClientSize.Width * 0.5f, ClientSize.Height * 0.5f);
            }
            
            for (int testRound = 0; testRound < translateTestCount; testRound++)
            {
                // The renderer must have the current camera before Project is called, or points
                // are projected with the last rendered view.
                rendererType.SetCamera(camera.Position, camera.Target, camera.Up);  // Required for projection

                for (int i = 0; i < sceneOccupancies.Length; ++i)
                    sceneProj[i] = rendererEx.Project(sceneOccupancies[i]);

                RectangleF sceneProjBounds = DrawingUtilities.CreateRectangleBounds(sceneProj);
                PointF boundsCenter = new PointF(sceneProjBounds.X + sceneProjBounds.Width * 0.5f, sceneProjBounds.Y + sceneProjBounds.Height * 0.5f);

                if (debugVisualizeBestFitSceneBounds)
                {
                    RendererPrimitiveBatch debugViz = new RendererPrimitiveBatch(RendererPrimitiveTypes.WeightedLines3D, RendererPrimitiveBatchFlags.Static);
                    debugViz.CreateTransformedWeightedLine(new Vector3DStruct(viewCenter.X - 10, viewCenter.Y, 0), new Vector3DStruct(viewCenter.X + 10, viewCenter.Y, 0), Color.Maroon, 5);
                    debugViz.CreateTransformedWeightedLine(new Vector3DStruct(viewCenter.X, viewCenter.Y - 10, 0), new Vector3DStruct(viewCenter.X, viewCenter.Y + 10, 0), Color.Maroon, 5);
                    debugViz.CreateTransformedWeightedLine(new Vector3DStruct(boundsCenter.X - 10, boundsCenter.Y, 0), new Vector3DStruct(boundsCenter.X + 10, boundsCenter.Y, 0), Color.Blue, 5);
                    debugViz.CreateTransformedWeightedLine(new Vector3DStruct(boundsCenter.X, boundsCenter.Y - 10, 0), new Vector3DStruct(boundsCenter.X, boundsCenter.Y + 10, 0), Color.Blue, 5);
                    debugViz.CreateTransformedWeightedLine(new Vector3DStruct(viewCenter.X, viewCenter.Y, 0), new Vector3DStruct(boundsCenter.X, boundsCenter.Y, 0), Color.Gray, 2);
                    Vector3DStruct v1 = new Vector3DStruct(sceneProjBounds.Left,  sceneProjBounds.Top,    0);
                    Vector3DStruct v2 = new Vector3DStruct(sceneProjBounds.Right, sceneProjBounds.Top,    0);
                    Vector3DStruct v3 = new Vector3DStruct(sceneProjBounds.Right, sceneProjBounds.Bottom, 0);
                    Vector3DStruct v4 = new Vector3DStruct(sceneProjBounds.Left,  sceneProjBounds.Bottom, 0);
                    debugViz.CreateTransformedWeightedLine(v1, v2, Color.Blue, 5);
                    debugViz.CreateTransformedWeightedLine(v2, v3, Color.Blue, 5);
                    debugViz.CreateTransformedWeightedLine(v4, v3, Color.Blue, 5);
                    debugViz.CreateTransformedWeightedLine(v1, v4, Color.Blue, 5);
                    debugDisplayScreenData.AddBatch(debugViz);

                    // Force a frame to show debug visualization
                    if (testRound < translateTestCount -1)
                        Render();
                }

                Vector3DStruct translateDir = new Vector3DStruct(viewCenter.X - boundsCenter.X, viewCenter.Y - boundsCenter.Y, 0);
                float xPan;
                float yPan;
                {
                    // Only the sign of the screen offset is used. Each round adds or subtracts the
                    // current step, so this acts as a binary search, not a proportional
                    // correction.
                    float distSign = translateDir.X > 0 ? 1.0f : -1.0f;
                    translateXAdj += distSign * translateZoomAdj;
                    xPan = (translateXAdj - 1.0f) * sceneExtentMax;

                    distSign = translateDir.Y < 0 ? -1.0f : 1.0f;
                    translateYAdj += distSign * translateZoomAdj;
                    yPan = (translateYAdj - 1.0f) * sceneExtentMax;
                }

                float dollyAdj;
                {   // Scaling
                    RectangleF sceneProjBoundsTest = sceneProjBounds;
                    // The projected box is grown by 5% of the window on each side, so the fit
                    // leaves a margin.
                    sceneProjBoundsTest.Inflate(this.ClientSize.Width * 0.05f, this.ClientSize.Height * 0.05f);
                    float scaling = DrawingUtilities.GetBestFitScale(this.ClientSize, sceneProjBoundsTest.Size);
                    float dirSign = (scaling > 1.0f ? 1.0f : -1.0f);
                    bestScale += dirSign * translateZoomAdj;
                    dollyAdj = (bestScale - 1.0f) * translateDist;
                } 

                translateZoomAdj /= 2.0f;   // Exponential Decay

                // Safe restore of simulated camera.
                camera.SetViewParameters(camPos, camTarget, camUp);

                // Apply unprojected camera translations
                camera.Move(xPan, yPan, dollyAdj);
            }
        }

        private void ValidateCameraView()
        {
            // Only a camera whose position, target and up are all zero or invalid counts as unset
            // and gets a full reset.
            if (IsVectorZero(camera.Position) && IsVectorZero(camera.Target) && IsVectorZero(camera.Up))
            {
                ResetCameraView();
            }
            else
            {
                // Otherwise the direction is kept and the target is moved to the configured
                // navigation distance, when the distance differs by more than the tolerance.
                if (Math.Abs((camera.Position - camera.Target).Length - cameraNavTargetDistance) > Units.ToleranceDistance)
                {
                    Vector3DStruct targetDist = Vector3DStruct.Scale(camera.Direction, cameraNavTargetDistance);
                    camera.Target = camera.Position + targetDist;
                }
            }
        }

        private bool IsVectorZero(Vector3DStruct vect)
        {
            // Invalid vectors count as zero, so callers treat broken camera data like an unset
            // camera.
            return vect == Vector3DStruct.Empty || !vect.IsValid();
        }
    }
}
