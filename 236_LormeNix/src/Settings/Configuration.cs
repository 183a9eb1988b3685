using System;

namespace LormeNix.Settings
{
  // Flags enum used to provide a mask of configurations.
  [Flags]
  public enum Configuration : long
  {
    /// <summary>
    /// No region: the empty mask, which matches no configuration.
    /// </summary>
    None = 0,
    /// <summary>
    /// Each region has its own bit so regions can be combined into a mask; 1 &lt;&lt; 10 gives
    /// 1024.
    /// </summary>
    USA = (1 << 0),
    Canada = (1 << 1),
    Mexico = (1 << 2),
    Australia = (1 << 5),
    NewZealand = (1 << 6),
    /// <summary>
    /// England is not included in NorthAmerica, AsiaPacific, LormeNix or All.
    /// </summary>
    England = (1 << 10),
    /// <summary>
    /// The standalone shear wall and header programs and the shear wall import: configurations of
    /// their own, outside All, that the building code settings hide their loading standard from.
    /// </summary>
    ShearWallStandalone = (1 << 11),
    ShearWallImport = (1 << 12),
    HeaderStandalone = (1 << 13),
    /// <summary>
    /// Products, editions and modes that the building code and loading settings (part 225) ask
    /// for: each its own bit, outside All.
    /// </summary>
    MiveLor = (1 << 14),
    FrameCAD = (1 << 15),
    APCloud = (1 << 16),
    BCoreProductStandAlone = (1 << 17),
    CMP = (1 << 18),
    TrussEngineering = (1 << 19),
    MetalPlateCorrelation = (1 << 20),
    Enterprise = (1 << 21),
    ApiMode = (1 << 22),
    BuildingCode = (1 << 23),
    // The program configurations that the Daldaren base (part 328) asks for, each its own bit;
    // none is in the region masks below (the enum is a long, for the bits past 31).
    Site = (1L << 24),
    CIS = (1L << 25),
    BC = (1L << 26),
    LormeNix20_20 = (1L << 27),
    Pamir = (1L << 28),
    designQPV9 = (1L << 29),
    designQuickRoof = (1L << 30),
    CanadaMetric = (1L << 31),
    Alteris = (1L << 32),
    USInch = (1L << 33),
    ENGLISH = (1L << 34),
    Structure = (1L << 35),
    GarveMex = (1L << 36),
    LumberTalk = (1L << 37),
    // The configurations the IFC export (part 035) asks for: its own bit each, outside All.
    DynamicSolutions = (1L << 38),
    AmericanHoist = (1L << 39),
    // The configuration part 292's facility settings provider names itself by: its own bit.
    Mi = (1L << 40),
    // The configuration whose envelope rules part 134 follows (ceiling internal pressure, load
    // obstructions): no bit is left, and no start sets it, so it never matches (as Siding).
    Florida = None,
    // The edition part 202's roof truss checks for (its planes may keep their set-downs): no bit
    // is left (41 is Daldaren's), so it never matches (as Siding).
    Lumberpro = None,
    // The layout edition under which part 215's repair gusset display offers placement sheathing: no
    // bit is left, so it never matches (as Siding).
    LayoutTruss = None,

  /// <summary>
  /// NorthAmerica is 1 | 2 | 4 = 7, and AsiaPacific is 32 | 64 = 96.
  /// </summary>
  NorthAmerica = (USA | Canada | Mexico),
    AsiaPacific = (Australia | NewZealand),
    // Read by the plane kinds' grids (part 313): the siding program and the SAL edition have no
    // bit left and are no configuration of the suite, so what they offer stays hidden.
    Siding = None,
    SAL = None,
    LormeNix = NorthAmerica | AsiaPacific,
    /// <summary>
    /// All is equal to LormeNix, which is 103.
    /// </summary>
    All = LormeNix,
    Symphony = England,
    Germany = (1 << 11),
    CanadaBlue = (1 << 12),
    China = (1 << 13),
    // Read by the truss defaults (part 276): a bit of its own, outside All, so not current unless set.
    TenHundred = (1L << 35),
    // Part 168's names: where it means a value above, the same value; else a new one after them.
    CanadaPE = 1099511627776,
    // Asked for by the roof solid display properties (part 065): the Daldaren program, the metal
    // connectors offered on lumber and beams, and four program editions; bits of their own,
    // outside All.
    Daldaren = (1L << 41),
    UI_FEATURE_LUMBER_OR_BEAMS_METAL_CONN_AVAILABLE = (1L << 42),
    BuildingComponentDesigner = (1L << 43),
    SelvoZa = (1L << 44),
    Trutac = (1L << 45),
    BRCommercial = (1L << 46),
    // The program's runs that part 107 tells apart: the desktop program and the windows services.
    WindowsServices = (1L << 47),
    Desktop = (1L << 48),
    // The desktop program under the name part 215's truss design entities read (its elevation's
    // brace drawings and gusset dimensions).
    Application = Desktop,
    // The same under the name part 215's truss design drawing reads (analog joints, node fixity).
    WindowsDesktop = Desktop,
    // The editions the roof lines (part 127) leave without display switch and colour.
    MDF = (1L << 49),
    MDF_OL = (1L << 50),
    MDx = (1L << 51),
    // The editions and regions the beam properties (part 307) ask for.
    Optimize = (1L << 52),
    JoistManager = (1L << 53),
    Floor_Stair = (1L << 54),
    Brazil = (1L << 55),
    // The edition whose job files keep the truss engine's additional data (part 296).
    Sapphire = (1L << 56),
    // The editions the auto-frame entities (part 004) leave without display switch and colour; read
    // only together, so they share one bit.
    NonBianca = (1L << 57),
    NonFlex = NonBianca,
    // The truss repairs edition, under which the repair gusset (part 215) finds its sheathing by kind.
    Repairs = (1L << 58),
    // The programs, editions and switches the truss display properties (part 318) read. Only
    // bits 3, 4, 7-9 and 59-63 were free, fewer than the values, so values the callers read only
    // together share one bit, and a value read only beside another takes that one's bit.
    Digit38GableDesign = (1L << 59),
    // Read only beside Digit38GableDesign.
    Digit42GableDesign = Digit38GableDesign,
    CommonConfigurations = (1L << 60),
    SteelFabrication2017 = (1L << 61),
    Professional = (1L << 62),
    // Read only beside Professional.
    Plus = Professional,
    CompanyLormeNix = (1L << 63),
    CCWin = (1L << 3),
    BowstringTruss = (1L << 4),
    // Read only beside BowstringTruss.
    FieldMachine = BowstringTruss,
    SearchForwardMemberProblems = (1L << 7),
    // Always read together.
    PosiRoof = (1L << 8),
    PosiJoist = PosiRoof,
    // The programs of the same product family, read in the same file.
    PosiStrut = PosiRoof,
    JobPropertiesSettingsContainer = (1L << 9),
    RoofTrussSettingsContainer = JobPropertiesSettingsContainer,
    // The design programs.
    Design = designQPV9 | designQuickRoof,
    // Read only beside Daldaren.
    Replicator = Daldaren,
    // The building code program's users, read only beside BldgCode.
    Engineer = BuildingCode,
    Fabricator = BuildingCode,
    Labeler = BuildingCode,
    HIP = BuildingCode,
    iGraphix = BuildingCode,
    LormeNixUser = BuildingCode,
    NonLormeNixUser = BuildingCode,
    // No bit left: a debug build's switch and the cutting programs that offer two more overhang
    // end cuts; no configuration of the suite is one of them, so what they offer stays hidden.
    DebugTest = None,
    Digital = None,
    Amb = None,
    Tekla = None,
    SCL = None,
    MSD = None,
    // The metric configurations (those part 328's program settings give metric units).
    Metric = AsiaPacific | CanadaMetric,
    // The other programs, editions and plants the truss display properties (part 318) name, each
    // read alone: no bit is left for them and none is a configuration of the suite, so each
    // check of one of them answers as outside it.
    APC = None,
    // The scanning program, in which the external hanger connector's settings (part 325) leave out
    // their symbol settings: no bit is left and it is no configuration of the suite.
    SCAN = None,
    // The local display program part 088's gap fill asks for; no bit is left and none of the
    // suite's configurations is it.
    LormeNixLocalDisplay = None,
    ATLAS = None,
    Annaplan = None,
    AtmiTB12 = None,
    BCA = None,
    CGA = None,
    CompanyTruss = None,
    FLOOR = None,
    FrameMasterConsole = None,
    JobManager = None,
    Ledger = None,
    MICROTRUSS = None,
    Master = None,
    NBWS = None,
    NowoodTrusses = None,
    PlanViewOnlyPro = None,
    Plant = None,
    PriceIT = None,
    ProplineWindows = None,
    ROOF = None,
    RoofXL = None,
    SeismProV4 = None,
    Sumter = None,
    Truss = None,
    TrussPV5 = None,
    TrussPV7 = None,
    TrussPlantCAD = None,
    TrussView = None,
    dplan = None,
    // Read by part 015 (the unattended, automated output): no configuration of the suite is it.
    Automation = None,
    // The maker's internal builds (part 331's step floor detail): no configuration of the suite.
    InternalUse = None,
    // The outlooker members (part 004): the heel block is designed under the truss engineering
    // program. The editions and setups they name besides have no bit left and are no
    // configuration of the suite, so each check of one of them answers as outside it.
    WoodCo = None,
    RoomInTrussSheetUK = None,
    EngineeringSetup = None,
    PreCutProductStandard = None,
    TrussWithSpace = None,
    // The programs and editions the floor truss (part 006) asks for: no bit is left and none is a
    // configuration of the suite, so each check of one of them answers as outside it.
    FloorTruss = None,
    LormeNixMPL = None,
    Optitruss = None,
    ProgramExpress = None,
    SmartJoistCutter = None,
    TEKU96 = None,
    // A macro test's configuration (part 332) when it names none: no bit is left, and nothing
    // checks it, so it is no configuration of the suite.
    SqlServer = None,
    // Part 204's names: the Australian edition of the company's software (the Australia region);
    // the programs, editions and switches it checks besides have no bit left and none is a
    // configuration of the suite, so each check of one of them answers as outside it.
    Alpha = None,
    Architect = None,
    ComprehendTrussBeta = None,
    NoInterferenceDetection = None,
    OptiHip = None,
    TherbystMac = None,
    VeneerPanelization = None,
    WALLS_Configuration100 = None,
    WallPanelDesign = None,
    WoodTruss = None,
    c301AutoJunction = None,
    // The wall features the wood wall entities (part 204) ask for: the wall model, the common wall
    // and the wall design, all of the Daldaren program (no bit is left, so they read its bit).
    Wall = Daldaren,
    CommonWallSupported = Daldaren,
    wallCombination = Daldaren,
    // The other programs and editions part 204 names (the trim and panel programs, the space
    // planner, the roof-and-floor and estimating editions, the automation interface, the new wood
    // wall program, ...): no bit is left and none is a configuration of the suite, so each check
    // of one of them answers as outside it.
    Trim = None,
    Panel = None,
    PanelPro = None,
    SpacePlanner = None,
    WallExpress = None,
    RoofAndFloor = None,
    WoodWallNew = None,
    Estimating = None,
    DordatixCascadeMaterials = None,
    AutomationInterface = None,
    BuildingForTruss = None,
    // The edition whose walls always take the capping plate off their top heights (part 204's
    // opening dimensions): no bit is left and it is no configuration of the suite (as above).
    PRESIDIO = None,
    // The layout and build editions whose runs part 134's engineering process tells apart (the
    // ceiling planes they load as roofs, the trusses they add to a design): no bit is left and
    // they are no configuration of the suite (as above).
    Layout = None,
    Build = None,
    // Part 088's outlooker and gable framing: the Asia Pacific environment (its outlooker
    // profiles), the roof program (the Daldaren program, as Wall), and the customer set-ups that
    // fabricate outlookers straight away, follow them with valley blocking and gable end bracing,
    // or take the South Pacific outlooker; no bit is left for those and none is a configuration
    // of the suite, so each check of one of them answers as outside it.
    Roof = Daldaren,
    Galtenix_Strong_Tie__DALTATO__RallaNo__RallaNo_AutoValley = None,
    TELLAVEL_RallaNo = None,
    SyrolorCustomer = None,
    SouthPacificOutlooker = None,
    // Part 186's reports: the engineering program (its wall design table's fields), and the
    // ripped-tail truss program, the e-print program and the panel tablet whose fields the truss
    // data and cutting reports show only there; no bit is left for those three and none is a
    // configuration of the suite, so each check of one of them answers as outside it.
    IWS = None,
    ePRINT = None,
    MFTablet = None,
    // Part 185's and part 186's names: the Asia Pacific region; the programs, editions and plants
    // they check besides (the AMD and investment editions, the CAD bridge form, the fastener and
    // floor editions, the handy truss, Lynx, OFS and resale programs, the wood inspector) have no
    // bit left and none is a configuration of the suite, so each check of one of them answers as
    // outside it.
    AMD = None,
    CadBridgeForm = None,
    Fastener = None,
    HandyTruss = None,
    Invest = None,
    LYNX = None,
    LormeNixFloor = None,
    Ofs = None,
    Resale = None,
    WoodFloor = None,
    WoodInspector = None,
    // Parts 185 and 186's wood, light, wall-plus, advanced, QUASAREX and OmniWall editions (the
    // framing model export and the panel and wall design reports ask for them): no bit is left and
    // none is a configuration of the suite, so each check of one of them answers as outside it.
    Wood = None,
    Light = None,
    WallPlus = None,
    Advanced = None,
    QUASAREX = None,
    OmniWall = None,
    // Part 185's territories configuration (its framing model export regenerates the elevation view
    // identifiers there): no bit is left and none of the suite's configurations is it.
    TerritoriesConfiguration = None,
    // Part 186's component report: the common wall, of the Daldaren program (as CommonWallSupported).
    CommonWall = Daldaren,
    // Part 185's floor edition (its framing model export gathers the vertical obstructions there):
    // no bit is left and it is no configuration of the suite (as LormeNixFloor and WoodFloor), so a
    // check of it answers as outside it.
    Floor = None,
    // Part 020's names: the editions, programs and switches its file commands, views and grids
    // check (the development, product engineer, plan engineer, optimised gable, viewer-shader,
    // crash-recovery (Fusion), reinforcing, truss software integration, truss export and top
    // deck configurations): no bit is left and none is a configuration of the suite, so each
    // check of one of them answers as outside it.
    DevWorks = None,
    ProductEngineerEdition = None,
    PlanEngineer = None,
    OptiGable = None,
    ConnectViewShadeer = None,
    Fusion = None,
    Reinforcing = None,
    TrussSoftwareIntegration = None,
    TrussExportLormeNix = None,
    BCC_TOP_DECK = None,
    // Part 324's strongback input is offered under the HSM configuration: no bit is left and it is
    // no configuration of the suite, so a check of it answers as outside it.
    HSM = None,
    // Part 215's repair scab entity takes a scab as a field gap member in the rule-based
    // configuration: no bit is left and it is no configuration of the suite, so a check of it
    // answers as outside it.
    RuleBased = None,
  }

    /// <summary>
    /// Enum to make it easier to track where the the job is coming from.  Made it flags style
    /// so it can be extended to support different variations.
    /// </summary>
    public enum JobApplicationStyle
  { //for the flags, but Undefined should ALWAYS actually call a true something, but make it easier to debug if we get no data
        /// <summary>
        /// Zero means no style was set; a real job always sets at least one bit.
        /// </summary>
        Undefined = 0, //This should never occur
        Modeling = 1,
        IntegratedTruss = 2,
        ComponentEditor = 4,
        /// <summary>
        /// Equals 3, meaning both the Modeling and IntegratedTruss bits are set.
        /// </summary>
        ModelingWithIntegration = Modeling | IntegratedTruss,
        // The job kinds a job file's header names (part 328's compatibility check): a truss job,
        // and a framed job with engineering.
        TrussOnly = 8,
        FramedEngineering = 16,
        // Read by the North American building codes (part 226): a job of the framer edition with
        // integrated trusses.
        TrussMiveLorIntegration = 32,
        // The desktop program's jobs, and the jobs it publishes to the web (lite) client.
        DesktopApplication = 64,
        WebLitePublish = 128,
        // Read by part 318: a job of the modeling program's own model (a new bit; no start sets it).
        LormeNixModel = 256,
        // Part 332's macro steps: a new job of the engineering package, and a truss library opened
        // as a job.
        EngineeringPackageJob = 512,
        TrussLibrary = 1024,
        // Part 020's views that refuse some jobs: the bill of materials refuses a scalable
        // flooring job, the thumbnail view an input job (new bits, above those other parts of
        // 020 take).
        ScalableFlooring = 1 << 22,
        Input = 1 << 23,
        // Part 185's names: the jobs the structure integration opens and creates through the
        // services, and a job of roof trusses (new bits; a roof truss job keeps its unlinked
        // trusses).
        DECADENCE = 2048,
        RoofTruss = 4096,
        // Part 020's window manager: a job opened from the cloud integration (no new plan view is
        // made for it); a new bit, above those other parts of 020 take.
        Nimbus = 1 << 25,
        // Part 020's job open under the Reinforcing configuration: the style a plain open asks
        // for (no conversion), and the two job kinds that configuration opens (material
        // estimation and the feedback loop); new bits.
        Reinforcing = 8192,
        MaterialEstimation = 16384,
        FeedbackLoop = 32768,
        // Part 020's job made to edit a library setting of connectors: with the trusses
        // integrated, and with the connector plates modified (new bits).
        Connector = 1 << 26,
        ConnectorPlateMod = 1 << 27,
        // Part 020's search-and-view: a job of the production entry program (the one job style it
        // does not show); a new bit, above those other parts of 020 take.
        ProductionEntry = 1 << 24,
        // Part 020's file commands: a job opened from its file by a standalone importer, and a new
        // structure job made with its structure portal; new bits.
        OpenJob = 65536,
        StructureWithStructurePortal = 131072,
        // Part 020's job style conversion: the composite (SE) and the non-composite (2020) kinds
        // of a material estimation job, each the material estimation bit with a new bit of its own.
        Composite = MaterialEstimation | (1 << 20),
        NonComposite = MaterialEstimation | (1 << 21),
        // Part 020's start: a job named on the command line, opened as it is stored (no
        // material estimation conversion); a new bit, above those other parts of 020 take.
        Standard = 1 << 28,
    }
}
