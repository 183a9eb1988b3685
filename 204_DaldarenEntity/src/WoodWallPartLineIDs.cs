using System;

// The line ids (display switches and colours) of the wood wall's parts that no part declares,
// written from their callers (DrawingMaskCache and the parts that draw): each member its own bit,
// so a set of lines fits in one value, in the order the callers name them.
namespace Daldaren.Entity
{
    /// <summary>The lines of the wood wall's components (critical studs, junction blocks, accessory blocking, subassemblies and their labels, custom component labels).</summary>
    [Flags]
    public enum WoodWallComponentLineID : long
    {
        Subassembly = 1L << 0,
        SubassemblyLabel = 1L << 1,
        CriticalStuds = 1L << 2,
        JunctionBlocks = 1L << 3,
        LoadBearingCriticalStuds_Panel = 1L << 4,
        NonLoadBearingCriticalStuds_Panel = 1L << 5,
        LoadBearingCriticalStuds_Field = 1L << 6,
        NonLoadBearingCriticalStuds_Field = 1L << 7,
        LoadBearingEdgeAccessoryBlocking_Panel = 1L << 8,
        NonLoadBearingEdgeAccessoryBlocking_Panel = 1L << 9,
        LoadBearingFlatAccessoryBlocking_Panel = 1L << 10,
        NonLoadBearingFlatAccessoryBlocking_Panel = 1L << 11,
        LoadBearingFlatAccessoryBlocking_Field = 1L << 12,
        NonLoadBearingFlatAccessoryBlocking_Field = 1L << 13,
        LoadBearingSubassembly_Panel = 1L << 14,
        NonLoadBearingSubassembly_Panel = 1L << 15,
        LoadBearingSubassembly_Field = 1L << 16,
        NonLoadBearingSubassembly_Field = 1L << 17,
        CustomComponent_Labels = 1L << 18,
        LoadBearingSubassemblyLabel_Panel = 1L << 19,
        NonLoadBearingSubassemblyLabel_Panel = 1L << 20,
        LoadBearingSubassemblyLabel_Field = 1L << 21,
        NonLoadBearingSubassemblyLabel_Field = 1L << 22,
        LoadBearingEdgeAccessoryBlocking_Field = 1L << 23,
        NonLoadBearingEdgeAccessoryBlocking_Field = 1L << 24
    }

    /// <summary>The lines of more of the wood wall's components (junctions, common studs, pitch breaks, in-wall posts, stud subcomponents).</summary>
    [Flags]
    public enum WoodWallComponentLineIDPartTwo : long
    {
        InWallPost = 1L << 0,
        StudSubcomponent = 1L << 1,
        LoadBearingJunctions_Panel = 1L << 2,
        NonLoadBearingJunctions_Panel = 1L << 3,
        LoadBearingJunctions_Field = 1L << 4,
        NonLoadBearingJunctions_Field = 1L << 5,
        LoadBearingCommonStuds_Panel = 1L << 6,
        NonLoadBearingCommonStuds_Panel = 1L << 7,
        LoadBearingCommonStuds_Field = 1L << 8,
        NonLoadBearingCommonStuds_Field = 1L << 9,
        LoadBearingPitchBreaks_Panel = 1L << 10,
        NonLoadBearingPitchBreaks_Panel = 1L << 11,
        LoadBearingPitchBreaks_Field = 1L << 12,
        NonLoadBearingPitchBreaks_Field = 1L << 13,
        LoadBearingInWallPost_Panel = 1L << 14,
        NonLoadBearingInWallPost_Panel = 1L << 15,
        LoadBearingInWallPost_Field = 1L << 16,
        NonLoadBearingInWallPost_Field = 1L << 17,
        LoadBearingStudSubcomponent_Panel = 1L << 18,
        NonLoadBearingStudSubcomponent_Panel = 1L << 19,
        LoadBearingStudSubcomponent_Field = 1L << 20,
        NonLoadBearingStudSubcomponent_Field = 1L << 21
    }

    /// <summary>The lines of the rest of the wood wall's components (corner fillers, beam pockets, manually added pieces).</summary>
    [Flags]
    public enum WoodWallComponentLineIDPartThree : long
    {
        CornerFiller = 1L << 0,
        LoadBearingBeamPockets_Panel = 1L << 1,
        NonLoadBearingBeamPockets_Panel = 1L << 2,
        LoadBearingBeamPockets_Field = 1L << 3,
        NonLoadBearingBeamPockets_Field = 1L << 4,
        LoadBearingManuallyAddedPieces_Panel = 1L << 5,
        NonLoadBearingManuallyAddedPieces_Panel = 1L << 6,
        LoadBearingManuallyAddedPieces_Field = 1L << 7,
        NonLoadBearingManuallyAddedPieces_Field = 1L << 8
    }

    /// <summary>The lines of the labels of a wall's headers (opening, portal, subassembly and standalone headers).</summary>
    [Flags]
    public enum WallHeaderLabelLineID : long
    {
        HeaderLabelColor = 1L << 0,
        LoadBearingWallHeaderLabels_Panel = 1L << 1,
        NonLoadBearingWallHeaderLabels_Panel = 1L << 2,
        LoadBearingWallHeaderLabels_Field = 1L << 3,
        NonLoadBearingWallHeaderLabels_Field = 1L << 4,
        LoadBearingWallPortalHeaderLabels_Panel = 1L << 5,
        NonLoadBearingWallPortalHeaderLabels_Panel = 1L << 6,
        LoadBearingWallPortalHeaderLabels_Field = 1L << 7,
        NonLoadBearingWallPortalHeaderLabels_Field = 1L << 8,
        LoadBearingWallSubassemblyHeaderLabels_Panel = 1L << 9,
        NonLoadBearingWallSubassemblyHeaderLabels_Panel = 1L << 10,
        LoadBearingWallSubassemblyHeaderLabels_Field = 1L << 11,
        NonLoadBearingWallSubassemblyHeaderLabels_Field = 1L << 12,
        LoadBearingWallStandaloneHeaderLabels_Panel = 1L << 13,
        NonLoadBearingWallStandaloneHeaderLabels_Panel = 1L << 14,
        LoadBearingWallStandaloneHeaderLabels_Field = 1L << 15,
        NonLoadBearingWallStandaloneHeaderLabels_Field = 1L << 16
    }

    /// <summary>The lines of the design tags of a wall's headers (opening, portal, subassembly and standalone headers).</summary>
    [Flags]
    public enum WallOpeningDesignLineID : long
    {
        LoadBearingOpeningHeaderDesignTags_Panel = 1L << 0,
        NonLoadBearingOpeningHeaderDesignTags_Panel = 1L << 1,
        LoadBearingOpeningHeaderDesignTags_Field = 1L << 2,
        NonLoadBearingOpeningHeaderDesignTags_Field = 1L << 3,
        LoadBearingPortalHeaderDesignTags_Panel = 1L << 4,
        NonLoadBearingPortalHeaderDesignTags_Panel = 1L << 5,
        LoadBearingPortalHeaderDesignTags_Field = 1L << 6,
        NonLoadBearingPortalHeaderDesignTags_Field = 1L << 7,
        LoadBearingSubassemblyHeaderDesignTags_Panel = 1L << 8,
        NonLoadBearingSubassemblyHeaderDesignTags_Panel = 1L << 9,
        LoadBearingSubassemblyHeaderDesignTags_Field = 1L << 10,
        NonLoadBearingSubassemblyHeaderDesignTags_Field = 1L << 11,
        LoadBearingStandaloneHeaderDesignTags_Panel = 1L << 12,
        NonLoadBearingStandaloneHeaderDesignTags_Panel = 1L << 13,
        LoadBearingStandaloneHeaderDesignTags_Field = 1L << 14,
        NonLoadBearingStandaloneHeaderDesignTags_Field = 1L << 15
    }

    /// <summary>The lines of a wall's strip bracing and its labels, by attachment and by the face a strap is applied against.</summary>
    [Flags]
    public enum StripBraceLineID : long
    {
        StripBrace_Attached = 1L << 0,
        StripBrace_Loose = 1L << 1,
        FTAOStripBrace_AppliedAgainst_SecondarySheathing = 1L << 2,
        FTAOStripBrace_AppliedAgainst_SecondaryStudFace = 1L << 3,
        FTAOStripBrace_AppliedAgainst_Sheathing = 1L << 4,
        FTAOStripBrace_AppliedAgainst_StudFace = 1L << 5,
        StripBrace = 1L << 6,
        StripBraceLoadBearing_Panel = 1L << 7,
        StripBraceNonLoadBearing_Panel = 1L << 8,
        StripBraceLoadBearing_Field = 1L << 9,
        StripBraceNonLoadBearing_Field = 1L << 10,
        StripBraceLabel = 1L << 11,
        LoadBearingStripBraceLabel_Panel = 1L << 12,
        NonLoadBearingStripBraceLabel_Panel = 1L << 13,
        LoadBearingStripBraceLabel_Field = 1L << 14,
        NonLoadBearingStripBraceLabel_Field = 1L << 15
    }

    /// <summary>The lines of a wall's sheet zones, their labels and their stacked views.</summary>
    [Flags]
    public enum SheathingLineID : long
    {
        WoodWallMaterialListSheathingLabel = 1L << 0,
        SheetZoneLabel = 1L << 1,
        SheetZoneOutside = 1L << 2,
        SheetZoneInside = 1L << 3,
        LoadBearingSheetZone_Panel = 1L << 4,
        NonLoadBearingSheetZone_Panel = 1L << 5,
        LoadBearingSheetZone_Field = 1L << 6,
        NonLoadBearingSheetZone_Field = 1L << 7,
        LoadBearingSheetZoneLabel_Panel = 1L << 8,
        NonLoadBearingSheetZoneLabel_Panel = 1L << 9,
        LoadBearingSheetZoneLabel_Field = 1L << 10,
        NonLoadBearingSheetZoneLabel_Field = 1L << 11,
        StackedSheetZone = 1L << 12,
        UnStackedSheetZone = 1L << 13,
        StackedSheetZoneLabel = 1L << 14,
        UnStackedSheetZoneLabel = 1L << 15
    }

    /// <summary>The lines of a wall's reference lines: centre, alignment and outline lines, its primary side and its ends.</summary>
    [Flags]
    public enum WallLineID : long
    {
        CenterLine = 1L << 0,
        AlignmentLine = 1L << 1,
        AlignmentLineColor = 1L << 2,
        WallOutline = 1L << 3,
        PrimarySide_LoadBearing_Panel = 1L << 4,
        PrimarySide_NonLoadBearing_Panel = 1L << 5,
        PrimarySide_LoadBearing_Field = 1L << 6,
        PrimarySide_NonLoadBearing_Field = 1L << 7,
        commonWallRight = 1L << 8,
        commonWallEnd = 1L << 9,
        commonWallLeft = 1L << 10,
        commonWallStart = 1L << 11,
        LoadBearingReferenceLines_Panel = 1L << 12,
        NonLoadBearingReferenceLines_Panel = 1L << 13,
        LoadBearingReferenceLines_Field = 1L << 14,
        NonLoadBearingReferenceLines_Field = 1L << 15
    }

    /// <summary>The lines of a wall's stud ties and stud locks, factory fitted or not, and their labels.</summary>
    [Flags]
    public enum StudTieLineID : long
    {
        StudTie_FactoryFitted = 1L << 0,
        StudTie_NonFactoryFitted = 1L << 1,
        StudLok = 1L << 2,
        StudLok_FactoryFitted = 1L << 3,
        StudLok_NonFactoryFitted = 1L << 4,
        StudTie = 1L << 5,
        StudTieLabel = 1L << 6
    }

    /// <summary>The lines of the labels of a wall's sheet bracing.</summary>
    [Flags]
    public enum SheetBraceLineID : long
    {
        SheetBraceLabel = 1L << 0,
        LoadBearingSheetBraceLabel_Panel = 1L << 1,
        NonLoadBearingSheetBraceLabel_Panel = 1L << 2,
        LoadBearingSheetBraceLabel_Field = 1L << 3,
        NonLoadBearingSheetBraceLabel_Field = 1L << 4,
        StackedSheetBraceLabel = 1L << 5,
        UnStackedSheetBraceLabel = 1L << 6
    }

    /// <summary>The lines of the wood wall's design tags.</summary>
    [Flags]
    public enum WoodWallDesignTagLineID : long
    {
        LoadBearingWoodWallDesignTag_Panel = 1L << 0,
        NonLoadBearingWoodWallDesignTag_Panel = 1L << 1,
        LoadBearingWoodWallDesignTag_Field = 1L << 2,
        NonLoadBearingWoodWallDesignTag_Field = 1L << 3,
        StackedPanelDesignTag = 1L << 4,
        UnStackedPanelDesignTag = 1L << 5
    }

    /// <summary>The lines of a wall's headers (timber and steel colours).</summary>
    [Flags]
    public enum WallHeaderLineID : long
    {
        HeaderColor = 1L << 0,
        HeaderSteelColor = 1L << 1,
        LoadBearingHeader_Panel = 1L << 2,
        NonLoadBearingHeader_Panel = 1L << 3,
        LoadBearingHeader_Field = 1L << 4,
        NonLoadBearingHeader_Field = 1L << 5
    }

    /// <summary>The lines of the panel break symbol of a wall.</summary>
    [Flags]
    public enum PanelBreakLineID : long
    {
        Symbol = 1L << 0,
        Symbol_LoadBearing_Panel = 1L << 1,
        Symbol_NonLoadBearing_Panel = 1L << 2,
        Symbol_LoadBearing_Field = 1L << 3,
        Symbol_NonLoadBearing_Field = 1L << 4
    }

    /// <summary>The lines of the rough opening in elevation and the grain of an opening's members.</summary>
    [Flags]
    public enum WallOpeningMembersLineID : long
    {
        RoughOpeningElevationView = 1L << 0,
        LoadBearingOpeningGrains_Panel = 1L << 1,
        NonLoadBearingOpeningGrains_Panel = 1L << 2,
        LoadBearingOpeningGrains_Field = 1L << 3,
        NonLoadBearingOpeningGrains_Field = 1L << 4
    }

    /// <summary>The lines of stacked and unstacked wall panels.</summary>
    [Flags]
    public enum WallStackingLineID : long
    {
        StackedPanel = 1L << 0,
        UnStackedPanel = 1L << 1
    }

    /// <summary>The lines of the labels of the trusses above a wall.</summary>
    [Flags]
    public enum ObjectAboveLabelLineID : long
    {
        ObjectAbove_RoofTrussLabel = 1L << 0,
        ObjectAbove_FloorTrussLabel = 1L << 1
    }

    /// <summary>The lines of a material layer's label and outline.</summary>
    [Flags]
    public enum MaterialLayerAdditoinalID : long
    {
        MaterialLayerLabel = 1L << 0,
        MaterialLayerOutline = 1L << 1
    }
}
