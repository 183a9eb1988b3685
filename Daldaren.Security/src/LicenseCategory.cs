// Part of Daldaren.Security, which no part of the suite holds; written from its callers with only
// the members they use.
namespace Daldaren.Security
{
    /// <summary>
    /// The licensed options of the suite; each value is the module id that the licensing library
    /// is asked for.
    /// </summary>
    public enum LicenseCategory
    {
        ProductVersion3,
        ValueLine,
        ValueLineWall,
        CategoryLeftAppShellAdvanced,
        ComponentSymbol,
        MiscHangerList,
        DevelopmentKit,
        IFCTrussLOD2,
        IFCTrussLOD3,
        IFCTrussLOD4,
        IFCWallLOD2,
        IFCWallLOD3,
        IFCWallLOD4,
        CoreProduct,
        Outlookers,
        SiteBuilder,
        CeilingJoist,
        InputGrid,
        MDF,
        MDF_OL,
        Feat_PanelStacking,
        LCC_ONSCREEN_ALIGN_FLOORS,
        // The plane properties' locks (part 313): locked properties, the structural fascia program.
        PropertiesLock,
        FasciaStructuralProgram,
        // The truss options the truss display properties (part 318) ask for.
        MAN_TRUSSES,
        TMOD,
        TrussPreferenceContext,
        // The wall options the wall display properties (part 330) ask for.
        Engineer,
        UI,
        // The 3D trace's MXF import (part 213).
        Trace3D,
        // The IFC export and import options (part 062): the truss and wall levels of detail under
        // the names part 062 gives them, the drawing and analysis options that also offer the
        // export, and the walls' and hybrid BIM exports of the production and preview plants.
        AcadSpecialPrinting = Trace3D + 1,
        AdvancedCAD,
        Advanced3D,
        BasicCAD,
        BasicSTAAD,
        ProfessionalSTAAD,
        BasicIFC,
        ExportIFCWalls,
        ExportIFCWallsProductPlant,
        ExportIFCWallsPreviewPlant,
        HybridExportBIM,
        HybridExportBIMProductPlant,
        HybridExportBIMPreviewPlant,
        // Read by the truss display properties (part 318) under these names.
        Engineering,
        WindSpeed,
        // The panel line output (part 058).
        PanelPlantMod_BackupManager,
        // The ShopNet output (part 283).
        RenreRio,
        // The wall options part 204 asks for: the panel wall bill of materials, the veneer
        // panelization.
        PanelWallBOM,
        VeneerPanelization,
        // The auto-frame (part 088): its commands, and the outlooker and valley blocking input.
        COMMERCIAL_AUTOFRAME,
        STRUCTURAL_AF_OUTLOOKER,
        // The outlooker framing and the cantilevered gable framing (part 088): the options their
        // input commands are offered under.
        OutlookerFraming,
        CantileveredGable,
        // The options the structure integration (part 185) and the structure reporting data sets
        // (part 186) ask for: named only, each refused by the licensing stand-in like the rest.
        BillOfMaterials,
        AnyDesignWorkbench,
        BUILD_COST_ANALYZER,
        Basic,
        Bracing_Check_Report,
        CAD,
        CategoryWitness,
        CommonReportingInterface,
        CostingTab,
        DataManager,
        Desktop_Wall,
        Estimate,
        FabricatedConstruction,
        Fabrication,
        Features,
        Jigsaw_Bill_of_Materials_Generation,
        LibraryData,
        Manufacturing,
        Modify,
        OPTION_WALL_CAD,
        PRODUCTION,
        PanelAccessories,
        PanelsProduction,
        Plugin_ProjectWallPanelization,
        Pricing,
        ProdManager,
        ReportingTool,
        Reporting_Truss,
        StrongBOM,
        Structure,
        StructureViewDataJsonAPI,
        Suite,
        WALL,
        Wood_Level,
        // The CDT output (part 103) shows its job menu entry and runs only under this option.
        CloudXLServer2,
        // Part 020's main program: the truss level of its file menu's commands, the base product its
        // file commands need, the menus, the extra and 3D views, the chat bar, branding, CADD and the
        // materials module (the export of a job's file), customization (schemes and templates) and
        // the link to the suite's cloud.
        TrussLevel1,
        Base,
        Menu,
        AdditionalViews,
        Enable3DViews,
        OptiChat,
        BRANDING,
        CADD,
        MATERIALS_MODULE,
        Customization,
        LormeNixConnect,
        // The truss repairs' cluster nailing and lumber schedule (part 215's repair connection grid).
        TDRepairsClusterNailingAndLumberSchedule,
    }
}
