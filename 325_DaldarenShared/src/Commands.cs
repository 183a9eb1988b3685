using System;
using System.Collections;

namespace Daldaren.Shared
{
    /// <summary>
    /// The kind of view a command is asked about; views combine as flags where an entity is valid
    /// in several (ValidViewType).
    /// </summary>
    /// <summary>
    /// The bits of a view type (part 196 masks its chalk lines' views with them).
    /// </summary>
    [Flags]
    public enum ViewTypeBits
    {
        All = ~0
    }

    [Flags]
    public enum ViewType : long
    {
        Graphics3D = 1,
        Elevation = 2,
        WallPanels = 4,
        Wallpanels_Stacking = 8,
        StackingHelper = 16,
        MappingBundle3D = 32,
        // The plan, front and roof plan views (and their print-outs) the loading zones show in.
        TopNorth = 64,
        Viewer2D = 128,
        FrontView = 256,
        FCVW_RoofPlanSimple = 512,
        FCVW_RoofPlanDetailed = 1024,
        FCVW_PrintOut_RPSimple = 2048,
        FCVW_PrintOut_RPDetailed = 4096,
        // The views the entity managers' input and assistants name (part 190).
        None = 0,
        NONE = None,
        Plan = 1L << 13,
        Profile = 1L << 14,
        // Part 134: the standard view of one truss (its profile), where a design takes the viewed truss.
        StandardView = Profile,
        Section = 1L << 15,
        TwoDimension = 1L << 16,
        LengthHeight = 1L << 17,
        RakeElevation = 1L << 18,
        SimulatorView = 1L << 19,
        Perspective = 1L << 20,
        View3D = 1L << 21,
        ThreeD = 1L << 22,
        Model3D = 1L << 23,
        Arch3D = 1L << 24,
        Mechanical = 1L << 25,
        ViewSODP = 1L << 26,
        References = 1L << 27,
        Script = 1L << 28,
        DrawingDisplay = 1L << 29,
        InactiveInteractController = 1L << 30,
        FOUNDATION = 1L << 31,
        FOUND1 = 1L << 32,
        FOUND2 = 1L << 33,
        FOUND3 = 1L << 34,
        // The projection view part 293's OBJ export draws, and the plan views part 266's plan picture draws levels in.
        ProjectionView = 1L << 35,
        PlanView = 1L << 36,
        FramingPlanView = 1L << 37,
        FOUND7 = 1L << 38,
        FOUND8 = 1L << 39,
        FOUND9 = 1L << 40,
        FOUND10 = 1L << 41,
        FOUND11 = 1L << 42,
        FOUND12 = 1L << 43,
        FOUND13 = 1L << 44,
        FOUND14 = 1L << 45,
        // The layout sheet view part 205's ETP export tells apart from the 3D model view, which it
        // (and 020's open view widgets) name Model3DView: the model view the entities draw in (Model3D).
        LayoutSheetView = 1L << 46,
        Model3DView = Model3D,
        // The top view the entity kinds (parts 192, 199) draw in.
        TOP = 1L << 48,
        // The plane views and the non-interactive 3D view the trays (part 007) show in.
        PlaneXYPositive = 1L << 49,
        PlaneXYNegative = 1L << 50,
        View3DNonInteractive = 1L << 51,
        // The 2D, truss, cutting and unfolded views the roof lines (part 127) show in.
        Common2D = 1L << 52,
        Truss2D = 1L << 53,
        Cutting2D = 1L << 54,
        Unfolded = 1L << 55,
        // The home and roof template views the auto-frame entities (part 004) show in.
        HomeView = 1L << 56,
        RoofTemplateView = 1L << 57,
        // The truss design engine's drawing, model, elevation, 3D and repair elevation views (part 215).
        Drawing = 1L << 58,
        ModelView = 1L << 59,
        ElevationView = 1L << 60,
        ThreeDView = 1L << 61,
        RepairElevationView = 1L << 62,
        // Names part 195/210's concrete add-in (and 020, 204) use for views above; no bit is left, so
        // each takes the existing view it means: the plan the entities are drawn and input in (the
        // main window's plan view, 020's Planview), its member layout (framing plan), the loading
        // view (TopNorth, where the loading zones show), the printed layout sheet, the 3D model, the
        // projection view's 3D elevation, and no view.
        DesignSpace = PlanView,
        CompositePlan = PlanView,
        MemberLayout = FramingPlanView,
        Load = TopNorth,
        Print = LayoutSheetView,
        Model = Model3D,
        Elevation3D = ProjectionView,
        /// <summary>The structure's view a reloaded job opens with: the plan view the main window opens for a job (no bit is left).</summary>
        TrussStructureView = Plan,
        // The design view and the wind view the auto-frame input entities (part 004) name: no bit is
        // left, so they are the plan view and the loading zones' plan view.
        Design = Plan,
        Wind = TopNorth,
        // Part 047: a command routed from the navigation bar (no view), and the simple text view
        // (a text view; no bit is left).
        NavbarItem = None,
        SimpleTextView = References,
        AllViews = long.MaxValue,
        // Read by the suite's tests under this name: every view.
        All = AllViews,
        All3DViews = Graphics3D | MappingBundle3D | Perspective | View3D | ThreeD | Model3D | Arch3D,
        AllTextViews = References | Script,
        AllViewButPlan3d = AllViews & ~(Plan | All3DViews),
        ALL_2D_3D_BOTH = AllViews & ~AllTextViews,
        AllRakeElevationStacks = RakeElevation | Wallpanels_Stacking,
        AllRoofPitch = FCVW_RoofPlanSimple | FCVW_RoofPlanDetailed | FCVW_PrintOut_RPSimple | FCVW_PrintOut_RPDetailed,
        PlanTypes = Plan | All3DViews,
        // The names part 193 gives views; no bit is left, so each is one of the views above.
        Framing3D = Model3D,
        Interior3D = Arch3D,
        // Every view, as part 193 masks it (an int): all bits set.
        LastView = -1,
        Last = None,
        Bottom = None,
        // The graphics window of part 062's commands: every graphic view.
        GraphicsWindow = ALL_2D_3D_BOTH,
        // The name part 196's dimensions give the 3D views.
        Visible3d = All3DViews,
        // The views part 004's outlooker truss is drawn in: the truss engine's production drawing
        // and its analysis (elevation) view, and the truck drawing, the one bit left (the sign bit,
        // outside AllViews).
        ProductionView = Drawing,
        AnalysisView = ElevationView,
        TruckDrawingView = 1L << 63,
        // The wood wall's views (part 204); no bit is left, so each is the view it means: the bottom
        // plate view (the plate seen from above), the lineless work space (an elevation work space,
        // as the assistants read LengthHeight), the work space (the plan the wall is input in), the
        // properties preview (a 2D viewer), external graphics (a drawing display), the modeled
        // wall's elevation and its labels (the projection view's 3D elevation), and every view but
        // the framing plan and the framing 3D model.
        BottomPlateView = TOP,
        LinelessWorkSpace = LengthHeight,
        WorkSpace = Plan,
        Properties = Viewer2D,
        ExternalGraphics = DrawingDisplay,
        ModeledWallElevationView = Elevation3D,
        ModeledWallElevationLabelView = Elevation3D,
        AllViewsWithoutFramings = AllViews & ~(FramingPlanView | Model3D),
        // Part 332's names; no bit is left, so each is the view it means: no view (a macro with no
        // view router asks for the commands of none), and the truss view a truss library opens in.
        Truss = Truss2D,
        // Part 088's names; no bit is left, so each is the view it means: the 2D view its auto-frame
        // and fill-gap commands work in (the roof lines' 2D view), and the plan view.
        eView2D = Common2D,
        // Part 204's junction simulator draws its template in the simulator view.
        DrawingView = SimulatorView,
        // Part 204's custom components: the elevation they are drawn in, their bottom plate view
        // and no view (no bit is left).
        FloorElevation = Elevation,
        // Part 324's truss elevation commands: a truss's elevation, the elevation view.
        TrussElevation = Elevation,
        // More of part 204's (and 197's) view names; no bit is left, so each is the view it means:
        // every view; the pictorial (perspective) and presentation (architectural 3D) views; the
        // sheet layout (the printed layout sheet) and the bill of materials, material list, schedule
        // and user-defined views (text views); the bottom plate plan, bottom view, the elevation's
        // bottom plate and the top plate (the plate seen from above); the back and rear elevations
        // (the elevation view seen from behind) and the front views; a detail (a section), the
        // cut view and member cut layout (the cutting view), the framing views (the framing plan,
        // the elevation of the frame and the frame print-out); snap-only drawing and no type (no
        // view); the tutorial's snap view (a non-interactive 3D view), the wireframe and stick
        // render views (3D views), the contours and corners view (the 2D view); the interior
        // elevation (the architectural 3D view); the view last drawn, the shop and power-draw
        // drawings (the drawing and drawing display); the view without its TTC (the SODP view);
        // the plan views (footprint, plan top, extruded plan, model editor, main, plan elevation,
        // the wall plan); the building and 3D model views; and the set of views a wall component's
        // labels are placed in (every view).
        PictorialView = Perspective,
        PresentationView = Arch3D,
        Illustration = Perspective,
        SheetLayout = LayoutSheetView,
        BOM = References,
        MATERIALLIST = References,
        Schedule = References,
        USERDEFINED = Script,
        BOTTOM_PLATE_PLAN = BottomPlateView,
        BottomView = BottomPlateView,
        ElevationBottomPlate = BottomPlateView,
        ElevationView_BottomPlate = BottomPlateView,
        FloorSetPlusRoofSet = BottomPlateView,
        TopPlate = TOP,
        RearElevation = ElevationView,
        Back = RearElevation,
        FaceView = FrontView,
        Detail = Section,
        CustomDetail = Section,
        WallSection = Section,
        CutView = Cutting2D,
        MemberCutLayout = Cutting2D,
        Framing = FramingPlanView,
        FRAMING_SHAPED_BY_BOTTOM = FramingPlanView,
        FrameElevation = Elevation,
        FrameElevationNoPlates = ElevationView,
        WallElevation = ElevationView,
        FramePrt = LayoutSheetView,
        SNAP_ONLY = None,
        Junk = None,
        TUTORIAL_SNAP = View3DNonInteractive,
        IsometricOrientationCube = View3DNonInteractive,
        WireframeView = View3D,
        StickRenderView = ThreeD,
        CONTOURS_CORNERS = Common2D,
        INTERIORELEV = Interior3D,
        LastDrawn = Drawing,
        Shop = Drawing,
        PowerDraw = DrawingDisplay,
        NoTTC = ViewSODP,
        Secondary = TwoDimension,
        FootprintView = Plan,
        PlanTop = Plan,
        Main = Plan,
        PlanElevation = Plan,
        ExtrudedPlanView = PlanView,
        ModelEditor = PlanView,
        WallPlanView = PlanView,
        Building = Model3D,
        RenderModel = Model3DView,
        Side = Profile,
        WoodWallElevation = Elevation,
        WoodWallComponentViewTypeSet = AllViews,
        // Part 088's schemed framing set command's view and the view its labels are made in: the
        // same 2D view.
        World = eView2D,
        AutoFrame = eView2D,
        // Part 088's gable and outlooker framing: their commands' entry and layout views and the
        // view their labels are made in (the 2D view its other framing commands name), the XZ
        // (elevation) view an outlooker set is picked in, and the cut view a plane's tags are taken in.
        Entry = eView2D,
        Layout = eView2D,
        Outlook = eView2D,
        kXZ = Elevation,
        Cutbackup = Cutting2D,
        // Part 185's and part 186's names; no bit is left, so each is the view it means: the wall
        // framing (the wall panels), a heel (a detail, the section view), and the elevation.
        WallFraming = WallPanels,
        Heel = Section,
        eViewElevation = Elevation,
        // Part 020's views and windows; no bit is left, so each is the view it means: the
        // projection view drawn with hidden lines (the perspective 3D view, beside ProjectionView)
        // and the mask of both projection views (read as a long, in the dock finder); the rendered entity view and the entity plan
        // view (the 3D render model and the plan); the job overview (a plan of the whole job);
        // the roof input, roof viewer, roof geometry, spreadsheet and takeoff view frames (the
        // plan, the 3D view, the roof template view, a script text view and the material list);
        // a truss chord's elevation, a diagram (a drawing), the projected 3D view's standard
        // bookmarks (a 3D view, below bit 32 for the int sub-id); the vector based (2D viewer)
        // frame; the macro recorder (a script); the explorer's model tree, the job tree, its
        // truss sync and the search-and-view table (text views); the thumbnail (a 2D viewer);
        // the truss library's trial designer and its write and assign views (the truss view);
        // and the file page, the cloud browser, a job with no view, a raster image in a layout
        // viewport and the open seat, which are no view of a job.
        Projection3DWithHidden = Perspective,
        ProjectionAny = ProjectionView | Projection3DWithHidden,
        // Part 020's 3D view commands and the View menu that holds them: offered in the drawing views
        // a 3D view of the job is made from (the plan and elevation views) and in the 3D views; its
        // camera and bookmark commands: in the 3D views (both projection views).
        DrawingView3D = PlanView | Plan | Elevation | ProjectionAny,
        Projection = ProjectionAny,
        Projection2 = ProjectionAny,
        Rendering = RenderModel,
        ColumnView = Plan,
        Overview = Plan,
        Input = Plan,
        DesignerView = View3D,
        RoofGeometry = RoofTemplateView,
        SpreadSheet = Script,
        Takeoff = MATERIALLIST,
        ChordView = ElevationView,
        Diagram = Drawing,
        Projected3DPLVConnections = ThreeD,
        VectorBasedView = Viewer2D,
        Macro = Script,
        ModelTreeSolidsView = References,
        ExplorerViewType = ModelTreeSolidsView,
        PANORAMA_TREE = References,
        JobTree = PANORAMA_TREE,
        JobTreeTrussSync = PANORAMA_TREE,
        SearchNView = References,
        MainTableView = SearchNView,
        // The table views (part 324's option review grid line is shown in them).
        TABLE = MainTableView,
        Thumbnail = Viewer2D,
        TrialDesigner = Truss,
        Write = Truss,
        Assign = Truss,
        File = None,
        CloudIntegration = None,
        Job = None,
        RasterImage = None,
        OpenSeat = None,
        // Views of the truss plant programs that part 020's zoom commands list (erection, load
        // member list, member packager and its spreadsheet, nail footprint, PITO): none is a view
        // of the suite, so each adds no view to a mask and matches no drawing view.
        Erection = None,
        LoadViewMemberList = None,
        MemberPackager = None,
        MemberPackagerSpreadSheet = None,
        NailFootprint = None,
        PITO = None
    }

    /// <summary>
    /// The commands of the program (all of them, or those whose state changed).
    /// </summary>
    [Serializable]
    public partial class CommandArray : CollectionBase
    {
        /// <summary>
        /// Adds the command when the licence holds the option it needs; an unlicensed command is
        /// not added. Returns whether it was.
        /// </summary>
        public bool LicensedAdd(Daldaren.Security.LicenseCategory licenseCategory, Command command)
        {
            if (!Daldaren.Security.SecurityChecker.IsOptionSelected(licenseCategory))
                return false;
            List.Add(command);
            return true;
        }
    }

    /// <summary>
    /// A command of the program, with the state its menu item and button show.
    /// </summary>
    [Serializable]
    public partial class Command
    {
        public bool Visible { get; set; }

        public bool Enabled { get; set; }
    }

    /// <summary>
    /// An input of the user (a key, a mouse event) that a command reads.
    /// </summary>
    public partial struct UserInput
    {
    }

    /// <summary>
    /// A group of the search-and-view model data.
    /// </summary>
    public enum ModelDataGroup
    {
        AdjustablePostTopPlates,
        // Part 087.
        LinearFraming,
        Material,
        // Part 004: a fabricated item (as an outlooker), and a roof truss.
        FabricationItem,
        RoofTruss,
        // Part 006: the floor trusses.
        FloorTruss,
        // Part 204 (and 197's holdowns): a wall's properties, its design group, a component, an
        // opening, geometric properties (a length), a connector and a connector assembly.
        WallProperties,
        WallDesignGroup,
        Component,
        Opening,
        GeometricProperties,
        CONNECTOR,
        CONNECTOR_ASSEMBLY,
        // Part 020: the concrete items (left out of its group chooser).
        Concrete,
        // Part 323's search-and-view rows: a connector assembly's (ModelDataAssembly) and an
        // additional product's, grouped with the connectors (ModelDataFastener).
        Assembly = CONNECTOR_ASSEMBLY,
        Connector = CONNECTOR
    }

    /// <summary>
    /// The arguments of a command state update (see UICommandArgs).
    /// </summary>
    public interface IUICommandArgs
    {
    }

    /// <summary>
    /// A step of a command, with the message it shows the user.
    /// </summary>
    [Serializable]
    public partial class CommandStep
    {
        /// <summary>
        /// How a message asks the user.
        /// </summary>
        public partial class MessageSettings
        {
            /// <summary>
            /// The buttons a message shows (ShowOKCancel, YesNo) and the one the user chose (OK,
            /// Cancel, Yes, No).
            /// </summary>
            public enum MessageButtons
            {
                OK,
                Cancel,
                ShowOKCancel,
                YesNo,
                Yes,
                No,
                // A message offering Retry and Cancel (part 047's failed sign-in).
                RetryCancel = No + 1,
                // A message that only reports (part 062's export errors).
                Close = No + 2,
                // Part 332's: no buttons (a message that asks nothing).
                None = Close + 1,
                // A message offering Yes, No and Cancel (parts 047, 296 and 332).
                YesNoCancel = 9,
            }
        }
    }
}
